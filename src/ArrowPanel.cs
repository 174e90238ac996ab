/*
 * Shop panel for arrow types and the two equippable arrow slots. Start draws slots 1 and 2 from
 * PlayerInventory.weapon_slots, clears any slot whose arrows ran out, and fills the per-type count
 * texts. Buy checks coins, then BuyArrow adds a pack of five, saves the count, refreshes the coin
 * display through ShopInventoryPanel, and equips the type through EquipArrow. UnEquipArrow frees a
 * slot and saves it as empty. Slot 0 shows the default weapon icon, and no method here changes it.
 */
using UnityEngine;
using UnityEngine.UI;

public class ArrowPanel : MonoBehaviour
{
    [Header("Weapon slots")]
    public Sprite[] icons_of_all_weapons;
    public Sprite empty_slot_img;
    public Image[] weapons_slots_icons;
    public GameObject[] delete_buttons;

    [Header("Arrow panel")]
    public int[] arrows_cost;
    public Text[] arrows_count_text;

    [Header("Sounds")]
    public AudioClip buy_sound;
    public AudioClip button_click_sound;

    void Start()
    {
        LoadWeaponSlots();
        LoadArrowPanel();
    }
    void LoadWeaponSlots()
    {
        // Slot 0 holds the default weapon, so its icon is fixed to entry 0 and its delete button
        // is left untouched.
        weapons_slots_icons[0].sprite = icons_of_all_weapons[0];
        for (int i = 1; i < 3; i++)
        {
            if (PlayerInventory.weapon_slots[i] != 0 && PlayerInventory.weapon_counts[PlayerInventory.weapon_slots[i]]>0)
            {
                weapons_slots_icons[i].sprite = icons_of_all_weapons[PlayerInventory.weapon_slots[i]];
                delete_buttons[i].SetActive(true);
            }
            else
            {
                weapons_slots_icons[i].sprite = empty_slot_img;
                delete_buttons[i].SetActive(false);
                PlayerInventory.weapon_slots[i] = 0; // Set the weapon_id to 0 if the slot is empty or its count is 0 or less
            }
        }
    }
    void LoadArrowPanel()
    {
        for (int i = 0; i < 6; i++)
        {
            // Text index i shows weapon id i + 1 because arrow types start at id 1, so six texts
            // read counts 1 to 6.
            arrows_count_text[i].text = "x " + PlayerInventory.weapon_counts[i + 1];
        }
    }

    public void Buy(int id)
	{
		// id is a weapon id and indexes arrows_cost directly; if coins are short, nothing happens.
		if (PlayerInventory.money_count >= arrows_cost[id])
		{
			BuyArrow(id);     
        }
	}

    void BuyArrow(int id)
    {
        if (GlobalVariables.sound)
        {
            AudioSource.PlayClipAtPoint(buy_sound, Vector3.zero);
        }

        PlayerInventory.money_count -= arrows_cost[id];
        PlayerInventory.weapon_counts[id] += 5;
        // The count text array is offset by one from weapon ids, so id 3 updates
        // arrows_count_text[2].
        arrows_count_text[id-1].text = "x " + PlayerInventory.weapon_counts[id];
        ShopInventoryPanel.instance.UpdateInventory();
        PlayerPrefs.SetInt("weapon_count_" + id, PlayerInventory.weapon_counts[id]);
        // The new type goes into the first free slot; nothing happens if it is already equipped or
        // both slots are taken.
        EquipArrow(id);
    }
    
    public void EquipArrow(int id)
    {
        if (PlayerInventory.weapon_counts[id] <= 0) // check for nessescarity to equip the weapon
        {
            return;
        }


        for (int i = 1; i < 3; i++)
        {
            if (PlayerInventory.weapon_slots[i] == id) // check for availibility in the equip slot
            {
               return;                
            }
        }


        // Finds the first empty slot among 1 and 2. With slots [0, 3, 0] a new type lands in slot
        // 2; with [0, 3, 5] there is no room and the method returns.
        bool Free_weapon_slot = false;
        int slot = 0;
        for (int i = 1; i < 3; i++)
        {
            if (PlayerInventory.weapon_slots[i] == 0)
            {
                Free_weapon_slot = true;
                slot = i;
                break;
            }


          
        }
        // if free slot available, equip the arrow
        if (!Free_weapon_slot)
        {
            return;
        }

        weapons_slots_icons[slot].sprite = icons_of_all_weapons[id];
        delete_buttons[slot].SetActive(true);
        PlayerInventory.weapon_slots[slot] = id;
        PlayerPrefs.SetInt("weapon_slots_" + (slot), id);

        if (GlobalVariables.sound)
        {
            AudioSource.PlayClipAtPoint(button_click_sound, Vector3.zero);
        }

    }

    public void UnEquipArrow(int slot_id)
    {
        if (PlayerInventory.weapon_slots[slot_id] == 0)
        {
            return;
        }


            weapons_slots_icons[slot_id].sprite = empty_slot_img;
            delete_buttons[slot_id].SetActive(false);
            PlayerInventory.weapon_slots[slot_id] = 0;
            PlayerPrefs.SetInt("weapon_slots_" + (slot_id), 0);        


    }

}
