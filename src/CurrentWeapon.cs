using UnityEngine;

/// <summary>
/// The slot of the weapon bar that the player shoots from; slot 0 is the default weapon.
/// </summary>
public class CurrentWeapon : MonoBehaviour
{
    public static CurrentWeapon instance { get; private set; }

    public int current_weapon_slot;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Only the slot is kept; weapon_id is the id that slot shows.
    /// </summary>
    public void ChangeCurrentWeapon(int weapon_id, int slot_id)
    {
        current_weapon_slot = slot_id;
    }
}
