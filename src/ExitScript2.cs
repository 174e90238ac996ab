/*
 * Handles Escape on the menu screen in two steps: the first press hides the play, info, settings,
 * shop and statistics panels, plays the coin panel's closing animation and shows the exit panel; a
 * second press calls MainMenu.Instance.Exit.
 */
using UnityEngine;

public class ExitScript2 : MonoBehaviour {
    public GameObject PlayPanel;
    public GameObject InfoPanel;
    public GameObject SettingsPanel;
    public GameObject ExitPanel;
    public GameObject StatisticPanel;
    public GameObject BuyCoin;
    public GameObject Shop;
    bool exit_bool;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (!exit_bool)
            {
                PlayPanel.SetActive(false);
                InfoPanel.SetActive(false);
                SettingsPanel.SetActive(false);
                BuyCoin.GetComponent<Animator>().Play("morecoinsend"); ;
                ExitPanel.SetActive(true);
                this.Shop.SetActive(false);
                StatisticPanel.SetActive(false);
                exit_bool = true;
            }
            else
            {
                MainMenu.Instance.Exit();
            }
        }
    }

    /// <summary>
    /// Clears the flag, so the next Escape opens the exit panel again instead of quitting.
    /// </summary>
    public void ResetExitBool()
    {
        exit_bool = false;

    }
}
