/*
 * Destroys its object after the length of the current layer-0 animator clip; SetText changes the
 * shown label.
 */
using UnityEngine;
using UnityEngine.UI;


public class FloatingText : MonoBehaviour {

	public Animator anim;
	public Text damageText;
	
	void OnEnable()
	{
		AnimatorClipInfo[] clipInfo = anim.GetCurrentAnimatorClipInfo(0);
		Destroy(gameObject, clipInfo[0].clip.length);
	}

	public void SetText(string text){
		damageText.text = text;
	}

}
