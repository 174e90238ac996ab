/*
 * Turns a living enemy into a ragdoll and settles the results of its death. Awake makes every
 * listed body part kinematic so the parts follow the rig. Dead flags the enemy dead in E_hp and
 * hands the parts to physics. It then plays a plus-one effect and a sound, stops the attack script
 * for this enemy's type, and pays coins and score or informs the tutorial. Last, it drops the
 * helmet and schedules the platform's removal. The fire, frozen and poison variants call Dead
 * first and then add their own effects, and the static OnEnemyDead event is raised on removal for
 * every enemy type except the swordsman.
 */
using UnityEngine;

public class E_dead : MonoBehaviour {
	/// <summary>
	/// Holds whichever enemy ran Awake last.
	/// </summary>
	public static E_dead instance;
	public delegate void EnemyDeadAction ();
	public static event EnemyDeadAction OnEnemyDead;
	public Rigidbody2D[] rgd_bodies;
	public Rigidbody2D body_rgd;
	[Header ("Platform under enemy")]
	public EnemyPlatform enemy_platform;

	private EnemyAimingD enemy_aiming;
	private SwordsmanMove swordsman_move;
	private EnemySpearmanAiming enemy_spearman_aiming;
	private E_mageAttack mage_attack;
	public Transform apple;
	public HelmetController helmet;

	private E_hp hp;

	public bool is_headshoted;
	public bool is_headshoted_by_ice_arrow;

	public int money_reward;

	void Awake () {
		instance = this;
		hp = transform.GetComponent<E_hp> ();
		// Only the attack component for this enemy's type is looked up and the rest stay null, so
		// Dead calls KillEnemy only on the one that matches the same type.
		if (hp.enemy_type == E_hp.types_of_enemies.archer) {
			enemy_aiming = transform.GetComponent<EnemyAimingD> ();
		}
		if (hp.enemy_type == E_hp.types_of_enemies.swordsman) {
			swordsman_move  = transform.GetComponent<SwordsmanMove> ();
		}
		if (hp.enemy_type == E_hp.types_of_enemies.spearman) {
			enemy_spearman_aiming = transform.GetComponent<EnemySpearmanAiming> ();
		}
		if (hp.enemy_type == E_hp.types_of_enemies.mage) {
			mage_attack = transform.GetComponent<E_mageAttack> ();
		}
		for (int i = 0; i < rgd_bodies.Length; i++) {
			rgd_bodies [i].isKinematic = true;
		}
	}
	public void Dead () {
		hp.isDead = true;
		body_rgd.isKinematic = false;
		for (int i = 0; i < rgd_bodies.Length; i++) {
			rgd_bodies [i].isKinematic = false;
		}
		Vector2 pos = new Vector2 (transform.position.x + 1, transform.position.y + 5);
		Effects.instance.SpawnPlusOne(pos);
		if (hp.current_state == E_hp.states.frozen) {
			SoundEffects.instance.PlayIceDeadSounds ();
		}
		else {
			SoundEffects.instance.PlayDeadSounds ();
		}
		if (hp.enemy_type == E_hp.types_of_enemies.archer) {
			enemy_aiming.KillEnemy ();
			if (enemy_aiming.with_apple && apple != null) {
				apple.SetParent (null);
			}
		}
		else {
			if (hp.enemy_type == E_hp.types_of_enemies.swordsman) {
				hp.anim.enabled = false;
				swordsman_move.KillEnemy ();
			}
			else {
				if (hp.enemy_type == E_hp.types_of_enemies.mage) {
					hp.anim.enabled = false;
					mage_attack.KillEnemy ();
				}
				else {
					if (hp.enemy_type == E_hp.types_of_enemies.spearman) {
						hp.anim.enabled = false;
						enemy_spearman_aiming.KillEnemy ();
					}
				}
			}
		}
		// Coins and points are given only after the tutorial is completed; before that the
		// tutorial is told of the death instead.
		if (GlobalVariables.tutorial_is_completed) {
			AddMoney ();
			ScoreController.instance.AddPoint ();
		}
		else {
			Tutorial.instance.EnemyDead ();
		}
		KillHelmet ();
		enemy_platform.DestroyAfterTime ();
	}
	public void DeadFromExplosion () {
		Dead ();
	}
	public void FireDead () {
		Dead ();
		Effects.instance.BurnDeadEffect (hp.body_trs);
	}
	public void FrozenDead () {
		Dead ();
		// Every hinge joint under the body is disabled so the frozen body falls apart into loose
		// pieces, which are then reparented under this object so destroying it also removes them.
		HingeJoint2D[] hing_jounts = body_rgd.GetComponentsInChildren<HingeJoint2D> ();
		for (int i = 0; i < hing_jounts.Length; i++) {
			hing_jounts[i].enabled = false;
			hing_jounts [i].gameObject.layer = 4;
		}
		for (int i = 0; i < rgd_bodies.Length; i++) {
			rgd_bodies [i].transform.SetParent (transform);
		}
	}
	public void PoisonDead () {
		Dead ();
		Effects.instance.PoisonDeadEffect (hp.body_trs);
		SoundEffects.instance.PlayPoisonSound ();
	}
	public void DestroyEnemy () {
		if (hp.enemy_type != E_hp.types_of_enemies.swordsman) {
			if (OnEnemyDead != null) {
				OnEnemyDead.Invoke ();
			}
		}
		Destroy (gameObject);
	}
	/// <summary>
	/// Removes the object without raising OnEnemyDead.
	/// </summary>
	public void DestroyContinue () {
		Destroy (gameObject);
	}
	/// <summary>
	/// The event is raised at once although the object lives four more seconds, so listeners such
	/// as the spawner react immediately.
	/// </summary>
	public void DestroyAfterTime () {
		if (hp.enemy_type != E_hp.types_of_enemies.swordsman) {
			if (OnEnemyDead != null) {
				OnEnemyDead.Invoke ();
			}
		}
		Destroy (gameObject, 4);
	}
	void KillHelmet () {
		if (helmet != null) {
			helmet.ReleseHelmet ();
			Destroy (helmet.gameObject, 6);
		}
	}
	public void SetHeadshoted () {
		is_headshoted = true;
	}
	/// <summary>
	/// An ice-arrow headshot always pays the streak formula, even with no streak, while a plain
	/// headshot pays it only when headshots_in_row is above zero. With money_reward 10, a streak of
	/// 2 and a gold bonus of 5, that is (2 + 1) * 20 + 5 = 65 coins, against 10 + 5 = 15 for an
	/// ordinary kill.
	/// </summary>
	void AddMoney () {
		Player_statistics.kills_count++;
		if (is_headshoted_by_ice_arrow) {
			GameInventoryPanel.instance.AddCoins ((Player_statistics.headshots_in_row + 1) * (money_reward + money_reward) + SingleGameController_1.instance.gold_bonus_count);
		}
		else {
			if (is_headshoted && Player_statistics.headshots_in_row > 0) {
				GameInventoryPanel.instance.AddCoins ((Player_statistics.headshots_in_row + 1) * (money_reward + money_reward) + SingleGameController_1.instance.gold_bonus_count);
			}
			else {
				GameInventoryPanel.instance.AddCoins (money_reward + SingleGameController_1.instance.gold_bonus_count);
			}
		}
	}
}
