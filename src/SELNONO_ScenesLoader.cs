using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Persistent scene loader: the first instance survives scene loads, and later copies destroy
/// themselves.
/// </summary>
public class SELNONO_ScenesLoader : MonoBehaviour
{
    public static SELNONO_ScenesLoader Instance { get; private set; }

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

    /// <summary>
    /// The flag that callers pass does not change how the scene is loaded.
    /// </summary>
    public void Load_Scene(string name, bool b)
    {
        SceneManager.LoadScene(name);
    }
}
