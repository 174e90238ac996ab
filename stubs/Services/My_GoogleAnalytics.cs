// Stand-in for the Google Analytics wrapper: sends nothing; logs each event and records it in events.
using System.Collections.Generic;
using UnityEngine;

public class My_GoogleAnalytics
{
    private static My_GoogleAnalytics instance;
    public static My_GoogleAnalytics Instance
    {
        get { if (instance == null) instance = new My_GoogleAnalytics(); return instance; }
    }

    public List<string> events = new List<string>();

    void Log_Event(string ev)
    {
        Debug.Log("Analytics: " + ev);
        events.Add(ev);
    }

    public void Click_Play_Invitation() { Log_Event("Click_Play_Invitation"); }

    public void Close_Multiplaer_Connection() { Log_Event("Close_Multiplaer_Connection"); }

    public void Send_Score(int score) { Log_Event("Send_Score:" + score); }

    public void We_Showed_Button_Reward(bool big_button) { Log_Event("We_Showed_Button_Reward:" + big_button); }

    public void Click_Button_Share(bool from_level) { Log_Event("Click_Button_Share:" + from_level); }
}
