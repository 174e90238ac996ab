// Stand-in for the AdMob ads wrapper: shows no ads; records what was asked.
// No reward video is loaded unless a test sets reward_video_loaded.
using System.Collections.Generic;

public class Start_Admob
{
    private static Start_Admob instance;
    public static Start_Admob Instance
    {
        get { if (instance == null) instance = new Start_Admob(); return instance; }
    }

    public bool reward_video_loaded = false;
    public List<string> calls = new List<string>();

    public void Show_Inter_default() { calls.Add("Show_Inter_default"); }

    public void ShowInter_time() { calls.Add("ShowInter_time"); }

    public void Hide_Small_Baner() { calls.Add("Hide_Small_Baner"); }

    public bool RewardVideoIsLoaded() { return reward_video_loaded; }

    public void ShowRewardVideo() { calls.Add("ShowRewardVideo"); }
}
