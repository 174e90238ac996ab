using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// In-level coin counter and the way to the weapon bar. The round's coins are held in two parts,
/// as ScoreController holds the score, and are always shown and saved as their sum.
/// </summary>
public class GameInventoryPanel : MonoBehaviour
{
    public static GameInventoryPanel instance { get; private set; }

    public PlayerWeapons player_weapons;
    public Text money_count_text;

    /// <summary>
    /// money_count starts at minus money_count_offset, so the round starts at a sum of 0. Example:
    /// -42 and 42 give 0; after 5 coins money_count = -37, so 5 is shown.
    /// </summary>
    public int money_count;
    public int money_count_offset;

    private bool is_saved;

    void Awake()
    {
        instance = this;

        money_count_offset = Random.Range(11, 101);
        money_count = -money_count_offset;
        money_count_text.text = string.Empty + (money_count + money_count_offset);
    }

    public void AddCoins(int count)
    {
        money_count += count;
        money_count_text.text = string.Empty + (money_count + money_count_offset);
    }

    public void AddBonusArrows()
    {
        player_weapons.AddBonusArrows();
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Saves once per round: when no reward video is offered, GameOver runs a second time through
    /// SingleGameController_1.Over, and the coins and arrows must not be saved twice.
    /// </summary>
    public void SaveInventory()
    {
        if (is_saved)
        {
            return;
        }
        is_saved = true;

        PlayerInventory.money_count += money_count + money_count_offset;
        PlayerPrefs.SetInt("money_count", PlayerInventory.money_count);
        player_weapons.SaveWeapons();
    }
}
