using System.Linq;
using Assets.All_Scripts;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class OnlineDuelTests : GameTest
{
    Game_Controller gc;
    Game_Shoot_or_Wait_Controller turns;
    EnemyHP enemy;
    Camera cam;
    Scrollbar live;
    Text title, scores, me, foe;
    GameObject message;
    static MultiplayerController Mc { get { return MultiplayerController.Instance; } }

    // The duel scene as its inspector joins it; this device is participant myId.
    void Duel(string myId = "p_0", bool orientation = true)
    {
        Mc.calls.Clear(); Mc.sent_messages.Clear(); Mc.lastUpdateTime = 0;
        Mc.my_participant_id = myId; Mc.enemy_participant_id = myId == "p_0" ? "p_1" : "p_0";
        Mc.my_display_name = "Robin"; Mc.enemy_display_name = "Hood";
        Status_Scene.Inst.MainCamera_orientation = orientation;
        Status_Scene.Inst.status_first_shot_after_dead = false;
        T Part<T>(Component owner, string field) where T : Component
        {
            var c = Obj(field, owner.transform).AddComponent<T>();
            Set(owner, field, c);
            return c;
        }
        Obj("Loader").AddComponent<SELNONO_ScenesLoader>();
        cam = Obj("Main Camera", null, "MainCamera").AddComponent<Camera>();
        cam.gameObject.AddComponent<Game_Main_Camera_Controller>();
        var ui = Obj("UI").AddComponent<Game_UI_Button_Controller>();
        live = Part<Scrollbar>(ui, "enemy_live_scrol"); live.size = 1;
        scores = Part<Text>(ui, "scores_text"); me = Part<Text>(ui, "my_nik_name_text"); foe = Part<Text>(ui, "enemy_nik_name_text");
        message = Obj("massage_panel", ui.transform); message.SetActive(false); Set(ui, "massage_panel", message);
        var bar = EngineHost.Prefab(new GameObject("Shoot_or_Wait")).AddComponent<Game_Sh_Wa_Obj>();
        Part<Scrollbar>(bar, "Shoot_or_Wait"); Part<Text>(bar, "text_wait"); Part<Image>(bar, "image_wait");
        turns = Obj("Turns").AddComponent<Game_Shoot_or_Wait_Controller>();
        turns.shoot_or_wait_prefab = bar.gameObject;
        var sender = Obj("Player_I_D").AddComponent<Game_PlayerSender>();
        sender.angle_default = 30; sender.distance_defoult = 2;
        var archer = Obj("Enemy_archer_D"); archer.SetActive(false);
        var body = Obj("body", archer.transform).AddComponent<Rigidbody2D>();
        body.isKinematic = true;
        Obj("arm", archer.transform).AddComponent<Rigidbody2D>();
        enemy = archer.AddComponent<EnemyHP>();
        enemy.hp = 4; enemy.body_rgd = body; enemy.dead_sounds = new[] { new AudioClip() };
        enemy.game_enemy_receiver = archer.AddComponent<Game_EnemyReceiver>();
        enemy.plus_1 = EngineHost.Prefab(new GameObject("plus_1")).AddComponent<ParticleSystem>();
        archer.SetActive(true);
        gc = Obj("Game_Controller").AddComponent<Game_Controller>();
        title = Part<Text>(gc, "_title"); Part<Text>(gc, "text_info");
        gc.new_playerSender_prefab = EngineHost.Prefab(new GameObject("Player")).AddComponent<Game_PlayerSender>().gameObject;
    }

    Game_Sh_Wa_Obj Bar { get { return turns.GetComponentInChildren<Game_Sh_Wa_Obj>(); } }

    [Theory]
    [InlineData("p_0", "Fire", 4f)]
    [InlineData("p_1", "Wait", 5f)]
    public void TheSceneNamesBothPlayersAndParticipant0ShootsFirst(string myId, string turn, float seconds)
    {
        Duel(myId); EngineHost.Frame();
        Assert.Equal("Robin", me.text); Assert.Equal("Hood", foe.text);
        Game_Sh_Wa_Obj bar = Bar;
        Assert.Equal(turn, bar.GetComponentInChildren<Text>().text);
        Assert.Equal(turn == "Fire" ? Color.green : Color.red, bar.GetComponentInChildren<Image>().color);
        EngineHost.Run(seconds - 0.1f, 0.01f);
        Assert.True(bar);
        EngineHost.Run(0.2f, 0.01f);
        Assert.Null(Bar);
    }

    [Fact]
    public void ATimedOutFirstShotAfterADeathPassesTheTurn()
    {
        Duel(); EngineHost.Frame();
        Game_Send_Massage_Controller.Send_Kill_all_arrow();
        gc.Create_New_Player();
        EngineHost.Run(4.1f);
        Assert.Equal("Wait", Bar.GetComponentInChildren<Text>().text);
    }

    [Fact]
    public void TheArmAngleIsSentAboutEvery016Seconds()
    {
        Duel(); EngineHost.Run(1f);
        Assert.InRange(Mc.sent_messages.Count(m => m == "rot:30:2"), 5, 7);
    }

    [Theory]
    [InlineData(true, "1 : 0")]
    [InlineData(false, "0 : 1")]
    public void TheFourthHitKillsTheOpponentScoresForItsSideAndSendsTheKill(bool orientation, string score)
    {
        Duel("p_0", orientation); EngineHost.Frame();
        for (int i = 0; i < 3; i++) enemy.TakeDamage(1);
        Assert.Equal(0.25f, live.size, 4);
        Assert.Empty(Mc.sent_messages.Where(m => m == "dead"));
        enemy.TakeDamage(1); enemy.TakeDamage(1);
        Assert.Equal(0f, live.size, 4);
        Assert.Equal(score, scores.text);
        Assert.Single(Mc.sent_messages.Where(m => m == "dead"));
        Assert.False(enemy.game_enemy_receiver.enabled || enemy.body_rgd.isKinematic);
    }

    [Fact]
    public void KillAllArrowRestoresTheHpAndClearsTheTurnBar()
    {
        Duel(); EngineHost.Frame();
        enemy.TakeDamage(1);
        Game_Send_Massage_Controller.Send_Kill_all_arrow();
        EngineHost.Frame();
        Assert.Equal(4f, enemy.hp);
        Assert.Null(Bar);
    }

    [Fact]
    public void ASilentOpponentIsTakenAsGoneAfter10Seconds()
    {
        Duel(); EngineHost.Run(9.9f);
        Assert.False(message.activeSelf);
        Assert.DoesNotContain("LeaveGame", Mc.calls);
        EngineHost.Run(1.2f);
        Assert.True(message.activeSelf);
        Assert.Equal("Ваш противник покинул игру ", title.text);
        Assert.Contains("LeaveGame", Mc.calls);
    }

    [Fact]
    public void TheExitButtonLeavesOnceAndLoadsMain()
    {
        Duel(); EngineHost.Frame();
        gc.Exit_room_Button_Click(); gc.Exit_room_Button_Click();
        EngineHost.Run(1.1f);
        Assert.Single(Mc.calls.Where(c => c == "LeaveGame"));
        Assert.Equal("Main", Application.loadedLevelName);
    }

    [Theory]
    [InlineData(true, 0f, 1f)]
    [InlineData(false, 10f, -1f)]
    public void TheSecondDevicesCameraIsTurnedRound(bool orientation, float z, float facing)
    {
        Duel("p_0", orientation);
        Assert.Equal(z, cam.transform.position.z);
        Assert.Equal(facing, (cam.transform.rotation * Vector3.forward).z, 4);
    }
}
