/*
 * Click hook that passes its weapon id and slot to CurrentWeapon.
 */
using UnityEngine;

public class SwitchWeapon : MonoBehaviour
{
    public int weapon_id;
    public int slot_id;    

    public void ChangehWeapon()
    {
        CurrentWeapon.instance.ChangeCurrentWeapon(weapon_id, slot_id);
    }

}
