/*
 * On start this hides the small banner and shows the main panel, and Back_bt loads the Main scene.
 */
using UnityEngine;

public class Scene0Controller : MonoBehaviour {

	public GameObject main_Panel;
	public GameObject shop_panel;

	void Start () {
		Start_Admob.Instance.Hide_Small_Baner();
		main_Panel.SetActive (true);

	}

	public void Play_bt(){
	}

	public void Back_bt(){
		SELNONO_ScenesLoader.Instance.Load_Scene ("Main", true);
	}


}
