// Stand-in for the licence server, which is not part of this program: it refuses every licence
// check and every activation, so the program always runs unlicensed.
internal static class LicenceServer
{
    public static bool IsLicensed() => false;

    public static bool Activate() => false;
}
