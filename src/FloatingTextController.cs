using UnityEngine;

/// <summary>
/// Keeps the scene's canvas that floating texts are put under.
/// </summary>
public class FloatingTextController : MonoBehaviour
{
    private static GameObject canvas;

    /// <summary>
    /// Looks the canvas up by name; call it when a scene starts, since the old one went with its
    /// scene.
    /// </summary>
    public static GameObject GetCanvas()
    {
        canvas = GameObject.Find("Canvas");
        return canvas;
    }
}
