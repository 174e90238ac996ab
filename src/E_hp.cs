using UnityEngine;

/// <summary>
/// Enemy hit points. Hits come through E_criticalPoint on the body parts; at 0 hp the enemy dies
/// through the E_dead death that matches the damage type, and E_dead.DestroyAfterTime then removes
/// it and announces the death.
/// </summary>
public class E_hp : MonoBehaviour {
	public enum types_of_enemies { archer, swordsman, spearman, mage }
	public enum states { normal, frozen }

	// Arrow damage types with their own death. ArrowControllerD and E_criticalPoint handle 4
	// (explodes) and 6 (kills outright).
	const int fire_damage_type = 1;
	const int ice_damage_type = 2;

	public float hp;
	public bool isDead;
	public Animator anim;
	public Transform body_trs;
	public types_of_enemies enemy_type;
	public states current_state;

	[Header ("Head part")]
	public Transform head;

	[Header ("Poison")]
	public float poison_damage = 1;
	public float poison_tick_time = 0.5f;

	private E_dead e_dead;

	void Awake () {
		e_dead = GetComponent<E_dead> ();
	}

	/// <summary>
	/// part is the hit body part; a hit on the head part is a headshot.
	/// </summary>
	public void TakeDamage (Transform part, Transform blade, float arrow_z, float damage, int damage_type) {
		if (isDead) {
			return;
		}
		bool is_headshot = part == head;
		if (is_headshot) {
			e_dead.SetHeadshoted ();
			if (damage_type == ice_damage_type) {
				e_dead.is_headshoted_by_ice_arrow = true;
			}
		}
		hp -= damage;
		if (hp <= 0) {
			isDead = true;
			if (damage_type == fire_damage_type) {
				e_dead.FireDead ();
			}
			else if (damage_type == ice_damage_type) {
				current_state = states.frozen;
				e_dead.FrozenDead ();
			}
			else {
				e_dead.Dead ();
			}
			e_dead.DestroyAfterTime ();
		}
		// Recorded after the death, so the kill's coins count the headshots in a row before this one.
		Player_statistics.ArrowHit (true, is_headshot, true);
	}

	public void TakeExplosionDamage () {
		hp = 0;
		isDead = true;
		e_dead.DeadFromExplosion ();
		e_dead.DestroyAfterTime ();
	}

	/// <summary>
	/// Takes poison_damage every poison_tick_time seconds until the enemy dies; each poisoning
	/// runs its own chain.
	/// </summary>
	public void PoisonEnemy () {
		Invoke ("PoisonTick", poison_tick_time);
	}

	void PoisonTick () {
		if (isDead) {
			return;
		}
		hp -= poison_damage;
		if (hp <= 0) {
			isDead = true;
			e_dead.PoisonDead ();
			e_dead.DestroyAfterTime ();
			return;
		}
		Invoke ("PoisonTick", poison_tick_time);
	}
}
