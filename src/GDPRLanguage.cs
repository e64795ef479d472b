/// <summary>
/// Plain holder for the four translated strings of the consent panel: title, body, link label and
/// confirm text.
/// </summary>
public class GDPRLanguage
{
	public string Title;

	public string Description;

	public string LinkDescription;

	public string Confirm;

	public GDPRLanguage(string title, string description, string linkDescription, string confirm)
	{
		Title = title;
		Description = description;
		LinkDescription = linkDescription;
		Confirm = confirm;
	}
}
