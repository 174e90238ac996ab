using UnityEngine;

/// <summary>
/// Menu scene root. Its Awake is the game's start-up load: the inventory, background, tutorial flag
/// and lifetime statistics are read from PlayerPrefs each time the menu wakes.
/// </summary>
public class MainMenu : MonoBehaviour
{
    public static MainMenu Instance { get; private set; }

    /// <summary>
    /// Must equal the number of slots in BowsPanel and HelmetsPanel, which index the lists and
    /// their slots both ways.
    /// </summary>
    [Header("Shop sizes")]
    public int bows_count = 18;
    public int helmets_count = 18;

    void Awake()
    {
        Instance = this;

        LoadInventory();
        GlobalVariables.background_id = PlayerPrefs.GetInt("background_id");
        GlobalVariables.tutorial_is_completed = PlayerPrefs.GetInt("tutorial_is_completed") == 1;
        Player_statistics.Initialize();
    }

    /// <summary>
    /// The lists are cleared first, so waking the menu again does not add a second set.
    /// </summary>
    void LoadInventory()
    {
        PlayerInventory.money_count = PlayerPrefs.GetInt("money_count");

        // Slot 0 always holds the default weapon, id 0.
        PlayerInventory.weapon_slots.Clear();
        PlayerInventory.weapon_slots.Add(0);
        for (int i = 1; i < 3; i++)
        {
            PlayerInventory.weapon_slots.Add(PlayerPrefs.GetInt("weapon_slots_" + i));
        }

        PlayerInventory.weapon_counts.Clear();
        for (int i = 0; i < 7; i++)
        {
            PlayerInventory.weapon_counts.Add(PlayerPrefs.GetInt("weapon_count_" + i));
        }

        // Bow 0 and helmet 0 are owned from the start.
        PlayerInventory.bows.Clear();
        for (int i = 0; i < bows_count; i++)
        {
            PlayerInventory.bows.Add(i == 0 ? 1 : PlayerPrefs.GetInt("bow_" + i));
        }
        PlayerInventory.current_bow_id = PlayerPrefs.GetInt("current_bow_id");

        PlayerInventory.helmets.Clear();
        for (int i = 0; i < helmets_count; i++)
        {
            PlayerInventory.helmets.Add(i == 0 ? 1 : PlayerPrefs.GetInt("helmet_" + i));
        }
        PlayerInventory.current_helmet_id = PlayerPrefs.GetInt("current_helmet_id");

        PlayerInventory.protective_skills.Clear();
        for (int i = 0; i < 6; i++)
        {
            PlayerInventory.protective_skills.Add(PlayerPrefs.GetInt("protective_skill_" + i));
        }
        // -1 means no skill is equipped until one is bought.
        PlayerInventory.current_protective_skill = PlayerPrefs.GetInt("current_protective_skill", -1);
    }

    public void Exit()
    {
        Application.Quit();
    }
}
