// Stand-in for the NativeShare plugin (Android/iOS share sheet): keeps what it was given and
// Share() logs it in one line instead of opening the sheet.
using System.Collections.Generic;
using UnityEngine;

public class NativeShare
{
    readonly List<string> files = new List<string>();
    string subject = string.Empty;
    string text = string.Empty;

    public NativeShare AddFile(string filePath)
    {
        files.Add(filePath);
        return this;
    }

    public NativeShare SetSubject(string subject)
    {
        this.subject = subject;
        return this;
    }

    public NativeShare SetText(string text)
    {
        this.text = text;
        return this;
    }

    public void Share()
    {
        Debug.Log("NativeShare: share files [" + string.Join(", ", files) + "] subject \"" + subject + "\" text \"" + text + "\"");
    }
}
