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
    Collider2D head, body;
    GameObject arrow;
    Camera cam;
    Scrollbar live;
    Text title, scores, me, foe;
    GameObject message;
    static MultiplayerController Mc { get { return MultiplayerController.Instance; } }

    // The duel scene as its inspector joins it; this device is participant myId.
    void Duel(string myId = "p_0", bool orientation = true)
    {
        // MultiplayerController.Instance outlives each test, so the recorded calls, sent messages
        // and lastUpdateTime are reset here; otherwise the previous test's traffic would leak into
        // this one's counts.
        Mc.calls.Clear(); Mc.sent_messages.Clear(); Mc.lastUpdateTime = 0;
        // The opponent is always the other of p_0 and p_1, and p_0 is the side whose first turn is
        // Fire.
        Mc.my_participant_id = myId; Mc.enemy_participant_id = myId == "p_0" ? "p_1" : "p_0";
        Mc.my_display_name = "Robin"; Mc.enemy_display_name = "Hood";
        Status_Scene.Inst.MainCamera_orientation = orientation;
        Status_Scene.Inst.status_first_shot_after_dead = false;
        // Makes a child named after the owner's field and stores the new component in that field,
        // so each name must match the field exactly, misspellings included.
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
        // Starts hidden, so the silence test can see it turn on only when the opponent is taken as
        // gone.
        message = Obj("massage_panel", ui.transform); message.SetActive(false); Set(ui, "massage_panel", message);
        var bar = EngineHost.Prefab(new GameObject("Shoot_or_Wait")).AddComponent<Game_Sh_Wa_Obj>();
        Part<Scrollbar>(bar, "Shoot_or_Wait"); Part<Text>(bar, "text_wait"); Part<Image>(bar, "image_wait");
        turns = Obj("Turns").AddComponent<Game_Shoot_or_Wait_Controller>();
        turns.shoot_or_wait_prefab = bar.gameObject;
        Obj("BowPower").AddComponent<BowPower>().power = Obj("power").AddComponent<Text>();
        arrow = EngineHost.Prefab(Obj("bullet", null, "Arrow"));
        var a = arrow.AddComponent<ArrowControllerD>();
        a.bulletRigidbody = arrow.AddComponent<Rigidbody2D>();
        arrow.AddComponent<SpriteRenderer>();
        a.trail = arrow.AddComponent<TrailRenderer>();
        a.blade_spr_rnd = Obj("blade", arrow.transform, "Arrow").AddComponent<SpriteRenderer>();
        a.blade = a.blade_spr_rnd.transform;
        a.blade.gameObject.AddComponent<Collider2D>();
        a.damage = 1;
        var sender = Obj("Player_I_D").AddComponent<Game_PlayerSender>();
        // These defaults are what a side sends while not aiming, as "rot:30:2".
        sender.angle_default = 30; sender.distance_defoult = 2;
        Bow(sender.transform, arrow).lunching_arrow_sound = new[] { new AudioClip() };
        // The archer stays inactive until its parts and EnemyHP are wired, so its components wake
        // with every field already set.
        var archer = Obj("Enemy_archer_D"); archer.SetActive(false);
        Collider2D HitPart(string name, Transform parent, float multiplier)
        {
            var c = Obj(name, parent, "Enemy").AddComponent<E_criticalPoint>();
            c.damage_multiplier = multiplier;
            c.gameObject.AddComponent<Rigidbody2D>().isKinematic = true;
            return c.gameObject.AddComponent<Collider2D>();
        }
        body = HitPart("body", archer.transform, 1);
        // The head sits under the body and doubles damage: with arrow damage 1 and hp 4, a head
        // hit costs 2 and a body hit 1.
        head = HitPart("head", body.transform, 2);
        Obj("arm", archer.transform).AddComponent<Rigidbody2D>();
        enemy = archer.AddComponent<EnemyHP>();
        body.GetComponent<E_criticalPoint>().enemy_hp = head.GetComponent<E_criticalPoint>().enemy_hp = enemy;
        enemy.hp = 4; enemy.body_rgd = body.GetComponent<Rigidbody2D>(); enemy.dead_sounds = new[] { new AudioClip { name = "dead" } };
        enemy.head_shot_sound = new AudioClip { name = "head" }; enemy.impact_sounds = new[] { new AudioClip { name = "body" } };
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
        // Checks 0.1 s either side of the bar's life: 4 s for a Fire turn, 5 s for a Wait turn.
        EngineHost.Run(seconds - 0.1f, 0.01f);
        Assert.True(bar);
        EngineHost.Run(0.2f, 0.01f);
        Assert.Null(Bar);
    }

    [Fact]
    public void ATimedOutFirstShotAfterADeathPassesTheTurn()
    {
        Duel(); EngineHost.Frame();
        // A kill followed by a new player starts a round, and no shot is made within it.
        Game_Send_Massage_Controller.Send_Kill_all_arrow();
        gc.Create_New_Player();
        // After 4.1 s the unused Fire turn has run out, so the drag below falls in a Wait turn.
        EngineHost.Run(4.1f);
        Assert.Equal("Wait", Bar.GetComponentInChildren<Text>().text);
        Drag(3, 0);
        Assert.DoesNotContain(Mc.sent_messages, m => m.StartsWith("fire:")); // the unused shot went with the turn
    }

    [Fact]
    public void TheArmAngleIsSentAboutEvery016Seconds()
    {
        Duel(); EngineHost.Run(1f);
        // One second at about 0.16 s a message gives about 6; the range allows for frame rounding.
        Assert.InRange(Mc.sent_messages.Count(m => m == "rot:30:2"), 5, 7);
    }

    /// <summary>
    /// Parsed with the invariant culture so a decimal point reads the same under any system locale.
    /// </summary>
    static float[] Numbers(string message) { return message.Split(':').Skip(1).Select(n => float.Parse(n, System.Globalization.CultureInfo.InvariantCulture)).ToArray(); }

    [Theory]
    [InlineData("p_0", 1)] // this side's Fire turn: one shot
    [InlineData("p_1", 0)] // its Wait turn: the press is ignored
    public void TheDrawnAimIsBroadcastAndAReleaseInTheFireTurnSendsItsOneShot(string myId, int shots)
    {
        Duel(myId); EngineHost.Frame();
        Drag(3, 0, false);
        EngineHost.Run(0.2f);
        float[] aim = Numbers(Mc.sent_messages.Last(m => m.StartsWith("rot:")));
        // Rounded to 3 places. The Fire side aims at angle 0 and distance 3 after a 3-unit drag to
        // the right, while the Wait side keeps sending its defaults.
        Assert.Equal(shots == 1 ? new[] { 0f, 3f } : new[] { 30f, 2f }, aim.Select(n => (float)System.Math.Round(n, 3)));
        Input.ReleaseMouse(); EngineHost.Frame();
        Drag(3, 0); // a second shot in the same turn
        var fire = Mc.sent_messages.Where(m => m.StartsWith("fire:")).ToList();
        Assert.Equal(shots, fire.Count);
        Assert.Equal(shots == 1, (bool)GameObject.Find("bullet(Clone)"));
        // The third field is expected to be 3 * 3 * 142 = 1278.
        if (shots == 1) Assert.Equal(new[] { 0f, 3f, 3 * 3 * 142f }, Numbers(fire[0]).Take(3).Select(n => (float)System.Math.Round(n)));
    }

    [Theory]
    [InlineData(true, "1 : 0")]
    [InlineData(false, "0 : 1")]
    public void ArrowsOnTheOpponentsHeadAndBodyLowerItsHpAndBarAndAtZeroKillScoreForItsSideAndSendTheKill(bool orientation, string score)
    {
        Duel("p_0", orientation); EngineHost.Frame();
        GlobalVariables.sound = true;
        void Hit(Collider2D part, float hp, float bar, string sound)
        {
            GameObject shot = Object.Instantiate(arrow);
            // One frame lets the copy wake before its trigger is sent.
            EngineHost.Frame();
            shot.SendMessage("OnTriggerEnter2D", part);
            Assert.Equal(hp, enemy.hp);
            Assert.Equal(bar, live.size, 4);
            Assert.Equal(sound, EngineHost.clipsPlayedAtPoint.Last().name);
        }
        // With hp 4 the bar is hp / 4: a head hit gives 2 and 0.5, a body hit 1 and 0.25.
        Hit(head, 2, 0.5f, "head");
        Hit(body, 1, 0.25f, "body");
        Assert.Empty(Mc.sent_messages.Where(m => m == "dead"));
        // The killing hit plays the death sound. The later hit on the dead enemy still plays its
        // own sound, but hp stays at 0 and "dead" is sent only once.
        Hit(body, 0, 0, "dead");
        Hit(head, 0, 0, "head");
        // The camera orientation decides which side of the score the kill goes to.
        Assert.Equal(score, scores.text);
        Assert.Single(Mc.sent_messages.Where(m => m == "dead"));
        Assert.False(enemy.game_enemy_receiver.enabled || enemy.body_rgd.isKinematic);
    }

    [Fact]
    public void KillAllArrowRestoresTheHpAndTheHealthBarAndClearsTheTurnBar()
    {
        Duel(); EngineHost.Frame();
        enemy.TakeDamage(1);
        // One damage out of 4 hp leaves 3 / 4 = 0.75.
        Assert.Equal(0.75f, live.size, 4);
        Game_Send_Massage_Controller.Send_Kill_all_arrow();
        EngineHost.Frame();
        Assert.Equal(4f, enemy.hp);
        Assert.Equal(1f, live.size, 4);
        Assert.Null(Bar);
    }

    [Fact]
    public void ASilentOpponentIsTakenAsGoneAfter10Seconds()
    {
        // 9.9 s of silence is still within the limit, and 11.1 s is past it.
        Duel(); EngineHost.Run(9.9f);
        Assert.False(message.activeSelf);
        Assert.DoesNotContain("LeaveGame", Mc.calls);
        EngineHost.Run(1.2f);
        Assert.True(message.activeSelf);
        // Compared literally, trailing space included.
        Assert.Equal("Ваш противник покинул игру ", title.text);
        Assert.Contains("LeaveGame", Mc.calls);
    }

    [Fact]
    public void TheExitButtonLeavesOnceAndLoadsMain()
    {
        Duel(); EngineHost.Frame();
        // The second click must not send a second LeaveGame.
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
        // No frame runs here, so the camera is placed and turned as soon as the component is
        // added.
        Duel("p_0", orientation);
        Assert.Equal(z, cam.transform.position.z);
        // The second device sits at z 10 and faces back along -z.
        Assert.Equal(facing, (cam.transform.rotation * Vector3.forward).z, 4);
    }
}
