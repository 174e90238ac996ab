using UnityEngine;

/// <summary>
/// The slot of the weapon bar that the player shoots from; slot 0 is the default weapon.
/// </summary>
public class CurrentWeapon : MonoBehaviour
{
    public static CurrentWeapon instance { get; private set; }

    public int current_weapon_slot;
    public int current_weapon_id;

    public PlayerBowShooting_0 player_bow;
    /// <summary>
    /// One arrow prefab per weapon id, as PlayerWeapons.icons_of_all_weapons holds one icon per id.
    /// </summary>
    public GameObject[] arrows_of_all_weapons;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Makes the slot current and puts the arrow of weapon_id on the player's bow; (0, 0) brings
    /// back the default arrow.
    /// </summary>
    public void ChangeCurrentWeapon(int weapon_id, int slot_id)
    {
        current_weapon_slot = slot_id;
        current_weapon_id = weapon_id;
        player_bow.bullet = arrows_of_all_weapons[weapon_id];
    }
}
