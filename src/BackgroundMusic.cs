using UnityEngine;

/// <summary>
/// Persistent music player: the first instance survives scene loads, and later copies destroy
/// themselves.
/// </summary>
public class BackgroundMusic : MonoBehaviour
{
    public static BackgroundMusic Instance { get; private set; }

    public AudioSource audio;

    void Awake()
    {
        if (!Instance)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public void PlayMusic()
    {
        audio.Play();
    }

    public void StopMusic()
    {
        audio.Stop();
    }
}
