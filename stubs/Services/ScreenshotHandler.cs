// Stand-in for the screenshot plug-in: only its event; no screenshot is saved here, so it is never raised.
public static class ScreenshotHandler
{
    public static event System.Action ScreenshotFinishedSaving;
}
