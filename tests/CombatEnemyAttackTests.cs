/*
 * Tests the enemy attack scripts: the spear thrower, the mage with shield and teleport, the flying
 * shooter and the fireball. Each test switches on only the enemy it needs and advances time with
 * EngineHost.Run or Frame. It then reads animator triggers, recorded clip names, positions and
 * rigidbody velocities. Animation events are not fired by timers: a test first checks the trigger
 * that starts the animation, then sends the event method by SendMessage. Launched projectiles are
 * checked against a ballistic solve that lands them on the player.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// A level with the player at (-12, -5) and, built inactive, a spearman at (10, 0), a mage at
/// (12, 0) and a flying enemy; thrown spears and fireballs get a mass that makes their launch
/// velocity equal the solved power.
/// </summary>
public class CombatEnemyAttackTests : GameTest
{
    /// <summary>
    /// Handles the tests use to switch on one enemy and inspect it. fireball is the prefab that
    /// both the mage and the flyer launch.
    /// </summary>
    GameObject player, fireball;
    EnemySpearmanAiming spearman;
    E_mageAttack mage;
    E_EnergyShield shield;
    FlyingEnemy_1 flyer;

    /// <summary>
    /// xUnit builds a new instance for each test, so every test gets this scene fresh. The order
    /// is: level components, the player, the shared fireball prefab, then the three enemies.
    /// </summary>
    public CombatEnemyAttackTests()
    {
        // Sound is on because several tests assert on the last entry of
        // EngineHost.clipsPlayedAtPoint.
        GlobalVariables.sound = true;
        AudioClip[] clips = { new AudioClip() };
        // Tests find instantiated copies of these prefabs by name plus "(Clone)", as in
        // "thrown(Clone)".
        GameObject P(string n) => EngineHost.Prefab(Obj(n));
        var level = Obj("Level");
        var sounds = level.AddComponent<SoundEffects>();
        // The clip names "fireball" and "teleport" are what the mage tests expect to see recorded.
        sounds.fireball_sounds = new[] { new AudioClip { name = "fireball" } };
        sounds.teleport_sounds = new[] { new AudioClip { name = "teleport" } };
        var bonus = level.AddComponent<BonusHP>();
        // The player keeps its hp of 3 until the fireball test expects it to drop to 2. Its
        // position is the target for every aim check.
        player = Obj("Player", null, "Player");
        player.transform.position = new Vector3(-12, -5, 0);
        var php = player.AddComponent<PlayerHPD>();
        php.hp = php.max_hp = 3;
        level.AddComponent<SingleGameController_1>().player = player;

        fireball = P("fireball");
        fireball.AddComponent<Rigidbody2D>().mass = 1.8f;
        var fc = fireball.AddComponent<FireballController>();
        // A damage of 1 takes the player from 3 to 2 hp in the last test.
        fc.damage = 1;
        fc.explosion = P("boom");
        // The collider child is index 0, which the fireball test reaches through GetChild(0).
        // Fireball_child points back to the parent controller.
        var child = Obj("fireball_child", fireball.transform);
        child.AddComponent<Collider2D>();
        child.AddComponent<Fireball_child>().fireball_controller = fc;

        var sp = Obj("Spearman");
        // Each enemy is deactivated before its components are added and wired. It does not act
        // until a test activates it with every field set.
        sp.SetActive(false);
        sp.transform.position = new Vector3(10, 0, 0);
        spearman = sp.AddComponent<EnemySpearmanAiming>();
        spearman.anim = sp.AddComponent<Animator>();
        // Head and body share one transform.
        spearman.head = spearman.body = Obj("body", sp.transform).transform;
        spearman.spear = Obj("spear", sp.transform);
        spearman.bullet = P("thrown");
        spearman.bullet.AddComponent<Rigidbody2D>().mass = 3.9f;
        spearman.spear_throw_anim = new AnimationClip { length = 1 };
        spearman.lunching_arrow_sound = clips;
        // Equal minimum and maximum fix the delay at 2.5 s. The throw test therefore runs 2.7 s
        // and expects exactly one throw trigger.
        spearman.minShotDelay = spearman.maxShotDelay = 2.5f;
        spearman.arrowDetect = Obj("detector", sp.transform).AddComponent<E_ArrowDetector>();
        // The detector's back-reference is what lets a trigger entry on it reach this spearman.
        spearman.arrowDetect.ninja = spearman;

        var m = Obj("Mage");
        m.SetActive(false);
        m.transform.position = new Vector3(12, 0, 0);
        // The mage's only Animator is the one its tests read through GetComponent<Animator>().
        m.AddComponent<E_hp>().anim = m.AddComponent<Animator>();
        mage = m.AddComponent<E_mageAttack>();
        mage.fireball = fireball;
        mage.fireball_spawn_point = m.transform;
        // A 50 s delay keeps the mage from attacking in the shield and teleport tests. The attack
        // tests lower it.
        mage.minShotDelay = mage.maxShotDelay = 50;
        mage.teleport_start_particles = P("sparkles");
        mage.use_shield = true;
        // With a life of 1 and a reload of 2, the shield test sees the shield down at 1.4 s. It
        // expects a second raise to be refused then and accepted at 3.1 s.
        mage.shield_life_time = 1;
        mage.shield_reload_time = mage.teleport_reload_time = 2;
        mage.arrow_detector = Obj("detector", m.transform).AddComponent<E_ArrowDetector>();
        mage.arrow_detector.mage = mage;
        var s = Obj("shield", m.transform);
        s.AddComponent<SpriteRenderer>();
        shield = mage.e_energy_shield = s.AddComponent<E_EnergyShield>();
        shield.shield_coll = s.AddComponent<Collider2D>();
        // The shield collider starts disabled. The shield test expects it enabled only while the
        // shield is active.
        shield.shield_coll.enabled = false;
        shield.impact_sounds = clips;
        shield.collition_effect = shield.collition_effect_2 = P("flash").AddComponent<ParticleSystem>();

        var f = Obj("Flyer");
        f.SetActive(false);
        // The flyer starts high at y 30. The flyer test expects it at y 11 after 0.5 s.
        f.transform.position = new Vector3(5, 30, 0);
        flyer = f.AddComponent<FlyingEnemy_1>();
        flyer.fireball = fireball;
        flyer.fireball_spawn_point = f.transform;
        flyer.lunching_fireball_sound = clips;
    }

    /// <summary>The launch speed is the one that, along the launch direction, lands on the player, give or take the aim error.</summary>
    void AssertAimedAtPlayer(Vector2 from, Vector2 velocity, float error)
    {
        Vector2 to = player.transform.position;
        // a is the angle of the reversed velocity, so tan(a) is the launch slope and cos(a) has
        // the opposite sign of the launch cosine. The square root is the flight time t from y(t) =
        // from.y + dx·tan − 9.81·t²/2 = to.y. Speed along the launch direction is then dx/(t·cos
        // θ), written here as −dx/(t·cos a).
        float a = Mathf.Atan2(-velocity.y, -velocity.x), dx = to.x - from.x;
        // Example: from (16, 4) to the player at (−12, −5) at 45° up-left gives dx = −28, a = −45°
        // and a bracket of 4 + 28 + 5 = 37. That gives t = √(74/9.81) ≈ 2.75 and a speed of 28 /
        // 2.75 / 0.707 ≈ 14.4.
        float speed = -dx / Mathf.Sqrt(2 * (from.y + dx * Mathf.Tan(a) - to.y) / 9.81f) / Mathf.Cos(a);
        Assert.InRange(velocity.magnitude, speed - error, speed + error);
    }

    [Fact]
    public void SpearmanThrowsAtPlayerOnTheThrowEvent()
    {
        // Moved before activation, so the throw is aimed from (16, 4). The 2.7 s run passes the
        // fixed 2.5 s delay once.
        spearman.transform.position = new Vector3(16, 4, 0);
        spearman.gameObject.SetActive(true);
        EngineHost.Run(2.7f);
        Assert.Equal("throw_spear", spearman.anim.triggers.Single());
        // This is the animation event that releases the spear. The assertions expect the held
        // spear hidden and a "thrown" clone in flight.
        spearman.SendMessage("LaunchSimpleSpear");
        Assert.False(spearman.spear.activeSelf);
        AssertAimedAtPlayer(spearman.transform.position, GameObject.Find("thrown(Clone)").GetComponent<Rigidbody2D>().velocity, 2.5f);
    }

    [Theory]
    [InlineData(0f, "jump")]   // the arrow falls 9.81 * 2.3 / 2 * t², 1.69 by the guard line
    [InlineData(2f, "crouch")]
    [InlineData(-2f, null)]
    public void SpearmanDodgesArrowCrossingItsGuardLine(float y, string dodge)
    {
        // The detector's start and end positions are set by hand before the arrow is reported. The
        // arrow starts at x 8, 2 units short of the spearman, flying +20 toward it.
        spearman.gameObject.SetActive(true);
        spearman.arrowDetect.SetStartAndEndPos();
        var arrow = Obj("arrow", null, "Arrow");
        arrow.transform.position = new Vector3(8, y, 0);
        arrow.AddComponent<Rigidbody2D>().velocity = new Vector2(20, 0);
        spearman.arrowDetect.SendMessage("OnTriggerEnter2D", arrow.AddComponent<Collider2D>());
        // SingleOrDefault gives null when no trigger was set, which is what the y −2 case expects.
        Assert.Equal(dodge, spearman.anim.triggers.SingleOrDefault());
    }

    [Fact]
    public void ADodgeBetweenTheAimAndTheThrowDropsThatThrowAndAimsAgain()
    {
        spearman.gameObject.SetActive(true);
        // One frame runs first; then the aim is called directly instead of waiting out the 2.5 s
        // delay.
        EngineHost.Frame();
        spearman.SendMessage("FindAngleAndPower");
        EngineHost.Run(0.45f); // turned; the throw would come 0.3 s after the turn
        spearman.Dodge("jump");
        // The jump is ended at once. The following 0.4 s must show no throw, so the pending throw
        // was dropped. A further 0.8 s expects a fresh throw trigger.
        spearman.EndAnimationJump();
        EngineHost.Run(0.4f);
        Assert.Equal(new[] { "jump" }, spearman.anim.triggers);
        EngineHost.Run(0.8f);
        Assert.Equal(new[] { "jump", "throw_spear" }, spearman.anim.triggers);
    }

    [Fact]
    public void MageAttacksWithFireballOnItsAnimationEvent()
    {
        // A 3 s delay means the 3.1 s run sees one attack trigger and the fireball clip. The
        // Attack event is sent by hand to launch the fireball.
        mage.minShotDelay = mage.maxShotDelay = 3;
        mage.gameObject.SetActive(true);
        EngineHost.Run(3.1f);
        Assert.Equal("attack", mage.GetComponent<Animator>().triggers.Single());
        Assert.Equal("fireball", EngineHost.clipsPlayedAtPoint.Last().name);
        mage.SendMessage("Attack");
        AssertAimedAtPlayer(mage.transform.position, GameObject.Find("fireball(Clone)").GetComponent<Rigidbody2D>().velocity, 1);
    }

    [Fact]
    public void MageRaisesShieldOnArrowForItsLifeTimeAndAfterItsReload()
    {
        mage.gameObject.SetActive(true);
        EngineHost.Frame();
        var arrow = Obj("arrow", null, "Arrow").AddComponent<Collider2D>();
        // The first arrow raises the shield and enables its collider.
        mage.arrow_detector.SendMessage("OnTriggerEnter2D", arrow);
        Assert.True(shield.is_active && shield.shield_coll.enabled);
        EngineHost.Run(1.4f);
        Assert.False(shield.is_active || shield.shield_coll.enabled);
        // At 1.4 s the shield has expired but a new raise is still refused. At 3.1 s it is
        // accepted, so the count of activate_shield triggers is 2, not 3.
        mage.arrow_detector.SendMessage("OnTriggerEnter2D", arrow);
        Assert.False(shield.is_active);
        EngineHost.Run(1.7f);
        mage.arrow_detector.SendMessage("OnTriggerEnter2D", arrow);
        Assert.True(shield.is_active);
        Assert.Equal(2, mage.GetComponent<Animator>().triggers.Count(t => t == "activate_shield"));
    }

    [Fact]
    public void MageWithoutShieldTeleportsThroughItsDetectorAfterItsReload()
    {
        mage.use_shield = false;
        mage.use_teleport = true;
        SpawnPosition.Init();
        mage.gameObject.SetActive(true);
        EngineHost.Frame();
        var arrow = Obj("arrow", null, "Arrow").AddComponent<Collider2D>();
        // The teleport does not move the mage at once: y is still 0 until 0.14 s have passed.
        mage.arrow_detector.SendMessage("OnTriggerEnter2D", arrow);
        Assert.Equal(0f, mage.transform.position.y);
        EngineHost.Run(0.14f);
        Assert.True(mage.transform.position.y < -6); // anywhere in [-12, -6]
        Assert.Equal("teleport", EngineHost.clipsPlayedAtPoint.Last().name);
        // This second arrow comes within the 2 s reload and must leave the mage low. The third
        // arrow, 2.24 s after the first, moves it back up to y 0 or above. That makes two animator
        // triggers in all.
        mage.arrow_detector.SendMessage("OnTriggerEnter2D", arrow);
        EngineHost.Run(2.1f);
        Assert.True(mage.transform.position.y <= -6);
        mage.arrow_detector.SendMessage("OnTriggerEnter2D", arrow);
        EngineHost.Run(0.14f);
        Assert.True(mage.transform.position.y >= 0);
        Assert.Equal(2, mage.GetComponent<Animator>().triggers.Count);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void ASecondTeleportOrAShieldBeforeTheTeleportKeepsOneMoveAndOneAttackChain(bool shield)
    {
        mage.use_teleport = true;
        mage.minShotDelay = mage.maxShotDelay = 1;
        SpawnPosition.Init();
        mage.gameObject.SetActive(true);
        EngineHost.Frame();
        // The second call comes in the same instant, before the first teleport finishes. With a 1
        // s shot delay, 3.5 s allows three attacks from a single chain; exactly 3 attack triggers
        // means no second chain started.
        mage.UseTeleport();
        if (shield) mage.UseShield(); else mage.UseTeleport();
        EngineHost.Run(3.5f);
        Assert.True(mage.transform.position.y <= -6);
        Assert.Equal(3, mage.GetComponent<Animator>().triggers.Count(t => t == "attack"));
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void MageShieldStopsOrReflectsPlayerArrows(bool reflects)
    {
        mage.shield_is_reflects_arrows = reflects;
        mage.gameObject.SetActive(true);
        EngineHost.Frame();
        mage.UseShield();
        var arrow = Obj("arrow", null, "Arrow");
        arrow.AddComponent<Rigidbody2D>().velocity = new Vector2(20, 0);
        // The collider reported to the shield is the arrow's "blade" child. The shield must act on
        // the parent arrow that carries the rigidbody.
        shield.SendMessage("OnTriggerEnter2D", Obj("blade", arrow.transform, "Arrow").AddComponent<Collider2D>());
        EngineHost.Frame();
        // A destroyed object converts to false. A stopped arrow is gone after the frame, and a
        // reflected one survives with its x velocity turned from +20 to below −17.
        Assert.Equal(reflects, (bool)arrow);
        if (reflects) Assert.True(arrow.GetComponent<Rigidbody2D>().velocity.x < -17);
    }

    [Fact]
    public void FlyingEnemyFliesInMovesAndShootsAtPlayer()
    {
        flyer.gameObject.SetActive(true);
        EngineHost.Run(0.5f);
        // After 0.5 s the flyer should have descended from y 30 to 11. It then has 6 s to fire,
        // and the shot is checked from its own spawn position.
        Assert.Equal(11f, flyer.transform.position.y);
        EngineHost.Run(6f);
        Assert.NotEmpty(EngineHost.clipsPlayedAtPoint);
        var shot = GameObject.Find("fireball(Clone)");
        AssertAimedAtPlayer(shot.transform.position, shot.GetComponent<Rigidbody2D>().velocity, 1);
    }

    [Theory]
    [InlineData("Player")]
    [InlineData("Arrow")]
    public void FireballExplodesOnPlayerAndHurtsItOrArrowDestroysIt(string tag)
    {
        var shot = Object.Instantiate(fireball);
        // The hit object is a child of a bare "arrow" object and carries the theory's tag.
        var hit = Obj("hit", Obj("arrow").transform, tag);
        // php is the player's PlayerHPD, assigned through the critical point so that damage
        // reaches it.
        var php = hit.AddComponent<PlayerCriticalPointD>().hp = player.GetComponent<PlayerHPD>();
        shot.SendMessage("OnTriggerEnter2D", hit.AddComponent<Collider2D>());
        // The trigger goes to both the fireball and its collider child.
        shot.transform.GetChild(0).SendMessage("OnTriggerEnter2D", hit.GetComponent<Collider2D>());
        EngineHost.Frame();
        Assert.False(shot);
        Assert.NotNull(GameObject.Find("boom(Clone)"));
        // Only the Player case expects the hit object to survive and hp to fall from 3 to 2. An
        // Arrow hit destroys the hit object and leaves hp at 3.
        Assert.Equal(tag == "Player", (bool)hit);
        Assert.Equal(tag == "Player" ? 2f : 3f, php.hp);
    }
}
