using UnityEngine;

/// <summary>
/// Escape hands off to the main UI controller's exit.
/// </summary>
public class ExitScript : MonoBehaviour {

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            
            Main_UI_Button_Controller.Instance.Exit_This_Game();
        }
    }
}
