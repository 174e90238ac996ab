using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Base of the menu and shop tests: fills the fields the inspector would set.</summary>
public abstract class MenuSceneTest : GameTest
{
    /// <summary>Gives every empty public object, widget, sprite or clip field a new one named after the field.</summary>
    protected static T Fill<T>(T c) where T : Component
    {
        foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
        {
            Type t = f.FieldType;
            // Fields that are already set are left alone.
            if (f.GetValue(c) != null) continue;
            // Transforms get a new object with a RectTransform. Because && binds before ||,
            // Leaderboard is added whatever its namespace, and any other type stays null.
            object v = t == typeof(GameObject) ? Obj(f.Name)
                : typeof(Transform).IsAssignableFrom(t) ? new GameObject(f.Name, typeof(RectTransform)).transform
                : t == typeof(Sprite) || t == typeof(AudioClip) ? Activator.CreateInstance(t)
                : typeof(Component).IsAssignableFrom(t) && (t.Namespace ?? "").StartsWith("UnityEngine") || t == typeof(Leaderboard) ? Obj(f.Name).AddComponent(t)
                : null;
            if (v != null) f.SetValue(c, v);
        }
        return c;
    }

    protected static T[] Many<T>(int n, Func<int, T> make)
    {
        var a = new T[n];
        for (int i = 0; i < n; i++) a[i] = make(i);
        return a;
    }
}

public class MenuRoundTests : MenuSceneTest
{
    ScoreController score;
    SingleGameController_1 game;
    GameInventoryPanel coins;
    PauseGame pause;
    E_hp archer;

    /// <summary>The level: its controllers, a weapon bar with 5 arrows of id 3, and one archer worth 5 coins.</summary>
    void Build(int best = -1, int oldBest = -1)
    {
        // The best score is kept as two keys whose sum is the value; writing the second as 0 makes
        // the first hold the whole score.
        if (best >= 0) { PlayerPrefs.SetInt("b_qar", best); PlayerPrefs.SetInt("b_qar_k", 0); }
        // This is the single old key, which loading moves into the two-key form.
        if (oldBest >= 0) PlayerPrefs.SetInt("best_score", oldBest);
        PlayerInventory.money_count = 100;
        PlayerInventory.current_helmet_id = 0;
        // Slot 1 holds weapon 3, which has 5 arrows.
        PlayerInventory.weapon_slots = new List<int> { 0, 3, 0 };
        PlayerInventory.weapon_counts = new List<int> { 0, 0, 0, 5, 0, 0, 0 };
        Player_statistics.Initialize();
        GlobalVariables.tutorial_is_completed = GlobalVariables.sound = GlobalVariables.music = true;
        GlobalVariables.is_music_paused = false;
        GlobalVariables.background_id = 0;
        Start_Admob.Instance.calls.Clear();
        Assets.All_Scripts.Status_Scene.Inst.ADS_first_enter = true;
        // Background's static flag is reset so the Background built here is not taken as already
        // created.
        typeof(Background).GetField("created", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);

        Obj("loader").AddComponent<SELNONO_ScenesLoader>();
        Fill(Obj("music").AddComponent<BackgroundMusic>());
        Fill(Obj("background").AddComponent<Background>()).background_sprites = Many(4, i => new Sprite());
        Obj("current").AddComponent<CurrentWeapon>();
        var weapons = Fill(Obj("weapons").AddComponent<PlayerWeapons>());
        weapons.weapon_slots = Many(3, i => Obj("slot" + i, null).AddComponent<SwitchWeapon>().gameObject);
        weapons.weapons_slot_img = Many(3, i => Obj("img").AddComponent<Image>());
        weapons.arrows_count_text = Many(3, i => Obj("count").AddComponent<Text>());
        weapons.icons_of_all_weapons = Many(7, i => new Sprite());
        var panel = Obj("inventory");
        // The panel stays inactive until the weapons are assigned.
        panel.SetActive(false);
        coins = Fill(panel.AddComponent<GameInventoryPanel>());
        coins.player_weapons = weapons;
        panel.SetActive(true);
        score = Fill(Obj("score").AddComponent<ScoreController>());
        game = Fill(Obj("game").AddComponent<SingleGameController_1>());
        pause = Fill(Obj("pause").AddComponent<PauseGame>());

        Fill(Obj("effects").AddComponent<Effects>()).plus_one = EngineHost.Prefab(Obj("plus_one"));
        Fill(Obj("sounds").AddComponent<SoundEffects>()).dead_sounds = new[] { new AudioClip() };
        var enemy = Obj("archer");
        // The archer is inactive while its parts are set, and with 1 hp any hit kills it.
        enemy.SetActive(false);
        archer = Fill(enemy.AddComponent<E_hp>());
        archer.hp = 1;
        var dead = Fill(enemy.AddComponent<E_dead>());
        dead.rgd_bodies = new Rigidbody2D[0];
        dead.enemy_platform = Obj("platform").AddComponent<EnemyPlatform>();
        dead.money_reward = 5;
        enemy.AddComponent<EnemyAimingD>();
        enemy.SetActive(true);
        EngineHost.Frame();
    }

    [Fact]
    public void AKillScoresAndGameOverShowsSavesAndCountsTheRoundOnce()
    {
        Build();
        Player_statistics.arrows_count = 2;
        Player_statistics.apples_count = 1;
        archer.TakeDamage(archer.head, null, 0, 1, 0);
        Assert.Equal("1", score.score_text_in_game.text);
        game.PlayerDead();
        // Game over shows within the 3 s run.
        EngineHost.Run(3);

        Assert.True(score.GameOverCanvas.activeSelf);
        Assert.Equal("Score: 1", score.score_text_in_game_over_panel.text);
        // One hit out of two released arrows gives 50 per cent accuracy.
        Assert.Equal(new[] { "x 1", "x 1", "x 2", "5", " 50 per" }, new[] { score.headshots_count_text.text,
            score.shot_down_apples_count_text.text, score.released_arrows_count_text.text, score.money_count_text.text, score.accuracy_text.text });
        // The saved best is the sum of both keys.
        Assert.Equal(1, PlayerPrefs.GetInt("b_qar") + PlayerPrefs.GetInt("b_qar_k"));
        Assert.Equal((1, 1), (score.leader_board.last_reported_score, score.leader_board.report_count));
        Assert.Equal((1, 1, 5), (PlayerPrefs.GetInt("total_deaths"), PlayerPrefs.GetInt("total_kills"), PlayerPrefs.GetInt("total_money_earned")));
        // This is the 100 starting coins plus the 5 earned.
        Assert.Equal(105, PlayerPrefs.GetInt("money_count"));
        Assert.Equal(5, PlayerPrefs.GetInt("weapon_count_3"));
        Assert.Equal(Vector2.zero, score.rewarted_button.anchoredPosition);
        Assert.True(score.share_button.activeSelf);
    }

    [Fact]
    public void AnOldBestScoreMovesToTheTwoPartKeysAndARoundBelowItKeepsIt()
    {
        Build(oldBest: 7);
        // Loading has migrated the old key: it is gone, and its 7 shows as the best.
        Assert.False(PlayerPrefs.HasKey("best_score"));
        Assert.Equal("best: 7", score.best_score_text.text);
        game.PlayerDead();
        EngineHost.Run(3);
        // A round scoring 0 leaves the best at 7, and 7 is still reported once.
        Assert.Equal(7, PlayerPrefs.GetInt("b_qar") + PlayerPrefs.GetInt("b_qar_k"));
        Assert.Equal((7, 1), (score.leader_board.last_reported_score, score.leader_board.report_count));
        Assert.Equal("best: 7", score.best_score_text.text);
    }

    [Theory]
    [InlineData(20, true)]
    [InlineData(19, false)]
    public void ALoadedVideoOffersTheBigButtonFrom20CoinsAndTheSmallOneBelow(int round_coins, bool big)
    {
        Build();
        // This is singleton state, reset in finally so other tests see no video.
        Start_Admob.Instance.reward_video_loaded = true;
        coins.AddCoins(round_coins);
        try { game.PlayerDead(); EngineHost.Run(3); }
        finally { Start_Admob.Instance.reward_video_loaded = false; }
        // At 20 round coins the big button moves in to (0, 378); at 19 the small one moves in to
        // (58, 0).
        Assert.Equal(big ? new Vector2(0, 378) : Vector2.zero, score.rewarted_button.anchoredPosition);
        Assert.Equal(big ? Vector2.zero : new Vector2(58, 0), score.Rewarted_button_20_coins.anchoredPosition);
        Assert.Equal("We_Showed_Button_Reward:" + big, My_GoogleAnalytics.Instance.events[^1]);
        Assert.Equal(100 + round_coins, PlayerPrefs.GetInt("money_count"));
    }

    [Fact]
    public void EscapePausesAndAgainLeavesToTheMenuSavingTheWeapons()
    {
        Build();
        Input.PressKey(KeyCode.Escape);
        EngineHost.Frame();
        Assert.True(pause.pause_panel.activeSelf && pause.isPaused);
        // Pausing stops time.
        Assert.Equal(0, Time.timeScale);
        PlayerInventory.weapon_counts[3] = 2;
        Input.PressKey(KeyCode.Escape);
        EngineHost.Frame();
        // The second Escape leaves the level, saves the changed count for weapon 3, and restores
        // time.
        Assert.Equal("MainMenu", Application.loadedLevelName);
        Assert.Equal(2, PlayerPrefs.GetInt("weapon_count_3"));
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void LosingFocusPausesGainingItDoesNotAndPauseResumes()
    {
        Build();
        EngineHost.SetFocus(false);
        // Regaining focus does not unpause; the pause from losing focus shades the screen and
        // hides the score.
        EngineHost.SetFocus(true);
        Assert.True(pause.isPaused && pause.Shading.activeSelf && !pause.score_text.activeSelf);
        // Called while paused, Pause resumes.
        pause.Pause();
        Assert.False(pause.isPaused || pause.pause_panel.activeSelf || !pause.pause_button.activeSelf);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void SoundAndMusicTogglesSwitchTheirIconsAndTheMusic()
    {
        Build();
        AudioSource audio = BackgroundMusic.Instance.audio;
        Assert.True(audio.isPlaying);
        // Each toggle turns its setting off on the first press and back on with the second.
        pause.Music();
        pause.Sound();
        Assert.False(audio.isPlaying || GlobalVariables.sound);
        Assert.Equal((pause.sound_off, pause.music_off), (pause.sound_img.sprite, pause.music_img.sprite));
        pause.Music();
        pause.Sound();
        Assert.True(audio.isPlaying && GlobalVariables.sound);
        Assert.Equal((pause.sound_on, pause.music_on), (pause.sound_img.sprite, pause.music_img.sprite));
    }

    [Fact]
    public void TheBackgroundButtonCyclesOneToFourThenOffAndSavesIt()
    {
        Build();
        var shown = new List<string>();
        // Five presses from id 0 give ids 1 to 4, each with a sprite, then "off", which saves 0
        // and shows no sprite.
        for (int i = 0; i < 5; i++)
        {
            pause.ChangeBackGround();
            shown.Add(pause.background_text.text + PlayerPrefs.GetInt("background_id") + (Background.instance.sprite_renderer.sprite != null));
        }
        Assert.Equal(new[] { "bg\n11True", "bg\n22True", "bg\n33True", "bg\n44True", "bg\noff0False" }, shown);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void TwoPlayerExitsAskForAdsOnlyWhileAdsAreOn(bool ads)
    {
        Build();
        Unity_PurchaiseIAP.Instance.Status_Admob_Purchase = ads;
        int loads = Assets.All_Scripts.Status_Scene.Inst.count_load_level1_scene;
        try
        {
            pause.Reload();
            Assert.Equal("", Application.loadedLevelName);
            pause.ReloadTwoPlayer();
            Assert.Equal("Two_Player_On_A_One_Screen", Application.loadedLevelName);
            pause.ExitTwoPlayer();
            // Two exits add two to the load count. With ads on, Show_Inter_default then
            // ShowInter_time are called; with ads off, nothing is.
            pause.ExitTwoPlayer();
        }
        finally { Unity_PurchaiseIAP.Instance.Status_Admob_Purchase = true; }
        Assert.Equal("Main", Application.loadedLevelName);
        Assert.Equal(loads + 2, Assets.All_Scripts.Status_Scene.Inst.count_load_level1_scene);
        Assert.Equal(ads ? new[] { "Show_Inter_default", "ShowInter_time" } : new string[0], Start_Admob.Instance.calls);
    }

    [Fact]
    public void TheLevelFindsItsCanvasAndAFloatingTextGoesAfterItsClip()
    {
        Build();
        var canvas = GameObject.Find("Canvas");
        // The level's canvas is found and kept in a static field.
        Assert.Same(canvas, typeof(FloatingTextController).GetField("canvas", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null));
        var prefab = EngineHost.Prefab(Obj("floating"));
        var text = Obj("text", prefab.transform).AddComponent<Text>();
        var floating = prefab.AddComponent<FloatingText>();
        floating.damageText = text;
        floating.anim = prefab.AddComponent<Animator>();
        floating.anim.clip = new AnimationClip { length = 0.5f };
        var shown = UnityEngine.Object.Instantiate(floating, Vector3.zero, Quaternion.identity, canvas.transform);
        shown.SetText("+5");
        Assert.Equal("+5", shown.GetComponentInChildren<Text>().text);
        // The text lasts as long as its 0.5 s clip: it is still there at 0.46 s and gone by 0.52
        // s.
        EngineHost.Run(0.46f);
        Assert.True(shown);
        EngineHost.Run(0.06f);
        Assert.False(shown);
    }
}
