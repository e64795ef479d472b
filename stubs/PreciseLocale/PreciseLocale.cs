// Stand-in for the PreciseLocale plugin: the device region comes from the PRECISE_LOCALE_REGION
// environment variable (default "US"), so a run can take an EU region.
using System;

public static class PreciseLocale
{
    public static string GetRegion()
    {
        string region = Environment.GetEnvironmentVariable("PRECISE_LOCALE_REGION");
        return string.IsNullOrEmpty(region) ? "US" : region;
    }
}
