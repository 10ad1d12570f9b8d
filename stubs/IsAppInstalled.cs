// Stand-in for the app-installed query plug-in: the stand-in phone has neither Facebook nor Instagram.
public static class IsAppInstalled
{
    public static bool IsFBInstalled()
    {
        return false;
    }

    public static bool IsInstagramInstalled()
    {
        return false;
    }
}
