/// <summary>
/// Null-tolerant Contains with a chosen comparison: a null source gives false.
/// </summary>
public static class StringExtensions
{
    public static bool Contains(this string source, string toCheck, System.StringComparison comp)
    {
        if (source == null)
            return false;

        return source.IndexOf(toCheck, comp) >= 0;
    }
}
