// Stand-in for the Google Play Games leaderboard: reports nothing online; keeps and logs the
// best score last reported (the sum of its two parts).
using UnityEngine;

public class Leaderboard : MonoBehaviour
{
    public int last_reported_score = 0;
    public int report_count = 0;

    public void IncludeScoreInLeaderboard(int score, int score_k)
    {
        last_reported_score = score + score_k;
        report_count++;
        Debug.Log("Leaderboard: best score " + last_reported_score);
    }
}
