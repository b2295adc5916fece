// Stand-in for Tencent Bugly's Unity agent (BuglyAgent, global namespace): crash reporting is a phone
// service; this keeps the app id and user id it is given and reports nothing.
public static class BuglyAgent
{
    private static string appId;
    private static string userId;

    public static void InitWithAppId(string appId)
    {
        BuglyAgent.appId = appId;
    }

    public static void SetUserId(string userId)
    {
        BuglyAgent.userId = userId;
    }
}
