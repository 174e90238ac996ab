/*
 * Drives the main menu's online buttons, the invitation canvas and the pause menu in a scene built
 * by hand. It checks which calls reach the multiplayer, ad and analytics recorders, which panels
 * turn on or off, and the time scale. Scene loads a level, clears the three recorder lists and
 * resets two Status_Scene flags, then builds every object the controllers need. Each test calls
 * Scene first, and most then run one EngineHost.Frame before pressing anything. Parts are kept in
 * the ui dictionary by name, so asserts can read their active state and their Text.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.All_Scripts;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class OnlineMenuTests : GameTest
{
    Main_UI_Button_Controller menu;
    Canvas_Invitation_Controller inv;
    PauseGame pause;
    /// <summary>
    /// Every part made by Part, keyed by its object name. xUnit creates a fresh class instance for
    /// each test, so this starts empty every time.
    /// </summary>
    readonly Dictionary<string, GameObject> ui = new Dictionary<string, GameObject>();
    /// <summary>
    /// The multiplayer calls recorded so far, by method name. Tests compare it as an ordered list,
    /// so both the order and the count of calls matter.
    /// </summary>
    static List<string> Mp { get { return MultiplayerController.Instance.calls; } }

    // The loaded scene with the menu, the invitation canvas, the pause menu, the music and the loader.
    void Scene(string level = "Main")
    {
        SceneManager.LoadScene(level);
        // These lists hang off static Instance properties rather than scene objects, so they are
        // cleared after the load. Otherwise calls from an earlier test would reach these asserts.
        Mp.Clear(); Start_Admob.Instance.calls.Clear(); My_GoogleAnalytics.Instance.events.Clear();
        // Matchmaking starts on. The failed-search test expects status_MatchMaking to be true
        // again after OK or Close.
        Status_Scene.Inst.status_create_inv_native_rezult = false; Status_Scene.Inst.status_MatchMaking = true;
        Obj("Loader").AddComponent<SELNONO_ScenesLoader>();
        var music = Obj("Music").AddComponent<BackgroundMusic>();
        music.audio = music.gameObject.AddComponent<AudioSource>();
        // Makes a named, inactive child under owner with both an Image and a Text, and records it
        // in ui. Each caller then takes whichever component its target field needs.
        GameObject Part(Component owner, string n)
        {
            var g = ui[n] = Obj(n, owner.transform);
            g.AddComponent<Image>(); g.AddComponent<Text>(); g.SetActive(false);
            return g;
        }
        menu = Obj("Menu").AddComponent<Main_UI_Button_Controller>();
        // The same string names the child and is passed to Set as the member name, so renaming a
        // field means changing its entry here too.
        foreach (var n in "Panel_Connect Button_Find_Friend Progress_Prog Text_Connec_failed Button_OK Pane_Wait Button_Show_invi Button_Create_inv Settings_panel".Split(' '))
            Set(menu, n, Part(menu, n));
        Set(menu, "Panel_background", Part(menu, "bg").GetComponent<Image>());
        // The canvas stays inactive while its controller's fields are assigned, and is switched on
        // only once panel_1 and panel_2 exist. Unity delays a component's start-up on an inactive
        // object, so that code sees every field filled.
        var canvas = Obj("Canvas"); canvas.SetActive(false);
        inv = canvas.AddComponent<Canvas_Invitation_Controller>();
        canvas.AddComponent<AudioSource>();
        foreach (var n in "Wait_plashka Panel_Blocker Panel_More_inv".Split(' ')) Set(inv, n, Part(inv, n));
        foreach (var n in "someone_text more_someone_text".Split(' ')) Set(inv, n, Part(inv, n).GetComponent<Text>());
        Set(inv, "someone_photo", Part(inv, "photo").GetComponent<Image>());
        inv.def_someone_photo = new Sprite();
        // start_pos is where panel_1 rests when hidden. The close test expects panel_1 back at
        // this point, and the show test expects it at the origin.
        inv.start_pos = new Vector2(0, 900);
        inv.panel_1 = (RectTransform)new GameObject("p1", typeof(RectTransform)).transform;
        inv.panel_2 = (RectTransform)new GameObject("p2", typeof(RectTransform)).transform;
        inv.panel_1.SetParent(canvas.transform); inv.panel_2.SetParent(canvas.transform);
        canvas.SetActive(true);
        pause = Obj("Pause").AddComponent<PauseGame>();
        pause.pause_panel = Part(pause, "pause_panel"); pause.Shading = Part(pause, "Shading");
        pause.score_text = Part(pause, "score_text"); pause.pause_button = Part(pause, "pause_button");
        pause.sound_img = Part(pause, "sound").GetComponent<Image>(); pause.music_img = Part(pause, "music").GetComponent<Image>();
    }

    /// <summary>
    /// Throws KeyNotFoundException for any name that Part never made.
    /// </summary>
    Text Label(string n) { return ui[n].GetComponent<Text>(); }

    [Fact]
    public void MultiplayerButtonSignsInAndTheConnectPanelOpens()
    {
        Scene(); EngineHost.Frame();
        // One press must give exactly one SignInAndStartMPGame call and open the connect panel
        // with both choice buttons, while the wait pane stays hidden.
        menu.Button_Click_Multiplaer();
        Assert.Equal(new[] { "SignInAndStartMPGame" }, Mp);
        Assert.True(ui["Panel_Connect"].activeSelf && ui["Button_Find_Friend"].activeSelf && ui["Button_Create_inv"].activeSelf);
        Assert.False(ui["Pane_Wait"].activeSelf);
    }

    [Theory]
    [InlineData(false, false, "Connection failed...\nCheck your internet connection :(", "StartMatchMaking,LeaveGame")]
    [InlineData(false, true, "Connection failed...\nCheck your internet connection :(", "StartMatchMaking")]
    [InlineData(true, false, "Failed :(", "StartMatchMaking_Create_invitation,AcceptInvitation_Click_Cancel,LeaveGame")]
    [InlineData(true, true, "Failed :(", "StartMatchMaking_Create_invitation,LeaveGame")]
    public void FailedSearchShowsItsTextAndCloseOrOkResetsThePanels(bool invitation, bool ok, string text, string calls)
    {
        Scene(); EngineHost.Frame();
        // No frame runs between the click and the asserts, so the click itself must already set
        // the failure text and show the OK button.
        if (invitation) menu.Button_Click_Create_invitation(); else menu.Button_Click_Find_Opponent();
        Assert.Equal(text, Label("Text_Connec_failed").text);
        Assert.True(ui["Panel_Connect"].activeSelf && ui["Button_OK"].activeSelf);
        Assert.False(ui["Progress_Prog"].activeSelf || ui["Settings_panel"].activeSelf);
        if (ok) menu.Button_Click_OK(); else menu.Button_Click_Close();
        // Close on a plain search adds LeaveGame, and OK adds nothing. On the invitation path,
        // Close adds AcceptInvitation_Click_Cancel and then LeaveGame, while OK adds only
        // LeaveGame.
        Assert.Equal(calls, string.Join(",", Mp));
        Assert.False(ui["Panel_Connect"].activeSelf || ui["Button_OK"].activeSelf || ui["Text_Connec_failed"].activeSelf);
        Assert.True(Status_Scene.Inst.status_MatchMaking);
    }

    [Theory]
    [InlineData(true, 255)]
    [InlineData(false, 127)]
    public void InvitationButtonsAreDimmedAndInertWhenInvitationsAreOff(bool on, int alpha)
    {
        // The flag is set before the frame so that frame can read it. It is put back to true right
        // after the clicks, so later tests start with invitations on.
        Scene(); GlobalVariables.invitation = on; EngineHost.Frame();
        menu.Button_Click_Show_invitation(); menu.Button_Click_Create_invitation();
        GlobalVariables.invitation = true;
        // Off dims both buttons to alpha 127 of 255 and the two clicks make no calls. On leaves
        // both buttons at 255 and makes one call per click, two in all.
        Assert.Equal(alpha, ((Color32)ui["Button_Show_invi"].GetComponent<Image>().color).a);
        Assert.Equal(alpha, ((Color32)ui["Button_Create_inv"].GetComponent<Image>().color).a);
        Assert.Equal(on ? 2 : 0, Mp.Count);
    }

    [Theory]
    [InlineData(true, 2)]
    [InlineData(false, 0)]
    public void PlayerModeButtonsAskForAnAdOnlyWhileAdsAreOn(bool ads, int asks)
    {
        // The ad flag is restored after the clicks. Only ShowInter_time entries are counted, so
        // other ad calls do not change the result.
        Scene(); Unity_PurchaiseIAP.Instance.Status_Admob_Purchase = ads;
        menu.Button_Click_Single_Player(); menu.Button_Click_Two_Players();
        Unity_PurchaiseIAP.Instance.Status_Admob_Purchase = true;
        Assert.Equal(asks, Start_Admob.Instance.calls.Count(c => c == "ShowInter_time"));
    }

    [Theory]
    [InlineData("level1", "ABCDEFGHIJKLMNO", "ABCDEFGHI... challenges you!", 0f)]
    [InlineData("Main", "ABCDEFGHIJKL", "ABCDEFGHIJKL challenges you!", 1f)]
    [InlineData("Main", "", " challenges you!", 1f)]
    public void InvitationSlidesInAndPlayLoadsMainOnce(string level, string nick, string text, float timeScale)
    {
        // In level1 the invitation pauses the game (time scale 0), but in Main it does not. A
        // nickname longer than 12 characters is cut to 9 plus "...": "ABCDEFGHIJKLMNO" (15)
        // becomes "ABCDEFGHI...", while a name of exactly 12 stays whole.
        Scene(level); EngineHost.Frame();
        inv.Show_Canvas_invitation(true, nick);
        // 1.1 s is enough for the slide-in to finish, leaving panel_1 at the origin and the canvas
        // sound playing.
        EngineHost.Run(1.1f);
        Assert.Equal(text, Label("someone_text").text);
        Assert.Equal(Vector3.zero, inv.panel_1.localPosition);
        Assert.True(inv.GetComponent<AudioSource>().isPlaying);
        Assert.Equal(timeScale, Time.timeScale);
        // The second Play press must do nothing. Exactly one analytics event and one multiplayer
        // call are expected, and Main must load with the time scale back at 1.
        inv.Click_Button_Play(); inv.Click_Button_Play();
        EngineHost.Run(1.1f);
        Assert.Equal("Main", Application.loadedLevelName);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(new[] { "Click_Play_Invitation" }, My_GoogleAnalytics.Instance.events);
        Assert.Equal(new[] { "AcceptInvitation_Click_Play" }, Mp);
    }

    [Fact]
    public void CloseWorksOncePerShowingAndCancelsTheInvitation()
    {
        Scene(); EngineHost.Frame();
        for (int i = 0; i < 2; i++)
        {
            // Two rounds of show and double Close must give exactly one cancel each. The 1.6 s
            // wait lets panel_1 slide back to start_pos before the next show.
            inv.Show_Canvas_invitation(true, "Robin");
            inv.Click_Button_Close(); inv.Click_Button_Close();
            EngineHost.Run(1.6f);
        }
        Assert.Equal(new[] { "AcceptInvitation_Click_Cancel", "AcceptInvitation_Click_Cancel" }, Mp);
        Assert.Equal((Vector3)inv.start_pos, inv.panel_1.localPosition);
        // After closing, the label no longer holds the nickname that was shown.
        Assert.Equal(" challenges you!", Label("someone_text").text);
    }

    [Theory]
    [InlineData(3, "You have 3 invitations!")]
    [InlineData(0, "You have a lot of invitations!")]
    public void SeveralInvitationsShowTheCountAndClosingInLevel1LeavesTheGameRunning(int count, string text)
    {
        Scene("level1"); EngineHost.Frame();
        // A count of 0 gets the generic "a lot of" text instead of a number.
        inv.Show_More_invitation(true, count);
        EngineHost.Run(1.1f);
        Assert.Equal(text, Label("more_someone_text").text);
        Assert.Equal(0f, Time.timeScale);
        // Closing in level1 must set the time scale back to 1 without leaving the pause menu or
        // its panel open.
        inv.Click_Button_Close_Show_Inv();
        EngineHost.Run(1.1f);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(pause.isPaused || ui["pause_panel"].activeSelf);
        inv.Show_More_invitation(true, count); inv.Click_Button_Show();
        EngineHost.Run(1.1f);
        Assert.Equal("Main", Application.loadedLevelName);
        // The list holds the cancel from the close and then Show_invitation from the second
        // showing.
        Assert.Equal(new[] { "AcceptInvitation_Click_Cancel", "Show_invitation" }, Mp);
    }

    [Fact]
    public void WaitingShadeShowsAndTheMenuHidesItOnFocus()
    {
        Scene(); EngineHost.Frame();
        inv.Show_plashka_waiting(true);
        Assert.True(ui["Wait_plashka"].activeSelf && ui["Panel_Blocker"].activeSelf);
        // Once focus returns, the menu must hide both the wait shade and the blocker.
        EngineHost.SetFocus(true);
        Assert.False(ui["Wait_plashka"].activeSelf || ui["Panel_Blocker"].activeSelf);
    }

    [Fact]
    public void ChangeAvatarPutsTheSendersPictureIn()
    {
        Scene(); EngineHost.Frame();
        // A 4×4 texture is enough, because only the identity of the texture behind the photo's
        // sprite is checked.
        var picture = new Texture2D(4, 4);
        inv.Change_Avatar(picture);
        Assert.Same(picture, ui["photo"].GetComponent<Image>().sprite.texture);
    }
}
