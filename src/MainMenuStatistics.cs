/*
 * Fills the menu's statistics labels once, in Start, from the static totals in Player_statistics,
 * so those totals must already be loaded when this object starts.
 */
using UnityEngine;
using UnityEngine.UI;


public class MainMenuStatistics : MonoBehaviour
{
    public Text best_score;
    public Text best_score_2;
    public Text headshots;
    public Text headshots_combo;
    public Text apples;
    public Text arrows;
    public Text accuracy;
    public Text kills;
    public Text deaths;
    public Text money_earned;


    // Use this for initialization
    void Start()
    {
        SetStatisticValues();
    }

    void SetStatisticValues()
    {
        Debug.Log("SetStatisticValues");
        Debug.Log("total_headshots_count= " + Player_statistics.total_headshots_count);

        best_score.text = "Best score: " + Player_statistics.best_score;
        best_score_2.text = best_score.text;
        // Concatenating with string.Empty turns each integer into its text.
        headshots.text =string.Empty + Player_statistics.total_headshots_count;
        headshots_combo.text = string.Empty + Player_statistics.total_headshots_combo;
        apples.text = string.Empty+Player_statistics.total_apples_count;
        arrows.text = string.Empty + Player_statistics.total_arrows_count;
        // total_accuracy is a whole-number percentage from 0 to 100, so a value of 70 shows as "70
        // per".
        accuracy.text = string.Empty + Player_statistics.total_accuracy + " per";
        kills.text = string.Empty + Player_statistics.total_kills;
        deaths.text = string.Empty + Player_statistics.total_deaths;
        money_earned.text =string.Empty + Player_statistics.total_money_earned;
    }
}
