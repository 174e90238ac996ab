/*
 * Tests arrow, sword, fireball and poison hits against one archer and the player. It also covers
 * the rewards, score, tutorial end and spawner that follow a kill. Tests report collisions by
 * sending OnTriggerEnter2D to the arrow, sword or shell and advance time through EngineHost. They
 * then read hit points, Player_statistics.headshots_in_row, the money and score texts, recorded
 * clip names and a death counter fed by E_dead.OnEnemyDead. The archer's body and head are
 * separate E_criticalPoint parts sharing one E_hp, so the part that is hit sets the damage
 * multiplier.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>A level with its singletons, a player, an archer (body, head, helmet) at x 10 and a player arrow at x 5.</summary>
public class CombatTests : GameTest
{
    E_hp hp;
    E_criticalPoint torso, head;
    HelmetController helmet;
    ArrowControllerD arrow;
    PlayerHPD player;
    SingleGameController_1 game;
    GameInventoryPanel inventory;
    Text score;
    /// <summary>
    /// Counts OnEnemyDead events; each kill test expects exactly 1.
    /// </summary>
    int deaths;

    public CombatTests()
    {
        // The event is static, so it outlives each test instance. Clearing it stops handlers from
        // earlier instances from counting into their own stale fixtures.
        typeof(E_dead).GetField("OnEnemyDead", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        E_dead.OnEnemyDead += () => deaths++;
        // A completed tutorial lets kills pay rewards; the tutorial test switches it off again.
        GlobalVariables.sound = GlobalVariables.tutorial_is_completed = true;
        GameObject P(string n) => EngineHost.Prefab(Obj(n));
        var level = Obj("Level");
        // The level stays inactive until all its components are wired at the reactivation below.
        level.SetActive(false);
        var sounds = level.AddComponent<SoundEffects>();
        // Every AudioClip[] field gets one clip named after the field. Tests then identify the
        // sound played by field name, such as "dead_sounds".
        foreach (FieldInfo f in typeof(SoundEffects).GetFields().Where(f => f.FieldType == typeof(AudioClip[])))
            f.SetValue(sounds, new[] { new AudioClip { name = f.Name } });
        var fx = level.AddComponent<Effects>();
        fx.plus_one = P("plus");
        fx.burn_dead_effect = P("burn");
        fx.poison_dead_effect = P("poison");
        inventory = level.AddComponent<GameInventoryPanel>();
        inventory.money_count_text = level.AddComponent<Text>();
        var sc = level.AddComponent<ScoreController>();
        sc.GameOverCanvas = Obj("GameOver");
        sc.best_score_text = level.AddComponent<Text>();
        // Kill tests read the in-game score text: "1" after a paid kill, "" when the tutorial
        // ends.
        score = sc.score_text_in_game = level.AddComponent<Text>();
        game = level.AddComponent<SingleGameController_1>();
        level.AddComponent<Tutorial>();
        level.SetActive(true);

        game.player = Obj("Player", null, "Player");
        player = game.player.AddComponent<PlayerHPD>();
        player.hp = player.max_hp = 3;
        game.player.AddComponent<Rigidbody2D>();
        game.player.AddComponent<Collider2D>();
        // The player's hit part forwards damage to the same PlayerHPD that the hp assertions read.
        game.player.AddComponent<PlayerCriticalPointD>().hp = player;

        var enemy = Obj("Archer");
        enemy.SetActive(false);
        enemy.transform.position = new Vector3(10, 0, 0);
        hp = enemy.AddComponent<E_hp>();
        hp.hp = 2;
        hp.anim = enemy.AddComponent<Animator>();
        enemy.AddComponent<EnemyAimingD>();
        var dead = enemy.AddComponent<E_dead>();
        // A body kill expects the money text "5", matching this reward.
        dead.money_reward = 5;
        dead.enemy_platform = Obj("Platform").AddComponent<EnemyPlatform>();
        // Each part gets an Enemy tag, physics components and an E_criticalPoint on the shared hp.
        // Example: an arrow of damage 1 on the head (×3) takes hp 2 to −1, as the headshot test
        // expects. On the torso (×1) it only takes hp to 1.
        E_criticalPoint Part(string n, Transform parent, float multiplier)
        {
            var g = Obj(n, parent, "Enemy");
            g.AddComponent<Collider2D>();
            g.AddComponent<Rigidbody2D>();
            g.AddComponent<HingeJoint2D>();
            var c = g.AddComponent<E_criticalPoint>();
            c.hp = hp;
            c.damage_multiplier = multiplier;
            return c;
        }
        torso = Part("Body", enemy.transform, 1);
        head = Part("Head", torso.transform, 3);
        hp.head = head.transform;
        hp.body_trs = torso.transform;
        dead.body_rgd = torso.GetComponent<Rigidbody2D>();
        dead.rgd_bodies = new[] { dead.body_rgd, head.GetComponent<Rigidbody2D>() };
        var hat = Obj("Helmet", head.transform, "Enemy");
        // The helmet starts kinematic. A headshot kill is expected to detach it and make it
        // dynamic.
        hat.AddComponent<Rigidbody2D>().isKinematic = true;
        hat.AddComponent<Collider2D>();
        helmet = dead.helmet = hat.AddComponent<HelmetController>();
        // Two helmet hit points; one bounce off the helmet is expected to leave 1.
        helmet.helmet_hp = 2;
        helmet.knock_down_sound = new AudioClip { name = "knock" };
        enemy.SetActive(true);

        var a = Obj("arrow", null, "Arrow");
        a.transform.position = new Vector3(5, 0, 0);
        a.AddComponent<SpriteRenderer>();
        arrow = a.AddComponent<ArrowControllerD>();
        arrow.bulletRigidbody = a.AddComponent<Rigidbody2D>();
        // The arrow flies at +20 along x toward the archer.
        arrow.bulletRigidbody.velocity = new Vector2(20, 0);
        arrow.trail = a.AddComponent<TrailRenderer>();
        arrow.particle_on_arrow = a.AddComponent<ParticleSystem>();
        // The blade child carries the arrow's own collider and the Arrow tag.
        var blade = Obj("blade", a.transform, "Arrow");
        blade.AddComponent<Collider2D>();
        arrow.blade = blade.transform;
        arrow.blade_spr_rnd = blade.AddComponent<SpriteRenderer>();
        arrow.wood = P("wood");
        arrow.floor = P("floor");
        arrow.spark = P("spark");
        arrow.explosion = P("explosion");
        arrow.damage = 1;
        EngineHost.Frame();
    }

    [Theory]
    [InlineData("Ground", "wood_impact_sounds")]
    [InlineData("floor", "ground_impact_sounds")]
    public void ArrowSticksInGroundAndIsRemovedAfter5s(string tag, string sound)
    {
        var ground = Obj("g", null, tag).AddComponent<Collider2D>();
        arrow.SendMessage("OnTriggerEnter2D", ground);
        Assert.Equal(ground.transform, arrow.transform.parent);
        Assert.False(arrow.bulletRigidbody.simulated);
        Assert.Equal(sound, EngineHost.clipsPlayedAtPoint.Last().name);
        EngineHost.Run(4.9f);
        Assert.True(arrow);
        EngineHost.Run(0.2f);
        Assert.False(arrow);
    }

    [Theory]
    [InlineData(true, 1)]
    [InlineData(false, 2)]
    public void ArrowBouncesOffHelmetOrEnemyArrow(bool on_helmet, int helmet_hp)
    {
        var other = Obj("arrow2", null, "e_arrow");
        other.AddComponent<Rigidbody2D>();
        // The target is either the helmet or an enemy arrow. Only the helmet case expects
        // helmet_hp to drop.
        Collider2D target = on_helmet ? helmet.GetComponent<Collider2D>() : other.AddComponent<Collider2D>();
        arrow.SendMessage("OnTriggerEnter2D", target);
        EngineHost.Frame();
        Assert.True(arrow.isStack);
        Assert.Null(arrow.transform.parent);
        Assert.Equal(Vector2.zero, arrow.bulletRigidbody.velocity);
        // The bounce should stop the player arrow and give the target an x velocity of 12,
        // compared to 3 decimals.
        Assert.Equal(12f, target.GetComponent<Rigidbody2D>().velocity.x, 3);
        Assert.Equal(helmet_hp, helmet.helmet_hp);
    }

    [Theory]
    [InlineData("shield", true)]
    [InlineData("shield_indestructible", false)]
    public void ArrowSticksInShieldAndBreaksIt(string tag, bool breaks)
    {
        // The shield is a kinematic child of the archer with 1 hp. A "shield" tag is expected to
        // break off and turn dynamic; "shield_indestructible" stays put.
        var shield = Obj("Shield", hp.transform, tag);
        shield.AddComponent<Rigidbody2D>().isKinematic = true;
        shield.AddComponent<Shield>().hp = 1;
        arrow.SendMessage("OnTriggerEnter2D", shield.AddComponent<Collider2D>());
        Assert.Equal(shield.transform, arrow.transform.parent);
        Assert.Equal(breaks, shield.transform.parent == null);
        Assert.Equal(breaks, !shield.GetComponent<Rigidbody2D>().isKinematic);
    }

    [Theory]
    [InlineData(true, "e_arrow", 2f)]
    [InlineData(false, "Arrow", 3f)]
    public void EnemyArrowHurtsPlayerAndPlayerArrowPassesThrough(bool is_enemy, string tag, float hp_left)
    {
        // Only an enemy-flagged arrow costs the player 1 hp and sticks into it. A player arrow
        // leaves hp at 3 and stays unparented.
        arrow.isEnemy = is_enemy;
        arrow.tag = tag;
        arrow.SendMessage("OnTriggerEnter2D", player.GetComponent<Collider2D>());
        Assert.Equal(hp_left, player.hp);
        Assert.Equal(is_enemy, arrow.transform.parent == player.transform);
    }

    [Fact]
    public void ExplosiveArrowExplodesInsteadOfHitting()
    {
        arrow.damage_type = 4;
        // The streak is set to 1 to show the explosion counts as neither a hit nor a miss.
        Player_statistics.headshots_in_row = 1;
        arrow.SendMessage("OnTriggerEnter2D", torso.GetComponent<Collider2D>());
        EngineHost.Frame();
        Assert.False(arrow);
        Assert.NotNull(GameObject.Find("explosion(Clone)"));
        Assert.Equal(2f, hp.hp);
        Assert.Equal(1, Player_statistics.headshots_in_row);
    }

    [Fact]
    public void Type6ArrowKillsOutrightAndFliesOn()
    {
        // 100 hp still dies at once, and the arrow keeps flying.
        hp.hp = 100;
        arrow.damage_type = 6;
        arrow.SendMessage("OnTriggerEnter2D", torso.GetComponent<Collider2D>());
        Assert.True(hp.isDead);
        Assert.False(arrow.isStack);
        Assert.True(arrow.bulletRigidbody.simulated);
        Assert.Null(arrow.transform.parent);
    }

    [Fact]
    public void ArrowGoneWithoutHitCountsMiss()
    {
        Player_statistics.headshots_in_row = 2;
        // An arrow destroyed without a hit resets the streak from 2 to 0.
        Object.Destroy(arrow.gameObject);
        EngineHost.Frame();
        Assert.Equal(0, Player_statistics.headshots_in_row);
    }

    [Fact]
    public void HeadshotKillsArcherAndPaysStreakReward()
    {
        // With a streak of 1 and a gold bonus count of 2, the headshot is expected to raise the
        // streak to 2 and show money "22".
        Player_statistics.headshots_in_row = 1;
        game.gold_bonus_count = 2;
        arrow.SendMessage("OnTriggerEnter2D", head.GetComponent<Collider2D>());
        Assert.True(hp.isDead);
        Assert.Equal(-1f, hp.hp);
        Assert.Equal(2, Player_statistics.headshots_in_row);
        Assert.False(head.GetComponent<Rigidbody2D>().isKinematic);
        Assert.Null(helmet.transform.parent);
        Assert.False(helmet.GetComponent<Rigidbody2D>().isKinematic);
        Assert.Equal("22", inventory.money_count_text.text);
        Assert.Equal("1", score.text);
        Assert.Equal(1, deaths);
        Assert.Equal("dead_sounds", EngineHost.clipsPlayedAtPoint.Last().name);
        EngineHost.Run(4.1f);
        // 4.1 s after death the archer's E_hp is expected to be destroyed, which converts to
        // false.
        Assert.False(hp);
    }

    [Fact]
    public void BodyKillPaysPlainRewardAndEndsStreak()
    {
        // A torso kill from 1 hp pays the plain 5 and ends a streak of 3.
        Player_statistics.headshots_in_row = 3;
        hp.hp = 1;
        arrow.SendMessage("OnTriggerEnter2D", torso.GetComponent<Collider2D>());
        Assert.Equal("5", inventory.money_count_text.text);
        Assert.Equal(0, Player_statistics.headshots_in_row);
    }

    [Theory]
    [InlineData(1, "dead_sounds", true)]
    [InlineData(2, "ice_dead_sounds", false)]
    public void FireAndIceArrowsKillTheirOwnWay(int damage_type, string sound, bool burns)
    {
        // Fire (type 1) leaves a burn effect under the torso and the head hinge enabled. Ice (type
        // 2) plays the ice death sound and disables the hinge.
        hp.hp = 1;
        arrow.damage_type = damage_type;
        arrow.SendMessage("OnTriggerEnter2D", torso.GetComponent<Collider2D>());
        Assert.Equal(sound, EngineHost.clipsPlayedAtPoint.Last().name);
        Assert.Equal(burns, torso.transform.Cast<Transform>().Any(t => t.name == "burn(Clone)"));
        Assert.Equal(burns, head.GetComponent<HingeJoint2D>().enabled);
        Assert.Equal(1, deaths);
    }

    [Fact]
    public void ExplosionKillsThroughAnyPart()
    {
        // Explosion damage arrives through two parts. Whichever call kills, the death is counted
        // once and the reward is paid once.
        head.TakeExplosionDamage();
        torso.TakeExplosionDamage();
        Assert.True(hp.isDead);
        Assert.Equal(1, deaths);
        Assert.Equal("5", inventory.money_count_text.text);
    }

    [Fact]
    public void PoisonShellPoisonsArcherUntilItDies()
    {
        var shell = EngineHost.Prefab(Obj("shell"));
        shell.AddComponent<Rigidbody2D>();
        shell.AddComponent<PoisonedShell>().poison_explosion = EngineHost.Prefab(Obj("cloud"));
        var bullets = Obj("PoisonBullets").AddComponent<PoisonBullets>();
        bullets.poison_shell = shell.GetComponent<Rigidbody2D>();
        EngineHost.Frame();
        int n = 0;
        // Find returns one clone per call. Renaming it removes it from the next search, so the
        // loop stops with n equal to the number of clones, expected to be 3.
        for (GameObject s; (s = GameObject.Find("shell(Clone)")) != null; n++) s.name = "shell" + n;
        Assert.Equal(3, n);
        // Only the first shell hits the torso. Poison should bring hp from 2 to 1 within 0.5 s and
        // kill within 1 s, ending on poison_sounds.
        GameObject.Find("shell0").SendMessage("OnTriggerEnter2D", torso.GetComponent<Collider2D>());
        EngineHost.Run(0.5f);
        Assert.Equal(1f, hp.hp);
        EngineHost.Run(0.5f);
        Assert.True(hp.isDead);
        Assert.Equal("poison_sounds", EngineHost.clipsPlayedAtPoint.Last().name);
        Assert.Equal(1, deaths);
    }

    [Fact]
    public void TutorialEndsOnFirstKillWithoutReward()
    {
        GlobalVariables.tutorial_is_completed = false;
        // A headshot during the tutorial completes it but pays nothing: money stays "0" and the
        // score text stays empty.
        arrow.SendMessage("OnTriggerEnter2D", head.GetComponent<Collider2D>());
        Assert.True(GlobalVariables.tutorial_is_completed);
        Assert.Equal("0", inventory.money_count_text.text);
        Assert.Equal("", score.text);
    }

    [Theory]
    [InlineData(false, 2)]
    [InlineData(true, 1)]
    public void SpawnerRaisesArchersAndSpawnsNextAwayFromLastUntilPlayerDies(bool player_dead, int archers)
    {
        var prefab = EngineHost.Prefab(Obj("archer"));
        var detector = Obj("Detector", prefab.transform).AddComponent<E_ArrowDetector>();
        var aiming = prefab.AddComponent<EnemySpearmanAiming>();
        // The prefab's aiming script is disabled, so spawned copies do not aim or throw during the
        // test.
        aiming.enabled = false;
        aiming.anim = prefab.AddComponent<Animator>();
        aiming.head = aiming.body = prefab.transform;
        aiming.arrowDetect = detector;
        detector.ninja = aiming;
        var spawner = Obj("Spawner").AddComponent<EnemySpawner>();
        spawner.archer = prefab;
        spawner.player_hp = player;
        EngineHost.Frame();
        var first = GameObject.Find("archer(Clone)");
        // Renaming the first clone lets the later Find see only a newly spawned archer.
        first.name = "first";
        Assert.True(first.transform.position.y < -12);
        var incoming = Obj("a", null, "Arrow");
        incoming.AddComponent<Rigidbody2D>().velocity = new Vector2(20, 0);
        EngineHost.Run(0.3f);
        // The arrow is placed 2 units left of the spawned archer, flying +20 at it. The archer is
        // expected to jump.
        incoming.transform.position = first.transform.position + new Vector3(-2, 0, 0);
        first.GetComponentInChildren<E_ArrowDetector>().SendMessage("OnTriggerEnter2D", incoming.AddComponent<Collider2D>());
        Assert.Equal("jump", first.GetComponent<Animator>().triggers.Single());
        game.isPlayerDead = player_dead;
        // The fixture's archer is killed here. A new spawn is expected only while the player is
        // alive, at least 3 units in x from the first.
        head.TakeExplosionDamage();
        var next = GameObject.Find("archer(Clone)");
        Assert.Equal(archers, next == null ? 1 : 2);
        if (next) Assert.True(System.Math.Abs(next.transform.position.x - first.transform.position.x) >= 3);
        // The spawner is disabled at the end.
        spawner.enabled = false;
    }

    [Fact]
    public void SwordHurtsThePlayerPartAlongItsBlade()
    {
        player.GetComponent<PlayerCriticalPointD>().sword_damage = 1;
        var sword = Obj("Sword");
        sword.transform.position = new Vector3(-3, 0, 0);
        sword.AddComponent<Collider2D>();
        var blade = sword.AddComponent<SwordController>();
        blade.bulletRigidbody = sword.AddComponent<Rigidbody2D>();
        blade.point = Obj("tip", sword.transform).transform;
        // With the sword at x −3, the tip sits at world x 1. The hit should cost the player 1 hp,
        // show the blood sprite and place the flash at (−0.5, 0, 0).
        blade.point.localPosition = new Vector3(4, 0, 0);
        blade.blood = sword.AddComponent<SpriteRenderer>();
        blade.blood.enabled = false;
        blade.mini_explosion = EngineHost.Prefab(Obj("flash"));
        sword.SendMessage("OnTriggerEnter2D", player.GetComponent<Collider2D>());
        Assert.Equal(2f, player.hp);
        Assert.True(blade.blood.enabled);
        Assert.Equal(new Vector3(-0.5f, 0, 0), GameObject.Find("flash(Clone)").transform.position);
    }
}
