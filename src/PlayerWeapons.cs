/*
 * In-game weapon bar built from PlayerInventory: slot 0 holds the default weapon, and slots 1 and
 * 2 hold arrow types with their counts. Start may mirror the bar, hides all three slots, then
 * loads the stored loadout and adds bonus arrows when helmet 17 is worn. SpendArrow lowers counts
 * as arrows are fired and switches to slot 0 when a type runs out. bonus_arrow_count tracks the
 * unspent helmet bonus so SaveWeapons can subtract it before writing counts to PlayerPrefs. Each
 * shown slot's SwitchWeapon gets its weapon id, so clicks reach CurrentWeapon.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerWeapons : MonoBehaviour
{
    public Sprite[] icons_of_all_weapons;

    [Header("Weapon slots")]
    public GameObject[] weapon_slots;
    public Image[] weapons_slot_img;
    public Text[] arrows_count_text;
    int weapon_id;

    public RectTransform  WeaponsPanel, Weapons_slots_canvas;

    void Start()
    {
        // When player_potision is false, a negative x scale flips both panels horizontally.
        if (GlobalVariables.player_potision == false)
        {
            WeaponsPanel.localScale = new Vector2(-1,1);
            Weapons_slots_canvas.localScale = new Vector2(-1, 1);
        }

        // All three slots start hidden; only slots with usable arrows, plus slot 0 next to them,
        // are shown again.
        for (int i = 0; i < 3; i++)
        {
            weapon_slots[i].SetActive(false);
        }

        LoadWeaponsFromPlayerInventory();
    }

    void LoadWeaponsFromPlayerInventory()
    {
        bool weapons =false;

        for (int i = 1; i < 3; i++)
        {
            if (PlayerInventory.weapon_slots[i] != 0 && PlayerInventory.weapon_counts[PlayerInventory.weapon_slots[i]] > 0)
            {
                weapons=true;
                break;
            }

        }


        // The helmet bonus runs before the early return, so it can add and show a slot even when
        // no slot had arrows.
        if (PlayerInventory.current_helmet_id == 17)
        {
            AddBonusArrowsFromHelmet();
        }
        // If no weapons found, do not show the default weapon slot
        if (!weapons)
        {
            return;
        }

        //Show the default weapon in slot 0.
        weapon_slots[0].SetActive(true);
        weapons_slot_img[0].sprite = icons_of_all_weapons[0];
        weapon_slots[0].GetComponent<SwitchWeapon>().weapon_id = PlayerInventory.weapon_slots[0];

        
        
        //Get weapon icon and weapon count from PlayerInventory weapon_slots and weapon_counts
        for (int i = 1; i < 3; i++)
        {
            // A slot is usable only with a nonzero id and a positive count, the same test as the
            // scan above.
            if (PlayerInventory.weapon_slots[i] != 0 && PlayerInventory.weapon_counts[PlayerInventory.weapon_slots[i]] > 0)
            {
                weapon_slots[i].SetActive(true);
                weapons_slot_img[i].sprite = icons_of_all_weapons[PlayerInventory.weapon_slots[i]];
                weapon_slots[i].GetComponent<SwitchWeapon>().weapon_id = PlayerInventory.weapon_slots[i];
                arrows_count_text[i].text = string.Empty + PlayerInventory.weapon_counts[PlayerInventory.weapon_slots[i]];
            }

        }
    }
    /// <summary>
    /// Holds the helmet-17 bonus arrows not yet fired. SpendArrow lowers it, and SaveWeapons
    /// subtracts it from the saved count, so unspent bonus arrows are not stored.
    /// </summary>
    int bonus_arrow_count = 0;
    public void AddBonusArrowsFromHelmet() // add 20 arrows to the equipped weapon of the needed type or create 20 of the needed type
    {
        Debug.Log("AddBonusArrows");

        //first try to add 20 bonus weapon to the already equiped needed weapon
        for (int i = 1; i < 3; i++)
        {
            // First pass: a slot that already holds type 4 with arrows left just gets 20 more.
            if (PlayerInventory.weapon_slots[i] != 0 && PlayerInventory.weapon_counts[PlayerInventory.weapon_slots[i]] > 0 && PlayerInventory.weapon_slots[i] == 4) // check only for primarr bow
            {
                PlayerInventory.weapon_counts[(PlayerInventory.weapon_slots[i])] += 20;
                arrows_count_text[i].text = string.Empty + PlayerInventory.weapon_counts[PlayerInventory.weapon_slots[i]];
                bonus_arrow_count = 20;
                return;
            }
        }
        
        Debug.Log("PlayerInventory.weapon_slots[" + 1 + "]= " + PlayerInventory.weapon_slots[1]);
        Debug.Log("PlayerInventory.weapon_slots[" + 2 + "]= " + PlayerInventory.weapon_slots[2]);

        //if no needed bow found , take empty slot and create a new stash of arrows and equip it.// Also do not remove other slots
        for (int i = 1; i < 3; i++)
        {
            // Second pass: the first slot that is empty or used up switches to type 4 and gets 20
            // added to that type's count; for example, a count of 0 becomes 20.
            if (PlayerInventory.weapon_slots[i] == 0 || (PlayerInventory.weapon_slots[i] != 0 && PlayerInventory.weapon_counts[PlayerInventory.weapon_slots[i]] <= 0))
            {
                PlayerInventory.weapon_slots[i] =4;
                PlayerInventory.weapon_counts[(PlayerInventory.weapon_slots[i])] += 20;
                weapon_slots[i].SetActive(true);
                weapons_slot_img[i].sprite = icons_of_all_weapons[PlayerInventory.weapon_slots[i]];
                weapon_slots[i].GetComponent<SwitchWeapon>().weapon_id = PlayerInventory.weapon_slots[i];
                arrows_count_text[i].text = string.Empty + PlayerInventory.weapon_counts[PlayerInventory.weapon_slots[i]];
                bonus_arrow_count = 20;

                // Slot 0 is shown here as well, because LoadWeaponsFromPlayerInventory returns
                // before showing it when no slot had arrows.
                weapon_slots[0].SetActive(true);
                weapons_slot_img[0].sprite = icons_of_all_weapons[0];
                weapon_slots[0].GetComponent<SwitchWeapon>().weapon_id = PlayerInventory.weapon_slots[0];


                break;

            }
        }
    }

    public void AddBonusArrows() // add 20 arrow to each weapon unit or create a new unit
    {
        Debug.Log("AddBonusArrows");
        weapon_slots[0].SetActive(true);
        weapons_slot_img[0].sprite= icons_of_all_weapons[0];
        weapon_slots[0].GetComponent<SwitchWeapon>().weapon_id= PlayerInventory.weapon_slots[0];

        for (int i = 1; i < 3; i++)
        {
            
            // Filled slots get 20 more of their type, even when that type had run out.
            if (PlayerInventory.weapon_slots[i] != 0)
            

            {
               
                PlayerInventory.weapon_counts[(PlayerInventory.weapon_slots[i])] += 20;
                weapon_slots[i].SetActive(true);
                weapons_slot_img[i].sprite = icons_of_all_weapons[PlayerInventory.weapon_slots[i]];
                weapon_slots[i].GetComponent<SwitchWeapon>().weapon_id = PlayerInventory.weapon_slots[i];
                arrows_count_text[i].text = string.Empty + PlayerInventory.weapon_counts[PlayerInventory.weapon_slots[i]];
                

            }
            else //Create more weapon units
            {
                
                // The integer Random.RandomRange excludes its upper bound, so an empty slot gets a
                // random type from 1 to 5.
                PlayerInventory.weapon_slots[i] = Random.RandomRange(1,6);
                // These arrows leave bonus_arrow_count unchanged, so SaveWeapons keeps them.
                PlayerInventory.weapon_counts[(PlayerInventory.weapon_slots[i])] += 20;
                weapon_slots[i].SetActive(true);
                weapons_slot_img[i].sprite = icons_of_all_weapons[PlayerInventory.weapon_slots[i]];
                weapon_slots[i].GetComponent<SwitchWeapon>().weapon_id = PlayerInventory.weapon_slots[i];
                arrows_count_text[i].text = string.Empty + PlayerInventory.weapon_counts[PlayerInventory.weapon_slots[i]];
            }
        }
    }
    public void SpendArrow(int arrow_id)
    {
        // Slot 0 is the default weapon and uses no arrows.
        if (CurrentWeapon.instance.current_weapon_slot == 0)
        {
            return;
        }
        // With helmet 17, fired type-4 arrows come out of the bonus first. For example, 30 arrows
        // with a bonus of 20 leave a count of 25 and a bonus of 15 after 5 shots.
        if (PlayerInventory.current_helmet_id == 17 && bonus_arrow_count > 0&& arrow_id==4)
        {
            bonus_arrow_count--;
        }
        PlayerInventory.weapon_counts[arrow_id]--;

        arrows_count_text[CurrentWeapon.instance.current_weapon_slot].text= string.Empty + PlayerInventory.weapon_counts[arrow_id];
       
        // if current weapon lot count reaches 0, dequip and set the weapon slot to 0
        if (PlayerInventory.weapon_counts[arrow_id] <= 0)
        {
            CurrentWeapon.instance.ChangeCurrentWeapon(0, 0);
            
        }

    }

    public void SaveWeapons()
	{
        for (int i = 1; i < 3; i++)
        {
            // With helmet 17, the unspent bonus is taken off type 4 before saving, so 25 arrows
            // with a bonus of 15 save as 10. A negative result is clamped to 0 and the slot is
            // cleared.
            if(PlayerInventory.current_helmet_id==17 && PlayerInventory.weapon_slots[i] == 4) { 
                PlayerInventory.weapon_counts[(PlayerInventory.weapon_slots[i])] -= bonus_arrow_count;
                if (PlayerInventory.weapon_counts[(PlayerInventory.weapon_slots[i])] < 0) {
                    PlayerInventory.weapon_counts[(PlayerInventory.weapon_slots[i])] = 0;
                    PlayerInventory.weapon_slots[i] = 0;
                }
              PlayerPrefs.SetInt("weapon_count_" + PlayerInventory.weapon_slots[i], PlayerInventory.weapon_counts[(PlayerInventory.weapon_slots[i])]);
            }
            else
            {
                PlayerPrefs.SetInt("weapon_count_" + PlayerInventory.weapon_slots[i], PlayerInventory.weapon_counts[(PlayerInventory.weapon_slots[i])]);
            }            
        }
        
	}
}
