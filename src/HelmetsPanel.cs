/*
 * Shop panel for helmets, built the same way as the bow panel. PlayerInventory.helmets marks
 * ownership (1 = owned) and current_helmet_id holds the choice; both are saved to PlayerPrefs, and
 * every equip path ends in equip_on_player.SpawnHat. Besides its price and owned state, a slot can
 * be locked behind one of three Player_statistics counters: apples hit, best score or headshots.
 * Start restores the owned and equipped state, writes prices, then applies the three lock kinds,
 * which can hide a slot's buy group. PlayerWeapons reads current_helmet_id and adds bonus arrows
 * when it is 17.
 */
using UnityEngine;
using UnityEngine.UI;

public class HelmetsPanel : MonoBehaviour
{
    public EquipOnPlayer equip_on_player;
    public GameObject[] slots;
    public int[] helmets_cost;

    [Header("Apples_lock")]
    public GameObject[] lock_apples_slots;
    public int[] target_apples_values;

    [Header("Kills_lock")]
    public GameObject[] lock_bestscore_slots;
    public int[] target_bestscore_values;

    [Header("Headshots_lock")]
    public GameObject[] lock_headshots_slots;
    public int[] target_headshots_values;

    [Header("Sounds")]
    public AudioClip buy_sound;
    public AudioClip button_click_sound;
    public Animator MoreCoins;
    /// <summary>
    /// Lock checks come last so that their hiding of children 2 and 3 is not undone by the owned
    /// and equip steps.
    /// </summary>
    void Start()
    {
        CheckEquipment();
        CheckEquipHelmet(PlayerInventory.current_helmet_id);
        SetCostText();
        CheckLock_apples();
        CheckLock_kills();
        CheckLock_headshots();

    }

    void SetCostText()
    {
        for (int i = 0; i < helmets_cost.Length; i++)
        {
            // Child 1 of child 3 in each slot holds the price label; helmets_cost must not be
            // longer than slots.
            slots[i].transform.GetChild(3).GetChild(1).GetComponent<Text>().text = string.Empty + helmets_cost[i];
        }
    }
    void CheckEquipment()
    {
        // Owned slots swap the buy group (child 3) for the equip button (child 4); unowned slots
        // show the buy group.
        for (int i = 0; i < PlayerInventory.helmets.Count; i++)
        {
            if (PlayerInventory.helmets[i] == 1)
            {
                slots[i].transform.GetChild(3).gameObject.SetActive(false);
                slots[i].transform.GetChild(4).gameObject.SetActive(true);
            }

            else
            {
                slots[i].transform.GetChild(3).gameObject.SetActive(true);
                slots[i].transform.GetChild(4).gameObject.SetActive(false);
            }
        }
    }

    public void Buy(Button button)
    {
        // The helmet id is the parent object's name without its first five characters; int.Parse
        // throws if the rest is not a number.
        int id = int.Parse(button.transform.parent.name.Substring(5));
        Debug.Log("Buy " + id);


        Debug.Log(int.Parse(button.transform.parent.name.Substring(5)));
        if (PlayerInventory.money_count >= helmets_cost[id])
        {
            BuyHelmet(id);
        }

        else
        {
            MoreCoins.Play("moreCoinsBtn");
        }
    }

    void BuyHelmet(int id)
    {
        if (GlobalVariables.sound)
        {
            AudioSource.PlayClipAtPoint(buy_sound, Vector3.zero);
        }

        // Coins are deducted here in memory only; UpdateInventory below writes them to
        // PlayerPrefs.
        PlayerInventory.money_count-= (helmets_cost[id]);

        PlayerInventory.helmets[id] = 1;
        PlayerPrefs.SetInt("helmet_" + id, 1);

        slots[id].transform.GetChild(3).gameObject.SetActive(false);
        slots[id].transform.GetChild(4).gameObject.SetActive(true);

        ShopInventoryPanel.instance.UpdateInventory();
        // The int overload plays no click sound, so buying plays only buy_sound.
        EquipHelmet(id);
    }
    public void EquipHelmet(int id)
    {

        Debug.Log("EquipHelmet");
        // For an unowned id, current_helmet_id stays as it was and the current hat is respawned.
        if (PlayerInventory.helmets[id] == 0)
        {
            equip_on_player.SpawnHat();
            return;
        }     

        CheckEquipButtons(id);

        PlayerInventory.current_helmet_id = id;
        PlayerPrefs.SetInt("current_helmet_id", id);
        Debug.Log("EquipHelmet id" + id);
        equip_on_player.SpawnHat();
    }

    public void EquipHelmet(Button button)
    {

        int id = int.Parse(button.transform.parent.name.Substring(5));
        Debug.Log("id = " + id);
        if (PlayerInventory.helmets[id] == 0)
        {
            equip_on_player.SpawnHat();
            return;
        }
       
        CheckEquipButtons(id);

        PlayerInventory.current_helmet_id = id;
        PlayerPrefs.SetInt("current_helmet_id", id);
        
        equip_on_player.SpawnHat();

        if (GlobalVariables.sound)
        {
            AudioSource.PlayClipAtPoint(button_click_sound, Vector3.zero);
        }
    }
    void CheckEquipButtons(int id)
    {
        for (int i = 0; i < slots.Length; i++)
        {
            // The selected slot gets its equip button hidden and the highlight colour. Other owned
            // slots get the button shown and a white tint. Unowned slots keep their look.
            if (i == id)
            {
                slots[id].transform.GetChild(4).gameObject.SetActive(false);
                slots[id].GetComponent<Image>().color = new Color32(189, 255, 195, 255);
            }
            else if (PlayerInventory.helmets[i] == 1)
            {
                slots[i].transform.GetChild(4).gameObject.SetActive(true);
                slots[i].GetComponent<Image>().color = Color.white;
            }
        }
    }
    void CheckEquipHelmet(int id)
    {


        // A saved helmet that is no longer owned falls back to helmet 0, which is saved, without
        // calling SpawnHat.
        if (PlayerInventory.helmets[id] == 0)
        {
            CheckEquipButtons(0);

            PlayerInventory.current_helmet_id = 0;
            PlayerPrefs.SetInt("current_helmet_id", 0);
        }
        else
        {
            EquipHelmet(id);
        }
    }

    void CheckLock_apples()
    {
        for (int i = 0; i < target_apples_values.Length; i++)
        {
            // Slot i unlocks once total_apples_count reaches target_apples_values[i]; for example,
            // 12 against 50 shows "Hit 12/50".
            if (Player_statistics.total_apples_count >= target_apples_values[i])
            {
                UnLock_apples(i);
            }
            else
            {
                Lock_apples(i);
            }
        }
    }

    void Lock_apples(int id)
    {
        // Locking shows the progress text (child 5) and child 6, and hides children 2 and 3, which
        // include the buy group.
        lock_apples_slots[id].transform.GetChild(6).gameObject.SetActive(true);
        lock_apples_slots[id].transform.GetChild(5).gameObject.SetActive(true);
        lock_apples_slots[id].transform.GetChild(5).GetComponent<Text>().text = "Hit " + Player_statistics.total_apples_count + "/" + target_apples_values[id];

        lock_apples_slots[id].transform.GetChild(2).gameObject.SetActive(false);
        lock_apples_slots[id].transform.GetChild(3).gameObject.SetActive(false);
    }
    void UnLock_apples(int id)
    {
        // Unlocking hides only children 5 and 6; children 2 and 3 are not shown again here.
        lock_apples_slots[id].transform.GetChild(6).gameObject.SetActive(false);
        lock_apples_slots[id].transform.GetChild(5).gameObject.SetActive(false);
    }
    void CheckLock_kills()
    {
        for (int i = 0; i < target_bestscore_values.Length; i++)
        {
            // The best-score lock follows the same pattern: a best of 40 against a target of 100
            // shows "Best score: 40/100".
            if (Player_statistics.best_score >= target_bestscore_values[i])
            {
                UnLock_best_score(i);
            }
            else
            {
                Lock_best_score(i);
            }
        }
    }
    void Lock_best_score(int id)
    {
        lock_bestscore_slots[id].transform.GetChild(6).gameObject.SetActive(true);
        lock_bestscore_slots[id].transform.GetChild(5).gameObject.SetActive(true);
        lock_bestscore_slots[id].transform.GetChild(5).GetComponent<Text>().text = "Best score: " + Player_statistics.best_score + "/" + target_bestscore_values[id];

        lock_bestscore_slots[id].transform.GetChild(2).gameObject.SetActive(false);
        lock_bestscore_slots[id].transform.GetChild(3).gameObject.SetActive(false);

    }
    void UnLock_best_score(int id)
    {
        lock_bestscore_slots[id].transform.GetChild(6).gameObject.SetActive(false);
        lock_bestscore_slots[id].transform.GetChild(5).gameObject.SetActive(false);
    }
    void CheckLock_headshots()
    {
        for (int i = 0; i < target_headshots_values.Length; i++)
        {
            // The headshot lock follows the same pattern: 3 headshots against a target of 10 shows
            // "Make 3/10".
            if (Player_statistics.total_headshots_count >= target_headshots_values[i])
            {
                UnLock_headshotss(i);
            }
            else
            {
                Lock_headshots(i);
            }
        }
    }
    void Lock_headshots(int id)
    {
        lock_headshots_slots[id].transform.GetChild(6).gameObject.SetActive(true);
        lock_headshots_slots[id].transform.GetChild(5).gameObject.SetActive(true);
        lock_headshots_slots[id].transform.GetChild(5).GetComponent<Text>().text = "Make " + Player_statistics.total_headshots_count + "/" + target_headshots_values[id];

        lock_headshots_slots[id].transform.GetChild(2).gameObject.SetActive(false);
        lock_headshots_slots[id].transform.GetChild(3).gameObject.SetActive(false);
    }
    void UnLock_headshotss(int id)
    {
        // As with the other lock kinds, only the lock children are hidden.
        lock_headshots_slots[id].transform.GetChild(6).gameObject.SetActive(false);
        lock_headshots_slots[id].transform.GetChild(5).gameObject.SetActive(false);
    }
}
