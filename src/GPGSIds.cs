#if (UNITY_ANDROID || UNITY_IPHONE) && !NO_GPGS
public static class GPGSIds
{
    public const string leaderboard_leaderboard = "YOUR_LEADERBOARD_ID";
}
#endif //(UNITY_ANDROID || UNITY_IPHONE) && !NO_GPGS
