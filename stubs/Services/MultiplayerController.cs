// Stand-in for Google Play Games real-time multiplayer (sign-in and game server): sign-in succeeds at once,
// matchmaking finds no opponent, messages sent are recorded and none arrive.
using System.Collections.Generic;
using System.Globalization;
using GooglePlayGames.BasicApi.Multiplayer;

/// <summary>
/// Keeps one instance, made on first use of Instance, and writes each request into calls and each
/// outgoing message into sent_messages as text; the numbers are formatted with the invariant
/// culture, so Fire_strela(1.5f, 2f, 3f, 4f) is stored as "fire:1.5:2:3:4" whatever the device's
/// culture.
/// </summary>
public class MultiplayerController
{
    private static MultiplayerController instance;
    public static MultiplayerController Instance
    {
        get { if (instance == null) instance = new MultiplayerController(); return instance; }
    }

    // This device and the one opponent of the room.
    public string my_participant_id = "p_0";
    public string my_display_name = "Player";
    public string enemy_participant_id = "p_1";
    public string enemy_display_name = "Opponent";

    public string my_nik_name = "";
    public string nik_name_enemy = "";

    // Time of the last message from the opponent: none arrive, so it stays 0.
    public float lastUpdateTime = 0f;

    public List<string> sent_messages = new List<string>();
    public List<string> calls = new List<string>();

    public void SignInAndStartMPGame()
    {
        calls.Add("SignInAndStartMPGame");
        Main_UI_Button_Controller.Instance.Open_Multiplaer_Panel("open_connect_panel");
    }

    public void StartMatchMaking()
    {
        calls.Add("StartMatchMaking");
        Main_UI_Button_Controller.Instance.Open_Multiplaer_Panel("open_connect_panel_hide_settings_panel_and_Text_Connec_failed");
    }

    public void StartMatchMaking_Create_invitation()
    {
        calls.Add("StartMatchMaking_Create_invitation");
        Main_UI_Button_Controller.Instance.Open_Multiplaer_Panel("open_connect_panel_hide_settings_panel_and_Text_Connec_failed");
    }

    public void Show_invitation() { calls.Add("Show_invitation"); }

    public void AcceptInvitation_Click_Play() { calls.Add("AcceptInvitation_Click_Play"); }

    public void AcceptInvitation_Click_Cancel() { calls.Add("AcceptInvitation_Click_Cancel"); }

    public void LeaveGame() { calls.Add("LeaveGame"); }

    public void UPDATE_FOR_FUTURE() { calls.Add("UPDATE_FOR_FUTURE"); }

    public string GetMyParticipantId()
    {
        return my_participant_id;
    }

    // Sorted by participant id, as Google Play Games gives them.
    public List<Participant> GetAllPlayers()
    {
        List<Participant> players = new List<Participant>();
        players.Add(new Participant(my_participant_id, my_display_name));
        players.Add(new Participant(enemy_participant_id, enemy_display_name));
        players.Sort((a, b) => string.CompareOrdinal(a.ParticipantId, b.ParticipantId));
        return players;
    }

    public void Send_Rot_Ruka(float angle, float distance)
    {
        sent_messages.Add(string.Format(CultureInfo.InvariantCulture, "rot:{0}:{1}", angle, distance));
    }

    public void Fire_strela(float angle, float distance, float force_x, float force_y)
    {
        sent_messages.Add(string.Format(CultureInfo.InvariantCulture, "fire:{0}:{1}:{2}:{3}", angle, distance, force_x, force_y));
    }

    public void Send_Dead_Enemy_inet() { sent_messages.Add("dead"); }

    public void M_Send_Confirmation_Dead() { sent_messages.Add("confirm_dead"); }
}
