// Plain stand-in for the share service: it prints what would be shared. See README.md.
using System;

public class GooglePlus2x
{
    public static void showGooglePlus(string packageName)
    {
        Console.WriteLine("[share] " + packageName);
    }
}
