using UnityEngine;

public class E_criticalPoint : MonoBehaviour {
	//	أتضرر المنطقة الحيوية
	public E_hp hp;
	public float damage_multiplier;
	public  void TakeHit (Transform blade, float arrow_z, int damage_type, float damage) {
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
