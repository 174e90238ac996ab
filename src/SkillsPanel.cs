/*
 * A shop panel for protective skills. Its arrays are indexed by skill id in step with
 * PlayerInventory.protective_skills, where 1 marks an owned skill. Start shows a buy or an equip
 * button for each skill and re-equips the saved current skill. Buy spends money, marks and saves
 * ownership, then equips the skill; equipping stores the id in PlayerInventory and PlayerPrefs and
 * highlights that slot.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkillsPanel : MonoBehaviour {

    public Image[] slots_images;
    public Button[] buy_buttons_for_skills;
    public Button[] equip_buttons_for_skills;
    public int[] skills_cost;

    [Header("Sounds")]
    public AudioClip buy_sound;
    public AudioClip button_click_sound;

    void Start () {
        CheckEquipment();
        CheckEquipSkill(PlayerInventory.current_protective_skill);
    }
	
	void CheckEquipment(){
        // The loop runs over the inventory list, so each button array needs at least that many
        // entries.
        for (int i = 0; i < PlayerInventory.protective_skills.Count; i++)
        {
            if (PlayerInventory.protective_skills[i] == 1)
            {
                buy_buttons_for_skills[i].gameObject.SetActive(false);
                equip_buttons_for_skills[i].gameObject.SetActive(true);
            }
            else
            {
                buy_buttons_for_skills[i].gameObject.SetActive(true);
                equip_buttons_for_skills[i].gameObject.SetActive(false);
            }
        }
    }

    public void Buy(int id)
    {
        // Money equal to the cost is enough; with less, nothing happens.
        if (PlayerInventory.money_count >= skills_cost[id])
        {
            Debug.Log("money_count = " + PlayerInventory.money_count);
            Debug.Log("skill_cost = " + skills_cost[id]);
            Debug.Log("We buy skill");
            BuySkill(id);

        }
    }

    void BuySkill(int id)
    {
        if (GlobalVariables.sound)
            AudioSource.PlayClipAtPoint(buy_sound, Vector3.zero);

        PlayerInventory.money_count -= skills_cost[id];
        PlayerInventory.protective_skills[id] = 1;
        // Ownership is saved under a per-id key, for example protective_skill_2 for id 2.
        PlayerPrefs.SetInt("protective_skill_" + id, 1);
        buy_buttons_for_skills[id].gameObject.SetActive(false);
        equip_buttons_for_skills[id].gameObject.SetActive(true);

        ShopInventoryPanel.instance.UpdateInventory();
        EquipSkill(id);
    }

    public void EquipSkill(int id){

        // A skill that is not owned cannot be equipped.
        if (PlayerInventory.protective_skills[id] == 0)
            return;

        CheckEquipButtons(id);
        PlayerInventory.current_protective_skill = id;
        PlayerPrefs.SetInt("current_protective_skill", id);
        if (GlobalVariables.sound)
            AudioSource.PlayClipAtPoint(button_click_sound, Vector3.zero);
    }

    void CheckEquipButtons(int id){

        // The equipped slot hides its button and is tinted light green, other owned slots show
        // their equip button again in white, and unowned slots are left unchanged.
        for (int i = 0; i < equip_buttons_for_skills.Length; i++)
        {
            if (i == id)
            {
                equip_buttons_for_skills[id].gameObject.SetActive(false);
                slots_images[id].color = new Color32(189, 255, 195, 255);
            }
            else
            {
                if (PlayerInventory.protective_skills[i] == 1)
                {
                    equip_buttons_for_skills[i].gameObject.SetActive(true);
                    slots_images[i].color = Color.white;
                }
            }
        }
    }

    void CheckEquipSkill(int id)
    {

        // -1 means no skill is equipped; returning here also keeps -1 from being used as a list
        // index.
        if (PlayerInventory.current_protective_skill == -1)
            return;

        if (PlayerInventory.protective_skills[id] != 0)
        {
            EquipSkill(id);
        }
    }

}
