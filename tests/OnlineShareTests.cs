/*
 * Checks the share button. It must show the watermark, write a screenshot PNG to persistent
 * storage and pass an ACTION_SEND intent to the current Android activity. The intent's text must
 * follow the system language and the best score. Shared sets the language, the record and a 32×16
 * screen, presses share, runs 0.1 s and flattens the intent's recorded calls into a dictionary.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class OnlineShareTests : GameTest
{
    Share share;

    // Presses share on a small screen and returns what the intent given to startActivity carries.
    Dictionary<string, object> Shared(SystemLanguage language, int record)
    {
        EngineHost.systemLanguage = language; Player_statistics.best_score = record;
        EngineHost.screenWidth = 32; EngineHost.screenHeight = 16;
        My_GoogleAnalytics.Instance.events.Clear();
        share = Obj("Share").AddComponent<Share>();
        share.camera = Obj("Main Camera", null, "MainCamera").AddComponent<Camera>();
        share.watermark = Obj("watermark"); share.watermark.SetActive(false);
        share.OnShareTextWithImage("level1");
        // The watermark must be on right after the press; the other test checks that it is off
        // again after the run.
        Assert.True(share.watermark.activeSelf);
        EngineHost.Run(0.1f);
        var activity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
        // Exactly one call on the activity is allowed, and it must be startActivity with the
        // intent as its first argument.
        var start = Assert.Single(activity.calls);
        Assert.Equal("startActivity", start.Key);
        // putExtra calls are keyed by their extra name and every other call by its method name,
        // each mapped to its last argument. A repeated key would make ToDictionary throw.
        return ((AndroidJavaObject)start.Value[0]).calls.ToDictionary(c => c.Key == "putExtra" ? (string)c.Value[0] : c.Key, c => c.Value.Last());
    }

    [Fact]
    public void ShareWritesTheScreenshotAndSendsItWithTheMessage()
    {
        string path = Application.persistentDataPath + "/Screenshot.png";
        File.Delete(path);
        var intent = Shared(SystemLanguage.English, 12);
        byte[] png = File.ReadAllBytes(path);
        // These are the first four bytes of the PNG signature. Bytes 19 and 23 are the low bytes
        // of the IHDR width and height, so 32 and 16 show that the capture matches the screen
        // size.
        Assert.Equal(new byte[] { 137, 80, 78, 71 }, png.Take(4));
        Assert.Equal(32, png[19]); Assert.Equal(16, png[23]);
        Assert.Equal("android.content.Intent.ACTION_SEND", intent["setAction"]);
        Assert.Equal("image/*", intent["setType"]);
        Assert.StartsWith("My record in game #TheNinja is 12 \nTry to beat it!", (string)intent["android.content.Intent.EXTRA_TEXT"]);
        var uri = (AndroidJavaObject)intent["android.content.Intent.EXTRA_STREAM"];
        // The stream extra holds the screenshot path two constructor levels down.
        Assert.Equal(path, ((AndroidJavaObject)uri.constructorArgs[0]).constructorArgs[0]);
        Assert.False(share.watermark.activeSelf);
        Assert.Equal(new[] { "Click_Button_Share:True" }, My_GoogleAnalytics.Instance.events);
    }

    [Theory]
    [InlineData(SystemLanguage.Russian, 7, "The Ninja – отличная игра!\nМой рекорд 7!")]
    [InlineData(SystemLanguage.Belarusian, 0, "The Ninja – отличная игра!\nЕе можно найти в Google Play")]
    [InlineData(SystemLanguage.English, 0, "The Ninja - a great game.\nYou can find it in Google Play")]
    public void TheMessageFollowsTheLanguageAndTheBestScore(SystemLanguage language, int record, string start)
    {
        // Belarusian gets the Russian text. With a record of 0, the second line names the store
        // instead of giving a score.
        Assert.StartsWith(start, (string)Shared(language, record)["android.content.Intent.EXTRA_TEXT"]);
    }
}
