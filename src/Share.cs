/*
 * Shares a screenshot and a text through an Android send intent. OnShareTextWithImage shows the
 * watermark, builds a message from the best score and the device language, reports the click to
 * analytics and starts ShareScreenshot. ShareScreenshot renders the assigned camera into a
 * screen-sized texture, saves it as a PNG in persistent storage, attaches the file to the intent
 * if it exists, starts the activity and hides the watermark again. The watermark therefore stays
 * on from the share request until the intent is sent.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class Share : MonoBehaviour {

	string message;
    public GameObject watermark;
    public Camera camera; 

	public void OnEnable()
	{
		ScreenshotHandler.ScreenshotFinishedSaving += ScreenshotSaved;
	}  

	private void OnDisable()
	{
		ScreenshotHandler.ScreenshotFinishedSaving -= ScreenshotSaved;
	}

	private void ScreenshotSaved(){
	}

    IEnumerator ShareScreenshot()
    {
        // Capture starts at the end of the frame in which the share was requested.
        yield return new WaitForEndOfFrame();

        RenderTexture rt = new RenderTexture(Screen.width, Screen.height, 24);

        // The camera renders into rt instead of the screen, and targetTexture is cleared afterward
        // so the camera draws to the screen again.
        camera.targetTexture = rt;

        Texture2D screenShot = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);

        camera.Render();

        // ReadPixels copies from the active render texture, so rt has to be active here; the Rect
        // covers the whole screen-sized image.
        RenderTexture.active = rt;
        screenShot.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);

        camera.targetTexture = null;

        RenderTexture.active = null;
        // Both temporary textures are destroyed once the PNG bytes are taken.
        Destroy(rt);
        byte[] bytes = screenShot.EncodeToPNG();
        Destroy(screenShot);
        // The file name is the same every time, so each share overwrites the previous screenshot.
        string path = Application.persistentDataPath + "/Screenshot.png";
        File.WriteAllBytes(path, bytes);

        yield return new WaitForEndOfFrame();

        //===============
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
        intentObject.Call<AndroidJavaObject>("setType", "image/*");
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), "The Spearman");
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TITLE"), "The Spearman");
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), message);

        AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
        AndroidJavaClass fileClass = new AndroidJavaClass("java.io.File");
        AndroidJavaObject fileObject = new AndroidJavaObject("java.io.File", path);
        AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("fromFile", fileObject);
        // The image is attached only if the file was written; otherwise the text is sent alone.
        if (File.Exists(path))
        {
            Debug.Log("File.Exists");
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);
        }
        else
        {
            Debug.Log("File null");
        }

        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");

        currentActivity.Call("startActivity", intentObject);

        watermark.SetActive(false);
    }

    public void OnShareTextWithImage(string scene)
    {

        Debug.Log("Media Share");
        watermark.SetActive(true);

        string url = "https://ninja-game.example/download";
        int record = Player_statistics.best_score;
        // Russian, Ukrainian and Belarusian systems get a Russian-language message, and every
        // other language gets English.
        if (Application.systemLanguage == SystemLanguage.Russian || Application.systemLanguage == SystemLanguage.Ukrainian || Application.systemLanguage == SystemLanguage.Belarusian)
        {
            // A best score of 0 or below selects the message without a record.
            if (record > 0)
            {
                message = "The Ninja – отличная игра!" + "\nМой рекорд " + record + "!" + " \n" + url + " \n" + "#TheNinja";
            }
            else {
                message = "The Ninja – отличная игра!" + "\nЕе можно найти в Google Play" + " \n" + url + " \n" + "#TheNinja";
            }      		   	
		} else {
            if (record > 0)
            {
                message = "My record in game #TheNinja is " + record + " \n" + "Try to beat it!" + " \n" + url;

            }
            else
            {
                message = "The Ninja - a great game." + "\nYou can find it in Google Play" + " \n" + url;
            }   
		}

        Debug.Log("message = " + message);
		// Analytics receives true only for the scene named level1.
		if (scene == "level1")
            My_GoogleAnalytics.Instance.Click_Button_Share(true);
		else
            My_GoogleAnalytics.Instance.Click_Button_Share(false);

		StartCoroutine (ShareScreenshot ());


	}


}
