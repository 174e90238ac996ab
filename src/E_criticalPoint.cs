using UnityEngine;

public class E_criticalPoint : MonoBehaviour {
	//	أتضرر المنطقة الحيوية
	public E_hp hp;
	// A part of the opponent's archer in the online duel has this instead of hp.
	public EnemyHP enemy_hp;
	public float damage_multiplier;
	public  void TakeHit (Transform blade, float arrow_z, int damage_type, float damage) {
		// There a part that multiplies the damage is the head (impact sound 1), any other the body (2).
		if (enemy_hp != null) {
			enemy_hp.PlayImpactSound (damage_multiplier > 1 ? 1 : 2);
			enemy_hp.TakeDamage (damage * damage_multiplier);
			return;
		}
		// Damage type 6 deals the enemy's full current hp, killing it outright.
		if (damage_type == 6) {
			damage = hp.hp;
		}
		else {
			damage *= damage_multiplier;
		}
		hp.TakeDamage (transform, blade, arrow_z, damage, damage_type);
	}
	public void TakeExplosionDamage () {
		// The tear happens after a short delay, and it runs even if the enemy is already dead.
		Invoke ("TearBodyPart", Random.Range (0.05f, 0.1f));
		if (!hp.isDead) {
			hp.TakeExplosionDamage ();
		}
	}
	// أربطة العظام
	void TearBodyPart () {
		// Each part has a 50% chance to detach.
		if (Random.value > 0.5f) {
			if (GetComponent<HingeJoint2D> () != null) {
				GetComponent<HingeJoint2D> ().enabled = false;
				transform.parent = null;
			}
		}
	}
	// أربطة الذراعين
	public void TakeExplosionDamageToArms () {
		Invoke ("TearBodyPart", Random.Range (0.05f, 0.1f));
	}
	public void PoisonEnemy () {
		hp.PoisonEnemy ();
	}
}
