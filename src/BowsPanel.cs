/*
 * Shop panel for bows that shows each slot's price, owned state, equipped highlight and best-score
 * lock, and lets the player buy and equip. PlayerInventory.bows holds ownership (1 = owned) and
 * current_bow_id holds the choice; both are saved to PlayerPrefs. Each equip path ends in
 * equip_on_player.SpawnBow, so the shown bow follows the choice. Slot children are addressed by
 * index: child 3 is the buy group with its price text, child 4 is the equip button, and children 5
 * and 6 make up the lock display.
 */
using UnityEngine;
using UnityEngine.UI;

public class BowsPanel : MonoBehaviour
{
    public EquipOnPlayer equip_on_player;
    public GameObject[] slots;
    public int[] prices;

    [Header("Kills_lock")]
    public GameObject[] lock_bestscore_slots;
    public int[] target_bestscore_values;

    [Header("Sounds")]
    public AudioClip buy_sound;
    public AudioClip button_click_sound;
    public Animator MoreCoins;
    /// <summary>
    /// Lock checks run last so that their hiding of children 2 and 3 is not undone by the owned and
    /// equip steps before them.
    /// </summary>
    void Start()
    {        
        SetCostText();
        CheckEquipment();
        CheckEquipBow(PlayerInventory.current_bow_id);
        CheckLock_kills();
        Debug.Log("Start Bows");
    }


    //Bows
    void SetCostText()
    {

        for (int i = 0; i < prices.Length; i++)
        {
            slots[i].transform.GetChild(3).GetChild(1).GetComponent<Text>().text = string.Empty + prices[i];
        }
    }
    void CheckEquipment()
    {
        // The loop runs over bows.Count, so slots needs at least as many entries as the ownership
        // list.
        for (int i = 0; i < PlayerInventory.bows.Count; i++)
        {
            if (PlayerInventory.bows[i] == 1)
            {
                slots[i].transform.GetChild(3).gameObject.SetActive(false);
                slots[i].transform.GetChild(4).gameObject.SetActive(true);
            }

            else
            {
                Debug.Log("i= " + i);
                slots[i].transform.GetChild(3).gameObject.SetActive(true);
                slots[i].transform.GetChild(4).gameObject.SetActive(false);
            }
        }
    }

    public void Buy(Button button)
    {
        Debug.Log("Buy Bows" + button.transform.parent.name.Substring(5));

        // The bow id is the button parent's name with its first five characters removed; if the
        // rest is not an integer, int.Parse throws.
        int id = int.Parse(button.transform.parent.name.Substring(5));

        if (PlayerInventory.money_count >= prices[id])
        {
            BuyBow(id);

        }

        else
        {
            // When coins are short, the MoreCoins animator plays its moreCoinsBtn state instead of
            // buying.
            MoreCoins.Play("moreCoinsBtn");
        }
    }

    void BuyBow(int id)
    {
        Debug.Log("Buy idd Bows");


        if (GlobalVariables.sound)
        {
            AudioSource.PlayClipAtPoint(buy_sound, Vector3.zero);
        }

        PlayerInventory.money_count -= prices[id];

        PlayerInventory.bows[id] = 1;
        PlayerPrefs.SetInt("bow_" + id, 1);

        slots[id].transform.GetChild(3).gameObject.SetActive(false);
        slots[id].transform.GetChild(4).gameObject.SetActive(true);

        // UpdateInventory redraws the coin text and saves money_count, so this is where the
        // deduction above is persisted.
        ShopInventoryPanel.instance.UpdateInventory();
        // The int overload plays no click sound, so a purchase plays only buy_sound.
        EquipBow(id);
    }    
    public void EquipBow(int id)
    {
        Debug.Log("EquipBow id Bows");
        Debug.Log("EquipBow");
        // For an unowned id, current_bow_id stays unchanged and the current bow is respawned.
        if (PlayerInventory.bows[id] == 0)
        {
            equip_on_player.SpawnBow();
            return;
        }

        CheckEquipButtons(id);

        PlayerInventory.current_bow_id = id;
        PlayerPrefs.SetInt("current_bow_id", id);

        equip_on_player.SpawnBow();
    }

    public void EquipBow(Button button)
    {
        Debug.Log("EquipBow");

        int id = int.Parse(button.transform.parent.name.Substring(5));
        if (PlayerInventory.bows[id] == 0)
        {
            equip_on_player.SpawnBow();
            return;
        }

        CheckEquipButtons(id);

        PlayerInventory.current_bow_id = id;
        PlayerPrefs.SetInt("current_bow_id", id);

        equip_on_player.SpawnBow();

        if (GlobalVariables.sound)
        {
            AudioSource.PlayClipAtPoint(button_click_sound, Vector3.zero);
        }
    }
    void CheckEquipButtons(int id)
    {
        for (int i = 0; i < slots.Length; i++)
        {
            // The selected slot loses its equip button and gets the highlight colour. Other owned
            // slots get the button back and a white tint. Unowned slots keep their look.
            if (i == id)
            {
                slots[id].transform.GetChild(4).gameObject.SetActive(false);
                slots[id].GetComponent<Image>().color = new Color32(189, 255, 195, 255);
            }
            else if (PlayerInventory.bows[i] == 1)
            {
                slots[i].transform.GetChild(4).gameObject.SetActive(true);
                slots[i].GetComponent<Image>().color = Color.white;
            }
        }
    }
    void CheckEquipBow(int id)
    {


        // A saved bow that is no longer owned falls back to bow 0, which is saved; this branch
        // does not call SpawnBow.
        if (PlayerInventory.bows[id] == 0)
        {
            CheckEquipButtons(0);

            PlayerInventory.current_bow_id = 0;
            PlayerPrefs.SetInt("current_bow_id", 0);
        }
        else
        {
            EquipBow(id);
        }
    }

    void CheckLock_kills()
    {
        for (int i = 0; i < target_bestscore_values.Length; i++)
        {
            // Each threshold i keeps lock_bestscore_slots[i] locked until best_score reaches it.
            // For example, a best of 40 against a target of 100 shows "Best score: 40/100".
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
        // Unlocking hides only the lock children; children 2 and 3 keep the state the earlier
        // Start steps gave them.
        lock_bestscore_slots[id].transform.GetChild(6).gameObject.SetActive(false);
        lock_bestscore_slots[id].transform.GetChild(5).gameObject.SetActive(false);
    }
}
