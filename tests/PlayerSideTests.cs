/*
 * Builds one level by hand and wires the player with either a bow or one of two spear aimers. It
 * checks aiming, shot velocities, damage and death, healing bonuses, the three protective skills
 * with their life and reload timers, and the weapon bar's slots and counts. Level sets the static
 * inventory and flags, builds everything under an inactive root and fills the remaining inspector
 * fields with Fill. Only then does it activate the root and run two frames, so start-up code sees
 * a complete scene. Tests then drag, call methods or send OnTriggerEnter2D, and advance time with
 * EngineHost.Run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The player's side of a level: bow or spear aiming, health, protective skills, bonuses, weapon bar.</summary>
public class PlayerSideTests : GameTest
{
    PlayerBowShooting_0 bow;
    /// <summary>
    /// Declared dynamic so the tests can read members such as is_Dead from whichever aiming
    /// component Level added.
    /// </summary>
    dynamic aim;
    GameObject player, held;
    NinjaAnimatorControll ninja;
    PlayerHPD hpd;
    PlayerCriticalPointD part;
    BonusHP heart;
    PauseGame pause;
    ScoreController score;
    SingleGameController_1 game;
    PlayerSkills skills;
    EnergyBall ball;
    PlayerWeapons weapons;
    Collider2D shot;
    /// <summary>
    /// Makes a fresh enemy arrow: a body moving at -10 on x, whose child tip carries an
    /// e_arrow-tagged collider. Each shield test receives one of these.
    /// </summary>
    Func<Collider2D> EnemyArrow;

    /// <summary>
    /// The level as its scene wires it (kind 0: bow, 1: SpearAiming, 2: SpearAiming_0), woken at once
    /// like a loaded scene, then two frames.
    /// </summary>
    void Level(int kind = 0, int skill = -1, int helmet = 0, int slot1 = 0, int count1 = 0, int slot2 = 0, int count2 = 0)
    {
        GlobalVariables.sound = false;
        GlobalVariables.player_potision = true;
        Start_Admob.Instance.reward_video_loaded = false;
        PlayerInventory.current_protective_skill = skill;
        PlayerInventory.current_helmet_id = helmet;
        PlayerInventory.current_bow_id = 1;
        // Slot 0 always holds weapon id 0. Using += means that if slot1 and slot2 name the same
        // id, their counts add up in its single entry.
        PlayerInventory.weapon_slots = new List<int> { 0, slot1, slot2 };
        PlayerInventory.weapon_counts = new List<int>(new int[7]);
        PlayerInventory.weapon_counts[slot1] += count1;
        PlayerInventory.weapon_counts[slot2] += count2;

        var root = Obj("level").transform;
        // Components added under an inactive root do not start until it is switched on, so every
        // field set below is in place when they do.
        root.gameObject.SetActive(false);
        // One shared particle prefab fills every ParticleSystem field that Fill finds empty.
        var fx = EngineHost.Prefab(new GameObject("fx")).AddComponent<ParticleSystem>();
        T Add<T>(string name, Transform parent = null) where T : Component { return Obj(name, parent ?? root).AddComponent<T>(); }
        GameObject Prefab(string name) { var g = EngineHost.Prefab(new GameObject(name)); g.AddComponent<Rigidbody2D>(); return g; }
        // The panels, texts, images, sprites, effects and sound lists the inspector fills: plain ones.
        void Fill(Component c)
        {
            // Only public fields that are still null get filled, so anything set by hand before
            // Fill is kept. A field of any other type stays null.
            foreach (var f in c.GetType().GetFields().Where(f => f.GetValue(c) == null))
            {
                Type t = f.FieldType;
                if (t == typeof(GameObject)) f.SetValue(c, Obj(f.Name, root));
                if (t == typeof(Text) || t == typeof(Image)) f.SetValue(c, Obj(f.Name, root).AddComponent(t));
                if (t == typeof(RectTransform)) f.SetValue(c, new GameObject(f.Name, t).transform);
                if (t == typeof(Sprite)) f.SetValue(c, new Sprite());
                if (t == typeof(ParticleSystem)) f.SetValue(c, fx);
                if (t == typeof(AudioClip[])) f.SetValue(c, new AudioClip[0]);
            }
        }

        Add<Camera>("cam").tag = "MainCamera";
        game = Add<SingleGameController_1>("game");
        score = Add<ScoreController>("score");
        var inventory = Add<GameInventoryPanel>("inventory");
        weapons = inventory.player_weapons = Add<PlayerWeapons>("bar");
        var current = Add<CurrentWeapon>("current");
        Add<SoundEffects>("sounds");
        pause = Add<PauseGame>("pause");
        pause.enabled = false;
        heart = Add<BonusHP>("heart");
        heart.gameObject.AddComponent<Collider2D>();
        heart.gameObject.AddComponent<SpriteRenderer>();
        heart.enemy = Obj("enemy", root).transform;
        heart.enemy.position = new Vector3(15, 0);
        heart.bonusHP = 5;
        shot = Add<Collider2D>("shot");
        shot.tag = "Arrow";
        EnemyArrow = () =>
        {
            var body = Obj("enemy arrow").AddComponent<Rigidbody2D>();
            body.velocity = new Vector2(-10, 0);
            return Obj("tip", body.transform, "e_arrow").AddComponent<Collider2D>();
        };

        weapons.icons_of_all_weapons = Enumerable.Range(0, 7).Select(i => new Sprite()).ToArray();
        weapons.weapon_slots = new GameObject[3];
        weapons.weapons_slot_img = new Image[3];
        weapons.arrows_count_text = new Text[3];
        // Each of the three bar slots gets its own SwitchWeapon with slot_id 0, 1 or 2, and an
        // Image and a Text on the same object.
        for (int i = 0; i < 3; i++)
        {
            var slot = Add<SwitchWeapon>("slot", weapons.transform);
            slot.slot_id = i;
            weapons.weapon_slots[i] = slot.gameObject;
            weapons.weapons_slot_img[i] = slot.gameObject.AddComponent<Image>();
            weapons.arrows_count_text[i] = slot.gameObject.AddComponent<Text>();
        }

        skills = Add<PlayerSkills>("skills");
        // Both reloads are 4 s and both shield lives are 2 s. The reload test's timeline depends
        // on these numbers.
        skills.energy_shield_reload_time = skills.bow_shield_reload_time = 4;
        var es = skills.energy_shield = Add<EnergyShield>("energy shield");
        es.life_time = 2;
        es.hp = 2;
        es.shield_coll = es.gameObject.AddComponent<Collider2D>();
        var bs = skills.bow_shield = Add<BowShield>("bow shield");
        bs.life_time = 2;
        bs.gameObject.AddComponent<PolygonCollider2D>();
        es.is_player_shield = bs.is_player_shield = true;
        es.playe_skills = bs.playe_skills = skills;
        var fs = skills.flying_shield = Add<FlyingShield>("flying shield");
        fs.rotation_speed = 90;
        ball = Add<EnergyBall>("ball", fs.transform);
        // The three shield objects start hidden, each with a renderer.
        foreach (Component s in new Component[] { es, bs, fs })
        {
            s.gameObject.AddComponent<SpriteRenderer>();
            s.gameObject.SetActive(false);
        }
        ball.gameObject.AddComponent<SpriteRenderer>();
        foreach (Component c in new Component[] { game, score, inventory, weapons, pause, heart, skills, es, bs, ball, Add<BowPower>("power") })
            Fill(c);

        var p = Obj("player", root).transform;
        player = p.gameObject;
        hpd = player.AddComponent<PlayerHPD>();
        hpd.hp = hpd.max_hp = 3;
        part = Add<PlayerCriticalPointD>("chest", p);
        part.hp = hpd;
        part.sword_damage = 2;
        if (kind == 0)
        {
            // For the bow, the held object is its arrow, and slot 0 shoots the bullet prefab. Ids
            // 1 to 6 get their own arrowN prefabs, so shots can be told apart by clone name.
            aim = bow = Bow(p, Prefab("bullet"));
            held = bow.arrow;
            current.player_bow = bow;
            current.arrows_of_all_weapons = Enumerable.Range(0, 7).Select(i => i == 0 ? bow.bullet : Prefab("arrow" + i)).ToArray();
        }
        else
        {
            // Kind 1 and kind 2 share this rig. The launch test sends LaunchSimpleSpear to the
            // animated body for kind 1 and to the player for kind 2.
            aim = player.AddComponent(kind == 1 ? typeof(SpearAiming) : typeof(SpearAiming_0));
            aim.head = Obj("head", p).transform;
            aim.body = Obj("body", p).transform;
            ninja = Add<NinjaAnimatorControll>("animated body", p);
            aim.anim = ninja.gameObject.AddComponent<Animator>();
            aim.r_arm_part = Body("r_arm_part", aim.body);
            held = aim.spear = Body("spear", aim.r_arm_part).gameObject;
            aim.spears = new[] { Prefab("spear0"), Prefab("spear1") };
            aim.spear_throw_anim = new AnimationClip { length = 0.5f };
        }
        root.gameObject.SetActive(true);
        EngineHost.Frame();
        EngineHost.Frame();
    }

    /// <summary>
    /// The animator triggers set so far, in order.
    /// </summary>
    List<string> Triggers { get { return ((Animator)aim.anim).triggers; } }

    [Fact]
    public void BowDragAimsTheRigAndReleaseFiresTheArrowWithTheComputedForce()
    {
        Level();
        // Pulls by (2, 2) and keeps holding, so the aim can be read before the release.
        Drag(2, 2, false);
        Assert.True(held.activeSelf);
        Assert.Equal(25, bow.head.eulerAngles.z, 3);
        Assert.Equal(135, bow.R_arm.eulerAngles.z, 3);
        // -90 - asin(0.5·sin 45°) = -90 - 20.7 = -110.7, read as about 249.3 after adding 360.
        Assert.Equal(-90 - Mathf.Asin(0.5f * Mathf.Sin(45 * Mathf.Deg2Rad)) * Mathf.Rad2Deg + 360, bow.bow.localRotation.eulerAngles.z, 2);
        // sqrt(8)/4 ≈ 0.707 is a quarter of the 2.83 pull, added to the string's -0.4 rest point.
        Assert.Equal(-0.4f - Mathf.Sqrt(8) / 4, bow.bowstring.GetPosition(1).x, 4);
        Assert.True(BowPower.instance.power.enabled);
        Assert.Equal("47%", BowPower.instance.power.text); // a pull of 2.83 of 6

        Input.ReleaseMouse();
        EngineHost.Frame();
        Vector2 v = GameObject.Find("bullet(Clone)").GetComponent<Rigidbody2D>().velocity;
        float f = 8 * 142 * Mathf.Sqrt(0.5f) * 0.02f; // direction x pull x power, for one physics step
        // 8·142·0.707·0.02 ≈ 16.07 on each axis, since a 45° pull splits the force evenly.
        Assert.Equal(f, v.x, 3);
        Assert.Equal(f, v.y, 3);
        Assert.False(held.activeSelf);
        Assert.False(BowPower.instance.power.enabled);
    }

    [Theory]
    [InlineData(0.4f, false)] // a pull under 0.5 units
    [InlineData(2f, true)]    // a press over the UI
    public void BowFiresNothingForAShortPullOrAPressOverTheUi(float pull, bool overUi)
    {
        Level();
        EngineHost.pointerOverUI = overUi;
        Drag(pull, 0);
        Assert.Null(GameObject.Find("bullet(Clone)"));
        // In both cases the arrow must stay hidden and the bow must not be left aiming.
        Assert.False(held.activeSelf || bow.isAiming);
    }

    [Theory]
    [InlineData(0)]
    [InlineData(1)]
    [InlineData(2)]
    public void EnemyHitsHurtThePlayerAndAtZeroHpTheAimDiesAndTheGameIsOver(int kind)
    {
        Level(kind);
        // The arrow takes 1 of the 3 hp, and the sword's sword_damage of 2 takes the rest, so both
        // hits are needed for death.
        part.TakeHit(held.transform, 0, 1); // an enemy arrow
        Assert.Equal(2, hpd.hp);
        part.TakeHit(Vector2.zero, 0);      // a sword
        Assert.True(aim.is_Dead);
        EngineHost.Run(0.3f);
        // 0.3 s after death, the held weapon must be loose: unparented and no longer kinematic.
        // The bow also loses its bow's parent, while the spear kinds disable their animator.
        Assert.Null(held.transform.parent);
        Assert.False(held.GetComponent<Rigidbody2D>().isKinematic);
        Assert.True(kind != 0 ? !aim.anim.enabled : bow.bow.parent == null);
        // One more second must bring game over, with the game and skills canvases hidden.
        EngineHost.Run(1);
        Assert.True(game.isGameOver && score.GameOverCanvas.activeSelf);
        Assert.False(game.Canvas.activeSelf || game.Skills_Canvas.activeSelf);
    }

    [Fact]
    public void AnArrowOnTheBonusHeartOrATypeOneHelmetHealsUpToMaxCountsAnAppleAndHidesItUntilShownAgain()
    {
        Level();
        // 3 - 2 leaves 1 hp. A type 0 helmet hit does not heal, while type 1 heals up to max_hp 3.
        part.TakeHit(held.transform, 0, 2);
        var helmet = Obj("Helmet").AddComponent<HelmetController>();
        helmet.helmet_hp = 3;
        helmet.TakeHit();
        Assert.Equal(1, hpd.hp);
        helmet.helmet_type = 1;
        helmet.TakeHit();
        Assert.Equal(3, hpd.hp);
        part.TakeHit(held.transform, 0, 2);
        heart.SendMessage("OnTriggerEnter2D", shot);
        // The heart's bonusHP of 5 is capped at max_hp 3. It also counts one apple and hides its
        // collider and renderer.
        Assert.Equal(3, hpd.hp);
        Assert.Equal(1, Player_statistics.apples_count);
        Assert.False(heart.GetComponent<Collider2D>().enabled || heart.GetComponent<SpriteRenderer>().enabled);
        heart.VisibleHeart();
        Assert.True(heart.GetComponent<Collider2D>().enabled && heart.GetComponent<SpriteRenderer>().enabled);
        // VisibleHeart must bring the heart back with an x between 0 and 10.
        Assert.InRange(heart.transform.position.x, 0, 10);
    }

    [Theory]
    [InlineData(1)]
    [InlineData(2)]
    public void ReleaseStartsTheThrowAndItsAnimationEventLaunchesTheEquippedSpearAlongTheClampedAim(int kind)
    {
        Level(kind);
        Drag(0.5f, -3); // aimed 80 degrees down: the aim stops at -60
        Drag(0.5f, -3); // while the throw plays: ignored
        // Only one trigger is allowed, so the second drag during the throw has no effect.
        Assert.Equal(new[] { "throw_spear" }, Triggers);
        (kind == 1 ? ninja.gameObject : player).SendMessage("LaunchSimpleSpear");
        var thrown = GameObject.Find("spear1(Clone)");
        Vector2 v = thrown.GetComponent<Rigidbody2D>().velocity; // 4800 along the aim, for one physics step
        // 4800·0.02 = 96 along the aim clamped at -60°: 96·cos 60° = 48 on x and -96·sin 60° ≈
        // -83.1 on y.
        Assert.Equal(96 * 0.5f, v.x, 3);
        Assert.Equal(-96 * Mathf.Sin(60 * Mathf.Deg2Rad), v.y, 3);
        // Each spear thrown counts as one arrow in the statistics.
        Assert.Equal(1, Player_statistics.arrows_count);
        Assert.False(held.activeSelf);
        EngineHost.Run(0.42f);
        // After 0.42 s the spear in hand is shown again.
        Assert.True(held.activeSelf);
        EngineHost.Run(5);
        Assert.Equal(kind == 2, !thrown); // SpearAiming_0 removes its spear after 5 s
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void APausedOrDodgingSpearmanIgnoresTheDragUntilResumedOrTheJumpEnds(bool paused)
    {
        Level(1);
        // Calling Pause twice resumes play. The jump ends when EndAnimationJump reaches the
        // animated body.
        if (paused) pause.Pause(); else aim.Dodge("jump");
        Drag(2, 0);
        Assert.DoesNotContain("throw_spear", Triggers);
        if (paused) pause.Pause(); else ninja.SendMessage("EndAnimationJump");
        Drag(2, 0);
        // For the dodge, the jump trigger comes from Dodge; in both cases only the second drag
        // throws.
        Assert.Equal(paused ? new[] { "throw_spear" } : new[] { "jump", "throw_spear" }, Triggers);
    }

    [Theory]
    [InlineData(-1)]
    [InlineData(0)]
    [InlineData(1)]
    [InlineData(2)]
    [InlineData(3)]
    [InlineData(4)]
    [InlineData(5)]
    public void OnlyTheEquippedSkillShowsAndItsShieldDestroysOrFromThreeReflectsEnemyArrows(int id)
    {
        Level(skill: id);
        var buttons = new[] { skills.energy_shield_bt, skills.bow_shield_bt, skills.flying_shield_bt };
        // id % 3 picks the button: 0 and 3 give energy, 1 and 4 give bow, 2 and 5 give flying. An
        // id of -1 shows none, and the test stops there.
        for (int i = 0; i < 3; i++) Assert.Equal(id % 3 == i, buttons[i].activeSelf);
        if (id < 0) return;
        new Action[] { skills.Shield1, skills.Shield2, skills.Shield3 }[id % 3]();
        // The flying shield counts as used once its rotation_speed has turned negative from 90.
        Assert.True(new[] { skills.energy_shield.is_active, skills.bow_shield.is_active, skills.flying_shield.rotation_speed < 0 }[id % 3]);
        var arrow = EnemyArrow();
        new Component[] { skills.energy_shield, skills.bow_shield, ball }[id % 3].SendMessage("OnTriggerEnter2D", arrow);
        EngineHost.Frame();
        // Ids 0 to 2 must destroy the arrow. Ids 3 to 5 must leave it with an x velocity near +10,
        // its -10 reversed.
        if (id < 3) Assert.True(!arrow);
        else Assert.InRange(arrow.transform.parent.GetComponent<Rigidbody2D>().velocity.x, 9, 11);
    }

    [Theory]
    [InlineData(0)]
    [InlineData(1)]
    public void APressedShieldFillShowsItsLifeThenItsReloadAndTheButtonWaitsForTheReload(int id)
    {
        Level(skill: id);
        Action press = id == 0 ? skills.Shield1 : (Action)skills.Shield2;
        var shield = new Component[] { skills.energy_shield, skills.bow_shield }[id];
        var fill = new[] { skills.energy_shield_reload_img, skills.bow_shield_reload_img }[id];
        // Timeline: press at 0 s, life ends at 2 s, reload runs from 2 s to 6 s. At 1 s the fill
        // shows half the life, at 4 s half the reload, and at 6.1 s a press works again.
        press();
        EngineHost.Run(1);
        press(); // ignored while up
        Assert.True(shield.GetComponent<Collider2D>().enabled);
        Assert.Equal(0.5f, fill.fillAmount, 2);

        EngineHost.Run(3); // the 2 s life is over, 2 s of the 4 s reload have passed
        press();           // ignored while reloading
        Assert.False(((dynamic)shield).is_active || shield.GetComponent<Collider2D>().enabled);
        Assert.Equal(0.5f, fill.fillAmount, 2);

        EngineHost.Run(2.1f);
        press();
        Assert.True(((dynamic)shield).is_active);
    }

    [Fact]
    public void TheEnergyShieldLosesAnHpPerArrowAndDropsAtZero()
    {
        Level(skill: 0);
        var shield = skills.energy_shield;
        skills.Shield1();
        shield.SendMessage("OnTriggerEnter2D", EnemyArrow());
        // With hp 2, the first arrow leaves 1 and the second drops the shield.
        Assert.True(shield.is_active && shield.current_hp == 1);
        shield.SendMessage("OnTriggerEnter2D", EnemyArrow());
        Assert.False(shield.is_active);
        EngineHost.Run(4.1f); // the reload
        skills.Shield1();
        EngineHost.Run(2.1f); // the new shield's life; the first one's timer stopped when it dropped
        skills.Shield1();     // so a press waits for the new reload
        Assert.False(shield.is_active);
    }

    [Fact]
    public void AnArrowOnTheBonusBoxAddsTwentyToEachSlotAndFillsAnEmptyOne()
    {
        // Slot 1 holds id 6 with 5 arrows and slot 2 is empty. The box must add 20 to each slot,
        // giving 25 on id 6, and fill slot 2 with 20 of an id from 1 to 5.
        Level(slot1: 6, count1: 5);
        Obj("box").AddComponent<BonusBox>().SendMessage("OnTriggerEnter2D", shot);
        int id = PlayerInventory.weapon_slots[2];
        Assert.InRange(id, 1, 5);
        Assert.Equal(new[] { 25, 20 }, new[] { PlayerInventory.weapon_counts[6], PlayerInventory.weapon_counts[id] });
        Assert.True(weapons.weapon_slots.All(s => s.activeSelf));
        Assert.Equal("20", weapons.arrows_count_text[2].text);
    }

    [Fact]
    public void TheBarAddsTheHelmetBonusTheChosenSlotsArrowIsShotAndSpentAndSavedLessTheUnspentBonus()
    {
        // Helmet 17 adds 20 of id 4 to slot 2's 5, giving 25. Slot 1 holds a single arrow of id 2.
        Level(helmet: 17, slot1: 2, count1: 1, slot2: 4, count2: 5);
        var slots = weapons.weapon_slots;
        Assert.True(slots.All(s => s.activeSelf));
        Assert.Equal("25", weapons.arrows_count_text[2].text);
        slots[1].GetComponent<SwitchWeapon>().ChangehWeapon();
        Drag(2, 0);
        Assert.NotNull(GameObject.Find("arrow2(Clone)"));
        // Shooting the single id 2 arrow empties slot 1.
        Assert.Equal("0", weapons.arrows_count_text[1].text);
        Assert.Equal(0, CurrentWeapon.instance.current_weapon_slot); // an empty stack falls back to slot 0
        Drag(2, 0);
        Assert.NotNull(GameObject.Find("bullet(Clone)")); // slot 0's default arrow, never counted
        slots[2].GetComponent<SwitchWeapon>().ChangehWeapon();
        for (int i = 0; i < 3; i++) Drag(2, 0);
        Assert.NotNull(GameObject.Find("arrow4(Clone)"));
        // Three shots from 25 leave 22.
        Assert.Equal("22", weapons.arrows_count_text[2].text);
        weapons.SaveWeapons();
        Assert.Equal(5, PlayerPrefs.GetInt("weapon_count_4")); // 22 left, 17 of them the helmet's
        // The spent id 2 must be saved as 0, not left unset, since unset would read back as the -1
        // default.
        Assert.Equal(0, PlayerPrefs.GetInt("weapon_count_2", -1));
    }

    [Theory]
    [InlineData(0, 3, 0, "000")]  // no stack with arrows: no bar
    [InlineData(17, 3, 0, "110")] // the helmet's 20 of id 4 take the used-up slot
    [InlineData(17, 3, 2, "111")] // ... or the first empty one
    public void TheBarShowsSlotZeroAndTheSlotsHoldingArrows(int helmet, int slot1, int count1, string shown)
    {
        Level(helmet: helmet, slot1: slot1, count1: count1);
        Assert.Equal(shown, string.Concat(weapons.weapon_slots.Select(s => s.activeSelf ? 1 : 0)));
        // Helmet 17 always adds 20 of id 4 to weapon_counts, whatever the slots hold.
        Assert.Equal(helmet == 17 ? 20 : 0, PlayerInventory.weapon_counts[4]);
    }
}
