using UnityEngine;

/// <summary>
/// The first round: it ends with the first kill, and the flag is saved for the start-up load in
/// MainMenu.
/// </summary>
public class Tutorial : MonoBehaviour
{
    public static Tutorial instance { get; private set; }

    void Awake()
    {
        instance = this;
    }

    public void EnemyDead()
    {
        GlobalVariables.tutorial_is_completed = true;
        PlayerPrefs.SetInt("tutorial_is_completed", 1);
    }
}
