/*
 * Starts a single-player round and ends it. Start clears the exit flag and the round statistics;
 * PlayerDead or Over schedules GameOver one second later. GameOver shows the score canvas, hides
 * the in-game UI and the inventory, saves the inventory and counts a death that came before any
 * enemy was killed.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class SingleGameController_1 : MonoBehaviour
{

    public static SingleGameController_1 instance { get; private set; }

    public bool isPlayerDead;
    public bool isGameOver;

    public GameObject Canvas;
    public GameObject Skills_Canvas;
    public GameObject PausePanel;
    public GameObject ScoreText;

    public Transform camera_trs;
    public GameObject player;
    public GameObject prefabPlayer;

    //items
    public bool is_helmet_on_player;
    public bool use_helmet_with_gold_bonus;
    public bool use_helmet_with_aim;
    public int gold_bonus_count;

    public bool firs_enemy_was_killed;

    void Awake()
    {
        instance = this;
    }


    // Use this for initialization
    void Start()
    {
        GlobalVariables.is_exit_or_reload = false;
        Player_statistics.ResetStatistics();
        FloatingTextController.GetCanvas();
    }


    public void PlayerDead()
    {
        ScoreController.instance.ShowContinuesPanel();
        // Invoke waits in scaled time, so at timeScale 0 GameOver does not run until time resumes.
        Invoke("GameOver", 1f);
    }


    public void Over()
    {
        Invoke("GameOver", 1f);
    }


    void GameOver()
    {
        isGameOver = true;
        isPlayerDead = true;
        ScoreController.instance.ShowGameOverCanvas();
        Canvas.SetActive(false);
        Skills_Canvas.SetActive(false);
        PausePanel.SetActive(false);
        ScoreText.SetActive(false);

        GameInventoryPanel.instance.Hide();
        GameInventoryPanel.instance.SaveInventory();

        // Counted only when firs_enemy_was_killed stayed false for the whole round.
        if (!firs_enemy_was_killed) { GlobalVariables.deaths_from_first_enemy_count++; }

    }
}
