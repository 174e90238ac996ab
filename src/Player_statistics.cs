/*
 * Holds game statistics in static fields: counters for the current round and lifetime totals.
 * Initialize loads the totals from PlayerPrefs, ResetStatistics clears the round counters, and
 * ArrowHit updates hits and the headshot streak during play. SetTotalValues folds a finished round
 * into the totals, counts a death and saves them. The best score is read from the b_qar keys, or
 * from the older best_score key, and is not written back in this class.
 */
using UnityEngine;

public class Player_statistics : MonoBehaviour
{
    public static int total_headshots_count;
    public static int total_headshots_combo;
    public static int total_apples_count;
    public static int total_arrows_count;
    public static int total_number_of_hits;
    /// <summary>
    /// Whole-number percentage of hits per arrow, 0 to 100, recomputed from the hit and arrow
    /// totals.
    /// </summary>
    public static int total_accuracy;
    public static int total_kills;
    public static int total_deaths;
    public static int total_money_earned;
    public static int best_score;


    public static int headshots_count;
    public static int headshots_in_row;
    public static int apples_count;
    public static int number_of_hits;
    public static int arrows_count;
    public static int kills_count;


    public static void Initialize()
    {
        total_headshots_count = PlayerPrefs.GetInt("total_headshots_count");
        total_headshots_combo = PlayerPrefs.GetInt("total_headshots_combo");
        total_apples_count = PlayerPrefs.GetInt("total_apples_count");
        total_arrows_count = PlayerPrefs.GetInt("total_arrows_count");
        total_number_of_hits = PlayerPrefs.GetInt("total_number_of_hits");
        total_accuracy = GetTotalAccuracy();
        total_kills = PlayerPrefs.GetInt("total_kills");
        total_deaths = PlayerPrefs.GetInt("total_deaths");
        total_money_earned = PlayerPrefs.GetInt("total_money_earned");
        best_score = GetBestScore();
    }

    public static void ResetStatistics()
    {
        headshots_count = 0;
        headshots_in_row = 0;
        apples_count = 0;
        number_of_hits = 0;
        arrows_count = 0;
        kills_count = 0;
    }

    /// <summary>
    /// A miss, or a hit that is not a headshot, breaks the streak. A headshot with
    /// increase_headshot_counter false counts as a hit but leaves the streak and the headshot count
    /// unchanged. The longest streak is kept in total_headshots_combo, e.g. streaks of 3 and then 5
    /// leave it at 5.
    /// </summary>
    public static void ArrowHit(bool is_hit, bool is_headshot, bool increase_headshot_counter)
    {
        if (is_hit)
        {
            number_of_hits++;

            if (is_headshot)
            {
                if (increase_headshot_counter)
                {
                    headshots_in_row++;
                    headshots_count++;

                    if (total_headshots_combo < headshots_in_row)
                    {
                        total_headshots_combo = headshots_in_row;
                    }
                }
            } else
            {
                headshots_in_row = 0;
            }
        } else
        {
            headshots_in_row = 0;
        }
    }

    /// <summary>
    /// m is the round's money and b_s the best score to keep. Each call adds one death, so it
    /// should run once per finished round.
    /// </summary>
    public static void SetTotalValues(int m, int b_s)
    {
        total_headshots_count += headshots_count;
        total_apples_count += apples_count;
        total_arrows_count += arrows_count;
        total_number_of_hits += number_of_hits;
        total_accuracy = GetTotalAccuracy();
        total_kills += kills_count;
        total_deaths++;
        total_money_earned += m;
        best_score = b_s;
        SaveTotalValues();
    }

    static void SaveTotalValues()
    {
        PlayerPrefs.SetInt("total_headshots_count", total_headshots_count);
        PlayerPrefs.SetInt("total_headshots_combo", total_headshots_combo);
        PlayerPrefs.SetInt("total_apples_count", total_apples_count);
        PlayerPrefs.SetInt("total_arrows_count", total_arrows_count);
        PlayerPrefs.SetInt("total_number_of_hits", total_number_of_hits);
        PlayerPrefs.SetInt("total_accuracy", total_accuracy);
        PlayerPrefs.SetInt("total_kills", total_kills);
        PlayerPrefs.SetInt("total_deaths", total_deaths);
        PlayerPrefs.SetInt("total_money_earned", total_money_earned);
    }

    /// <summary>
    /// Adds money and saves only the money total.
    /// </summary>
    public static void AddTotalMoney(int m)
    {

        Debug.Log("AddTotalMoney = "+m);
        total_money_earned += m;
        SaveTotalMoney();
    }


    public static  void SaveTotalMoney()
    {
        PlayerPrefs.SetInt("total_money_earned", total_money_earned);
    }

    /// <summary>
    /// Round accuracy: 7 hits from 10 arrows gives 70, no arrows gives 0, and anything above 100 is
    /// capped at 100.
    /// </summary>
    public static int GetAccuracy()
    {
        int result;

        if (arrows_count > 0)
        {
            result = (int)(((float)number_of_hits / arrows_count) * 100);
        } else
        {
            result = 0;
        }

        if (result > 100) { result = 100; }

        return result;
    }

    /// <summary>
    /// Same calculation on the totals; besides returning the result it also assigns it to
    /// total_accuracy.
    /// </summary>
    public static int GetTotalAccuracy()
    {
        if (total_arrows_count > 0)
        {
            total_accuracy = (int)(((float)total_number_of_hits / total_arrows_count) * 100);
        }
        else
        {
            total_accuracy = 0;
        }

        if (total_accuracy > 100) { total_accuracy = 100; }

        return total_accuracy;
    }

    /// <summary>
    /// The best score is stored as two parts under b_qar and b_qar_k and returned as their sum;
    /// without them the old best_score key is used, or 0 when that is missing too.
    /// </summary>
    private static int GetBestScore()
    {
        if (!PlayerPrefs.HasKey("b_qar"))
        {
            if (PlayerPrefs.HasKey("best_score"))
            {
                return PlayerPrefs.GetInt("best_score");
            }
            else
            {
                return 0;
            }
        }
        else
        {
            return PlayerPrefs.GetInt("b_qar") + PlayerPrefs.GetInt("b_qar_k");
        }

    }
}
