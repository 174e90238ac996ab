using UnityEngine;

/// <summary>
/// The player's hit points, on the player object next to its aiming script. Hits come through
/// PlayerCriticalPointD; a bonus heart or a type-1 helmet's hit heals it up to max_hp.
/// </summary>
public class PlayerHPD : MonoBehaviour {
	public float hp;
	public float max_hp;
	private bool isDead;

	void OnEnable () {
		BonusHP.OnHit += Heal;
		HelmetController.OnHit += Heal;
	}

	void OnDisable () {
		BonusHP.OnHit -= Heal;
		HelmetController.OnHit -= Heal;
	}

	/// <summary>
	/// The player dies once, at the first hit that takes hp to 0 or below.
	/// </summary>
	public void TakeDamage (float damage) {
		if (isDead) {
			return;
		}
		hp -= damage;
		if (hp <= 0) {
			isDead = true;
			Dead ();
		}
	}

	void Dead () {
		PlayerBowShooting_0 bow_shooting = GetComponent<PlayerBowShooting_0> ();
		SpearAiming_0 spear_aiming_0 = GetComponent<SpearAiming_0> ();
		if (bow_shooting != null) {
			bow_shooting.KillPlayer ();
		}
		else if (spear_aiming_0 != null) {
			spear_aiming_0.KillPlayer ();
		}
		else {
			GetComponent<SpearAiming> ().KillPlayer ();
		}
		SingleGameController_1.instance.PlayerDead ();
	}

	void Heal () {
		hp += BonusHP.Instance.bonusHP;
		if (hp > max_hp) {
			hp = max_hp;
		}
	}
}
