using UnityEngine;

/// <summary>
/// A hittable part of the player: enemy arrows and swords hurt the player's PlayerHPD through it.
/// </summary>
public class PlayerCriticalPointD : MonoBehaviour {
	public PlayerHPD hp;
	/// <summary>
	/// A sword's hit carries no damage of its own, so this part sets it.
	/// </summary>
	public float sword_damage;

	public void TakeHit (Transform blade, float arrow_z, float damage) {
		hp.TakeDamage (damage);
	}

	public void TakeHit (Vector2 point, float rotation) {
		hp.TakeDamage (sword_damage);
	}
}
