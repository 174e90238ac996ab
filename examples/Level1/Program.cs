// The start: one single-player round of Level1. This program only does the engine's part
// (saved game, scene objects wired as the inspector would, frames, touches, the triggers and animation
// event that physics and the animator would deliver) and prints what the game computed; exit 1 if a step fails.
using System;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

AudioClip[] clips = { new AudioClip { name = "blank" } };
// A one-pixel sprite with a centred pivot at 100 pixels per unit, shared by every icon, background
// and sound-toggle sprite field below.
Sprite blank = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f), 100);
// Printed numbers such as Time.time.ToString("F2") and the vectors then use a dot as the decimal
// mark, whatever the machine's culture.
CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
Debug.logToConsole = false;
// Seeding UnityEngine.Random makes drawn values, such as GameInventoryPanel's coin offset from
// Random.Range(11, 101), repeat from run to run.
UnityEngine.Random.InitState(7);

// 1. The saved game; the menu scene wakes and MainMenu runs the start-up load.
PlayerPrefs.SetInt("money_count", 100);
// Slot 1 holds weapon id 2, and weapon_count_2 is that id's arrow count; LoadInventory reads slots
// 1 and 2 and counts 0 to 6, so unset keys read 0.
PlayerPrefs.SetInt("weapon_slots_1", 2);
PlayerPrefs.SetInt("weapon_count_2", 10);
PlayerPrefs.SetInt("tutorial_is_completed", 1);
// MainMenu.Awake reads PlayerPrefs as the component is added, so every key above must be set
// before this line.
Add<MainMenu>("MainMenu");
// weapon_slots[1] is the id 2 set above, so weapon_counts[2] is the count of the arrow in slot 1.
Say("start-up load: coins " + PlayerInventory.money_count + ", slot 1 holds arrow " + PlayerInventory.weapon_slots[1]
    + " x" + PlayerInventory.weapon_counts[2] + ", tutorial done: " + GlobalVariables.tutorial_is_completed);
Check(PlayerInventory.money_count == 100 && GlobalVariables.tutorial_is_completed, "start-up load");
SceneManager.LoadScene("Level1");

// 2. The level scene.
Camera cam = Add<Camera>("Main Camera", null, "MainCamera");
cam.orthographicSize = 10;

PlayerBowShooting_0 bow = Add<PlayerBowShooting_0>("player");
GameObject player = bow.gameObject;
player.transform.position = new Vector3(-12, -6, 0);
PlayerHPD player_hp = player.AddComponent<PlayerHPD>();
player_hp.hp = player_hp.max_hp = 3;
bow.bowstring = player.AddComponent<LineRenderer>();
bow.head = Obj("head", player.transform).transform;
bow.R_arm = Pos(Obj("R_arm", player.transform), 0.3f, 1);
bow.R_arm_part = Body("R_arm_part", bow.R_arm);
bow.R_arm_part.gameObject.AddComponent<HingeJoint2D>().enabled = false;
bow.R_arm_spr_rnd = bow.R_arm_part.gameObject.AddComponent<SpriteRenderer>();
bow.arrow = Body("arrow", bow.R_arm_part).gameObject;
bow.arrow.SetActive(false);
bow.L_arm = Pos(Obj("L_arm", player.transform), -0.3f, 1);
bow.L_arm_part = Body("L_arm_part", bow.L_arm);
bow.bow = Body("bow", bow.L_arm_part);
bow.bow_point = Pos(Obj("bow_point", bow.bow), 1.2f, 0);
bow.bullet = Projectile("arrow", "Arrow", false);
bow.lunching_arrow_sound = clips;
// The Player-tagged body carries the collider that each spear's trigger is later delivered with,
// and its critical point forwards hits to player_hp.
Transform player_body = Body("body", player.transform, "Player");
player_body.gameObject.AddComponent<PolygonCollider2D>();
player_body.gameObject.AddComponent<PlayerCriticalPointD>().hp = player_hp;

GameObject archer = EngineHost.Prefab(Obj("archer"));
Transform body = Body("body", archer.transform);
// E_hp.TakeDamage counts a hit as a headshot only when the hit part is exactly this transform.
Transform head = Pos(Obj("head", body, "Enemy"), 0, 1.5f);
Transform arm = Body("r_arm_part", body);
E_hp e_hp = archer.AddComponent<E_hp>();
// TakeDamage subtracts the damage it is given and kills at hp <= 0, so from 2 hp a single hit of 2
// or more kills.
e_hp.hp = 2; e_hp.enemy_type = E_hp.types_of_enemies.spearman; e_hp.head = head; e_hp.body_trs = body;
EnemySpearmanAiming aiming = archer.AddComponent<EnemySpearmanAiming>();
e_hp.anim = aiming.anim = archer.AddComponent<Animator>();
aiming.r_arm_part = arm; aiming.head = head; aiming.body = body;
aiming.spear = Body("spear", arm).gameObject;
aiming.bullet = Projectile("spear", "e_arrow", true);
aiming.lunching_arrow_sound = clips;
aiming.spear_throw_anim = new AnimationClip { length = 1.2f };
// Throws come 1 to 2 seconds apart; the spear loop below waits up to 10 seconds for each.
aiming.minShotDelay = 1; aiming.maxShotDelay = 2;
aiming.arrowDetect = Add<E_ArrowDetector>("detector", archer.transform);
aiming.arrowDetect.ninja = aiming;
aiming.colliderEnemy = new Collider2D[] { head.gameObject.AddComponent<PolygonCollider2D>() };
E_criticalPoint head_point = head.gameObject.AddComponent<E_criticalPoint>();
head_point.hp = e_hp; head_point.damage_multiplier = 2;
E_dead e_dead = archer.AddComponent<E_dead>();
e_dead.body_rgd = body.GetComponent<Rigidbody2D>();
// The head gets its own Rigidbody2D, while the arm already has the one its Body helper added.
e_dead.rgd_bodies = new[] { head.gameObject.AddComponent<Rigidbody2D>(), arm.GetComponent<Rigidbody2D>() };
e_dead.enemy_platform = Add<EnemyPlatform>("platform", archer.transform);
// These 5 coins are what the kill adds, through GameInventoryPanel, to the coins saved at game
// over.
e_dead.money_reward = 5;

EnemySpawner spawner = Add<EnemySpawner>("EnemySpawner");
spawner.player_hp = player_hp; spawner.archer = archer;

// The name matters: FloatingTextController.GetCanvas finds the canvas with
// GameObject.Find("Canvas").
GameObject canvas = Obj("Canvas");
SingleGameController_1 game = Add<SingleGameController_1>("SingleGameController");
game.Canvas = canvas; game.Skills_Canvas = Obj("Skills_Canvas"); game.camera_trs = cam.transform; game.player = player;
game.PausePanel = Obj("PausePanel", canvas.transform);
game.ScoreText = Obj("ScoreText", canvas.transform);

ScoreController score = Add<ScoreController>("ScoreController");
score.leader_board = score.gameObject.AddComponent<Leaderboard>();
Transform over = (score.GameOverCanvas = Obj("GameOverCanvas")).transform;
// pause.score_text later points at the same ScoreText object, so pausing and scoring share this
// Text.
score.score_text_in_game = game.ScoreText.AddComponent<Text>();
score.score_text_in_game_over_panel = Txt(over); score.best_score_text = Txt(over); score.headshots_count_text = Txt(over);
score.shot_down_apples_count_text = Txt(over); score.released_arrows_count_text = Txt(over);
score.money_count_text = Txt(over); score.accuracy_text = Txt(over);
score.share_button = Obj("share", over);

GameObject inventory = Obj("GameInventoryPanel", canvas.transform);
// While the panel is inactive, its components' Awake does not run, so GameInventoryPanel.Awake can
// rely on money_count_text and PlayerWeapons on its arrays, all set before SetActive(true) below.
inventory.SetActive(false);
GameInventoryPanel panel = inventory.AddComponent<GameInventoryPanel>();
panel.money_count_text = Txt(canvas.transform);
PlayerWeapons weapons = panel.player_weapons = inventory.AddComponent<PlayerWeapons>();
// Seven icons, one per weapon id 0 to 6, matching the seven counts LoadInventory reads.
weapons.icons_of_all_weapons = new[] { blank, blank, blank, blank, blank, blank, blank };
weapons.weapon_slots = new GameObject[3]; weapons.weapons_slot_img = new Image[3]; weapons.arrows_count_text = new Text[3];
for (int i = 0; i < 3; i++)
{
    SwitchWeapon slot = Add<SwitchWeapon>("slot", inventory.transform);
    slot.slot_id = i;
    weapons.weapon_slots[i] = slot.gameObject;
    weapons.weapons_slot_img[i] = slot.gameObject.AddComponent<Image>();
    weapons.arrows_count_text[i] = Txt(slot.transform);
}
// GameInventoryPanel.Awake runs here: it draws the offset, sets money_count to minus it and shows
// 0.
inventory.SetActive(true);
CurrentWeapon current = Add<CurrentWeapon>("CurrentWeapon");
current.player_bow = bow;
// ChangeCurrentWeapon sets player_bow.bullet = arrows_of_all_weapons[weapon_id], so any id from 0
// to 6 gives the same arrow prefab.
current.arrows_of_all_weapons = new[] { bow.bullet, bow.bullet, bow.bullet, bow.bullet, bow.bullet, bow.bullet, bow.bullet };
BowPower power = Add<BowPower>("BowPower", canvas.transform);
power.power = Txt(canvas.transform);

SoundEffects sounds = Add<SoundEffects>("SoundEffects");
sounds.wood_impact_sounds = sounds.ground_impact_sounds = sounds.metal_impact_sounds = sounds.bonus_hp_sounds = clips;
sounds.ice_dead_sounds = sounds.dead_sounds = sounds.poison_sounds = sounds.fireball_sounds = sounds.teleport_sounds = clips;
Effects effects = Add<Effects>("Effects");
effects.plus_one = EngineHost.Prefab(Obj("plus_one"));
// BurnDeadEffect and PoisonDeadEffect both parent this one prefab to the dying body.
effects.burn_dead_effect = effects.poison_dead_effect = EngineHost.Prefab(Obj("dead_effect"));

GameObject heart = Obj("BonusHP");
heart.AddComponent<PolygonCollider2D>().enabled = false;
heart.AddComponent<SpriteRenderer>().enabled = false;
BonusHP bonus = heart.AddComponent<BonusHP>();
bonus.player = player.transform; bonus.bonusHP = 1; bonus.impactSounds = clips;
bonus.bonusHP_Particle = Add<ParticleSystem>("heart_particle", EngineHost.Prefab(Obj("heart_particles")).transform);

BackgroundMusic music = Add<BackgroundMusic>("BackgroundMusic");
music.audio = music.gameObject.AddComponent<AudioSource>();
Background background = Add<Background>("Background");
background.sprite_renderer = background.gameObject.AddComponent<SpriteRenderer>();
background.background_sprites = new[] { blank, blank, blank, blank };
PauseGame pause = Add<PauseGame>("PauseGame", canvas.transform);
pause.pause_panel = game.PausePanel; pause.score_text = game.ScoreText;
pause.Shading = Obj("Shading", canvas.transform);
pause.pause_button = Obj("pause_button", canvas.transform);
pause.sound_img = Add<Image>("sound", canvas.transform);
pause.music_img = Add<Image>("music", canvas.transform);
pause.sound_on = pause.sound_off = pause.music_on = pause.music_off = blank;
pause.background_text = Txt(canvas.transform);

// The scene starts; the first archer rises into place.
EngineHost.Run(0.5f);
E_dead first = E_dead.instance;
Check(first != null, "first archer spawned");
Say("first archer at " + (Vector2)first.transform.position + "; music playing: " + music.audio.isPlaying);

// 3. The player drags back from the bow and lets go.
Input.PressMouse(new Vector2(900, 500)); EngineHost.Frame();
Input.MoveMouse(new Vector2(684, 446)); EngineHost.Frame();
// The power readout is taken while the button is still held, before the release shoots; a disabled
// text reads as "hidden".
string readout = power.power.enabled ? power.power.text : "hidden";
Input.ReleaseMouse(); EngineHost.Frame();
GameObject shot = (GameObject)Get(bow, "bulletInstance");
Check(shot != null, "arrow shot");
Say("power readout while drawing: " + readout + "; arrow shot: force " + (Vector2)Get(bow, "force") + ", velocity " + shot.GetComponent<Rigidbody2D>().velocity);

// It flies into the archer's head: with no physics engine, the trigger is delivered.
EngineHost.Run(0.3f);
E_hp target = first.GetComponent<E_hp>();
// The head collider is the one added for colliderEnemy, beside the head's E_criticalPoint, so the
// check below expects both a kill and a headshot.
shot.SendMessage("OnTriggerEnter2D", target.head.GetComponent<Collider2D>());
// One frame lets the coin, score and statistics texts update before they are printed.
EngineHost.Frame();
Say("hit: archer dead " + target.isDead + ", headshot " + first.is_headshoted + ", headshots " + Player_statistics.headshots_count
    + "; coins " + panel.money_count_text.text + ", score " + score.score_text_in_game.text);
Check(target.isDead && first.is_headshoted, "headshot kill");

// Frames run until the next archer has risen into place.
EngineHost.Run(0.5f);
E_dead next = E_dead.instance;
Check(next != first && next != null, "next archer spawned");
Say("next archer at " + (Vector2)next.transform.position);

// 4. The archer throws (its animation event is delivered); each spear's trigger is delivered on the player.
EnemySpearmanAiming thrower = next.GetComponent<EnemySpearmanAiming>();
// n only numbers the spears; the loop ends when the player's hp reaches 0.
for (int n = 1; player_hp.hp > 0; n++)
{
    // Each throw gets 10 seconds of game time from here, or Check ends the run.
    float give_up = Time.time + 10;
    while (!thrower.anim.triggers.Contains("throw_spear")) { Check(Time.time < give_up, "archer threw"); EngineHost.Frame(); }
    // Clearing the triggers makes the next pass wait for a new throw instead of seeing this one
    // again.
    thrower.anim.triggers.Clear();
    // LaunchSimpleSpear is the method the throw animation's event calls; it leaves the new spear
    // in the private spearInstance field.
    thrower.SendMessage("LaunchSimpleSpear");
    GameObject thrown = (GameObject)Get(thrower, "spearInstance");
    // One frame passes between the launch and the hit.
    EngineHost.Frame();
    thrown.SendMessage("OnTriggerEnter2D", player_body.GetComponent<Collider2D>());
    Say("spear " + n + " at " + Time.time.ToString("F2") + " s hits the player: hp " + player_hp.hp + " of " + player_hp.max_hp);
}
Check(bow.is_Dead, "player died");

// The game-over sequence runs.
EngineHost.Run(3);
// The inventory panel must be hidden and the game-over canvas shown.
Check(game.isGameOver && score.GameOverCanvas.activeSelf && !inventory.activeSelf, "game-over panel shown");
Say("game over: " + string.Join(" | ", score.score_text_in_game_over_panel.text, score.best_score_text.text,
    "headshots " + score.headshots_count_text.text, "apples " + score.shot_down_apples_count_text.text,
    "arrows " + score.released_arrows_count_text.text, "coins " + score.money_count_text.text, "accuracy" + score.accuracy_text.text));
Say("saved: best score " + Player_statistics.best_score + ", coins " + PlayerPrefs.GetInt("money_count")
    + ", kills " + PlayerPrefs.GetInt("total_kills") + ", deaths " + PlayerPrefs.GetInt("total_deaths"));
// SaveInventory adds the round's coins to the 100 loaded at start-up, for example 100 + 5 = 105
// from the one kill's reward, so more than 100 means the round's coins were saved.
Check(Player_statistics.best_score > 0 && PlayerPrefs.GetInt("money_count") > 100, "best score and coins saved");
// The exit code is 0 only when every Check above passed.
return 0;

// A projectile prefab: the arrow or spear that sticks where its trigger is delivered.
GameObject Projectile(string name, string tag, bool is_enemy)
{
    // The player's arrow is tagged "Arrow" and the archer's spear "e_arrow"; both deal 1 damage.
    GameObject go = EngineHost.Prefab(Obj(name, null, tag));
    ArrowControllerD a = go.AddComponent<ArrowControllerD>();
    a.isEnemy = is_enemy; a.damage = 1;
    a.bulletRigidbody = go.AddComponent<Rigidbody2D>();
    a.trail = go.AddComponent<TrailRenderer>();
    go.AddComponent<SpriteRenderer>().sprite = blank;
    // The blade collider sits on a child of the root that holds the Rigidbody2D, the layout
    // E_EnergyShield.CollideWithArrow relies on when it reads other.transform.parent.
    a.blade_spr_rnd = Add<SpriteRenderer>("blade", go.transform);
    a.blade = a.blade_spr_rnd.transform;
    a.blade.gameObject.AddComponent<PolygonCollider2D>();
    return go;
}

GameObject Obj(string name, Transform parent = null, string tag = "Untagged")
{
    var go = new GameObject(name) { tag = tag };
    // With worldPositionStays false, the child keeps its zero local position and so sits at the
    // parent's origin.
    if (parent != null) go.transform.SetParent(parent, false);
    return go;
}

T Add<T>(string name, Transform parent = null, string tag = "Untagged") where T : Component { return Obj(name, parent, tag).AddComponent<T>(); }

// Each body part gets its own Rigidbody2D, which E_dead's rgd_bodies and body_rgd take up.
Transform Body(string name, Transform parent, string tag = "Untagged") { return Add<Rigidbody2D>(name, parent, tag).transform; }

Transform Pos(GameObject go, float x, float y) { go.transform.localPosition = new Vector3(x, y, 0); return go.transform; }

Text Txt(Transform parent) { return Add<Text>("text", parent); }

// Reads what a script computed and keeps private (the shot's force, the thrown spear).
object Get(object target, string field)
{
    // Only instance fields that are not public are found; a wrong name makes GetField return null,
    // and GetValue then throws a NullReferenceException.
    return target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
}

void Say(string line) { Console.WriteLine(line); }

void Check(bool ok, string step)
{
    if (ok) return;
    Console.WriteLine("FAILED: " + step);
    // The process ends at the first failed step, so no later step runs or prints.
    Environment.Exit(1);
}
