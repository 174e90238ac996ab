/*
 * Keeps one background sprite alive across scene loads and cycles it through a saved index. The
 * first instance survives loads and becomes instance, and later copies destroy themselves in
 * Awake. GlobalVariables.background_id selects the sprite, with 0 meaning none, and
 * ChangeBackground advances it, saves it to PlayerPrefs and redraws.
 */
using UnityEngine;

public class Background : MonoBehaviour
{
    public static Background instance;

    public SpriteRenderer sprite_renderer;
    public Sprite [] background_sprites;
    /// <summary>
    /// Static, so it outlives scene loads and records that a Background already exists.
    /// </summary>
    static bool created;
    void Awake()
    {
        if (!created)
        {
            DontDestroyOnLoad(this.gameObject);
            created = true;
            instance = this;
        }
        else
        {
            Destroy(this.gameObject);
        }
    }

    // Shows the background_id that the start-up load read from PlayerPrefs.
    void Start() {
        SetBackground();
    }

    public void ChangeBackground() {
        GlobalVariables.background_id++;
        // The index runs from 0 to background_sprites.Length; with four sprites it goes 1, 2, 3,
        // 4, then 5 wraps to 0.
        if(GlobalVariables.background_id > background_sprites.Length) {
            GlobalVariables.background_id = 0;
        }
        PlayerPrefs.SetInt("background_id",GlobalVariables.background_id);
        SetBackground();
    }

    public void SetBackground() {
        // Narrow screens such as 4:3 (1.33) are raised by 2 units and scaled by 1.15; wider
        // screens are left unchanged.
        if((float)Screen.width/Screen.height <= 1.37f) {
            transform.position = new Vector3(0,2,0);
            transform.localScale = new Vector3(1.15f,1.15f,0);
        }
        if(sprite_renderer == null) {
            sprite_renderer = GetComponent<SpriteRenderer>();
        }
        // 0 clears the sprite, and 1 to 4 index the array from zero, so id 1 shows the first
        // sprite.
        if(GlobalVariables.background_id == 0) {
            sprite_renderer.sprite = null;
        } else if(GlobalVariables.background_id == 1) {
            sprite_renderer.sprite = background_sprites[GlobalVariables.background_id -1];
        } else if(GlobalVariables.background_id == 2) {
            sprite_renderer.sprite = background_sprites[GlobalVariables.background_id -1];
        } else if(GlobalVariables.background_id == 3) {
            sprite_renderer.sprite = background_sprites[GlobalVariables.background_id - 1];
        } else if(GlobalVariables.background_id == 4) {
            sprite_renderer.sprite = background_sprites[GlobalVariables.background_id - 1];
        }
    }
}
