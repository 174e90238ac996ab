/*
 * Keeps the round's score and the best score and runs the game-over panel. The score is held as
 * qar plus qar_k, and the best score as b_qar plus b_qar_k in PlayerPrefs; only the sums are shown
 * or compared. At game over it shows the score, updates the best score and leaderboard, shows the
 * round statistics and folds them into Player_statistics. It then either slides in a
 * rewarded-video button or has SingleGameController_1 end the game.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ScoreController : MonoBehaviour
{
    public static ScoreController instance { get; private set; }
    public GameObject GameOverCanvas;
    public Text score_text_in_game;
    public Text score_text_in_game_over_panel;
    public Text best_score_text;
    public Text headshots_count_text;
    public Text shot_down_apples_count_text;
    public Text released_arrows_count_text;
    public Text money_count_text;
    public Text accuracy_text;

    private int qar;
    public int qar_k;
    public int b_qar;
    public int b_qar_k;
    private float startTime;

    public Leaderboard leader_board;

    [Header("Share")]
    public GameObject share_button;
    public RectTransform share_right;
    public RectTransform new_high_score;
    public RectTransform Rewarted_button_20_coins;
    public RectTransform rewarted_button;
    public RectTransform money;

    [Header("Money")]
    bool coins_less_20;
    public GameObject ContinuePanel;
    private bool IsShowBtnRewarted;
    void Awake()
    {
        instance = this;
    }

    void Start()
    {

        GameOverCanvas.SetActive(false);
        IsShowBtnRewarted = false;

        // Random.Range excludes the upper bound, so qar starts between -100 and -11 and qar_k is
        // its negation, which makes the score 0. E.g. qar -37 and qar_k 37; after 5 AddPoint calls
        // qar is -32 and the score is 5.
        qar = Random.Range(-100, -10);
        qar_k = -qar;

        // Moves an old best_score key into the b_qar and b_qar_k pair, with the second part 0,
        // deletes the old key and reports the score to the leaderboard; with no stored score both
        // parts start at 0.
        if (!PlayerPrefs.HasKey("b_qar"))
        {
            if (PlayerPrefs.HasKey("best_score"))
            {
                b_qar = PlayerPrefs.GetInt("best_score");
                PlayerPrefs.SetInt("b_qar", b_qar);
                PlayerPrefs.SetInt("b_qar_k", 0);
                PlayerPrefs.DeleteKey("best_score");
                leader_board.IncludeScoreInLeaderboard(b_qar,b_qar_k);
            }
            else
            {
                PlayerPrefs.SetInt("b_qar", 0);
                PlayerPrefs.SetInt("b_qar_k", 0);
            }
        }

        // Read back after any migration, so both branches end with the stored values.
        b_qar = PlayerPrefs.GetInt("b_qar");
        b_qar_k= PlayerPrefs.GetInt("b_qar_k");
        best_score_text.text = "best: " + (b_qar+ b_qar_k);
    }

    public void AddPoint()
    {
        qar++;
        UpdateScoreCount();
    }

    private void UpdateScoreCount()
    {
        score_text_in_game.text =string.Empty +(qar + qar_k);
    }
  
    public void ShowContinuesPanel()
    {
    }

    public void ShowGameOverCanvas()
    {
        // Runs only while the canvas is hidden, which also stops a repeat when ShowRewartedButton
        // ends the game and GameOver calls back here.
        if (!GameOverCanvas.active)
        {
            GameOverCanvas.SetActive(true);
            score_text_in_game_over_panel.text = "Score: " + (qar + qar_k);
            My_GoogleAnalytics.Instance.Send_Score(qar + qar_k);
            PlayerPrefs.SetInt("roundScore", qar + qar_k);
            // The best score is updated before ShowMiniStatistic, which passes the new best to
            // Player_statistics.SetTotalValues.
            UptadeBestScore();
            ShowMiniStatistic();
            ShowRewartedButton();
        }
    }

    /// <summary>
    /// Compares sums only, so a new best copies both parts of the current score; the share button
    /// is hidden and shown again after 1 second through Invoke.
    /// </summary>
    private void UptadeBestScore()
    {
        if ((qar + qar_k) > (b_qar + b_qar_k))
        {
            b_qar = qar;
            b_qar_k = qar_k;
            PlayerPrefs.SetInt("b_qar", b_qar);
            PlayerPrefs.SetInt("b_qar_k", b_qar_k);
            best_score_text.text = "Best: " + (b_qar + b_qar_k);
            leader_board.IncludeScoreInLeaderboard(b_qar,b_qar_k);

            share_button.SetActive(false);
            Invoke("ShowShareButton", 1);

        }
    }

    void ShowShareButton()
    {
        share_button.SetActive(true);
    }

    private void ShowMiniStatistic()
    {
        headshots_count_text.text = "x " + Player_statistics.headshots_count;
        shot_down_apples_count_text.text = "x " + Player_statistics.apples_count;
        released_arrows_count_text.text = "x " + Player_statistics.arrows_count;
        money_count_text.text = string.Empty+(GameInventoryPanel.instance.money_count + GameInventoryPanel.instance.money_count_offset);
        accuracy_text.text = " " + Player_statistics.GetAccuracy()+" per";

        Player_statistics.SetTotalValues(GameInventoryPanel.instance.money_count + GameInventoryPanel.instance.money_count_offset, (b_qar + b_qar_k));
    }


    /// <summary>
    /// Offers the rewarded video only when one is loaded, it has not been offered before by this
    /// instance and money is not negative. With 20 or more coins the money panel slides to (-12,
    /// -43.2) and then the big button slides in; below 20 the small one does. Otherwise the game is
    /// ended through SingleGameController_1.Over.
    /// </summary>
    void ShowRewartedButton()
    {
        if (Start_Admob.Instance.RewardVideoIsLoaded() && !IsShowBtnRewarted && (GameInventoryPanel.instance.money_count + GameInventoryPanel.instance.money_count_offset) >= 0)
        {
            IsShowBtnRewarted = true;

            if ((GameInventoryPanel.instance.money_count + GameInventoryPanel.instance.money_count_offset) >= 20)
            {
                My_GoogleAnalytics.Instance.We_Showed_Button_Reward(true);
                money.DOAnchorPos(new Vector2(-12, -43.2f), 0.5f).SetEase(Ease.OutBack).OnComplete(ShowBigRewardedButton);
                coins_less_20 = false;
            }
            else
            {
                My_GoogleAnalytics.Instance.We_Showed_Button_Reward(false);
                money.DOAnchorPos(new Vector2(-12, -43.2f), 0.5f).SetEase(Ease.OutBack).OnComplete(ShowSmallRewardedButton);
                coins_less_20 = true;
            }
        }
        else
        {
            SingleGameController_1.instance.Over();
        }
        
        
    }

    public void ShowRewardVideo()
    {
        Start_Admob.Instance.ShowRewardVideo();
    }

    void ShowBigRewardedButton()
    {
        rewarted_button.DOAnchorPos(new Vector2(0f, 378), 0.8f).SetEase(Ease.OutBack);
    }

    void ShowSmallRewardedButton()
    {
        Rewarted_button_20_coins.DOAnchorPos(new Vector2(58f, 0f), 0.8f).SetEase(Ease.OutBack);
    }

    /// <summary>
    /// Enlarges the small button and shrinks the money panel, then grows the panel back and
    /// refreshes the money text from the inventory.
    /// </summary>
    public void ShowRewartedSmallButton()
    {
        Rewarted_button_20_coins.DOScale(1.2f, 0.5f).SetEase(Ease.OutBack);
        money.DOScale(0.8f, 0.5f).SetEase(Ease.OutBack).OnComplete(ShowRewartedMoneySmallButton);
        
    }
    
    /// <summary>
    /// Same sequence for the big button, ending in ShowRewartedMoneyBigButton.
    /// </summary>
    private void ShowRewartedBigButton()
    {
        rewarted_button.DOScale(1.2f, 0.5f).SetEase(Ease.OutBack);
        money.DOScale(0.8f, 0.5f).SetEase(Ease.OutBack).OnComplete(ShowRewartedMoneyBigButton);
    }

    void ShowRewartedMoneySmallButton()
    {
        money.DOScale(1.2f, 0.5f).SetEase(Ease.OutBack);
        money_count_text.text = string.Empty + (GameInventoryPanel.instance.money_count + GameInventoryPanel.instance.money_count_offset);
        
    }

 

    void ShowRewartedMoneyBigButton()
    {
        money.DOScale(1.2f, 0.5f).SetEase(Ease.OutBack);
        money_count_text.text = string.Empty + (GameInventoryPanel.instance.money_count + GameInventoryPanel.instance.money_count_offset);
    }

}
