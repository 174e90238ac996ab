/*
 * A sphere that blocks enemy arrows the same way the bow shield does, but with no timer or hit
 * points. At Start it becomes reflecting when PlayerInventory.current_protective_skill is 5.
 * Otherwise e_arrow hits destroy the arrow's parent object. Either way the sprite flashes white
 * for 0.2 seconds, and a random impact clip plays if sound is on.
 */
using DG.Tweening;
using UnityEngine;

public class EnergyBall : MonoBehaviour
{

    public ParticleSystem collition_effect, collition_effect_2;
    public AudioClip[] impact_sounds;
    SpriteRenderer spr;


    public bool is_reflects_arrows;
    public Sprite reflecting_sprite;
    private Rigidbody2D other_rgb;
    // Start is called before the first frame update
    void Start()
    {
        spr = GetComponent<SpriteRenderer>();

        if (PlayerInventory.current_protective_skill == 5)
        {
            spr.sprite = reflecting_sprite;
            is_reflects_arrows = true;
        }

    }

  

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "e_arrow")
        {
            CollideWithArrow(other);
            return;
        }

    }

    void CollideWithArrow(Collider2D other)
    {
        spr.color = Color.white;
        if (is_reflects_arrows)
        {

            Instantiate(collition_effect_2, other.transform.position, other.transform.rotation);
            other_rgb = other.transform.parent.GetComponent<Rigidbody2D>();
            // The velocity of the arrow's parent body is reversed, with a random speed factor of
            // 0.9 to 1.1.
            other_rgb.velocity = -other_rgb.velocity * Random.Range(0.9f, 1.1f);
        }
        else
        {
            Instantiate(collition_effect, other.transform.position, other.transform.rotation);
            Destroy(other.transform.parent.gameObject);
        }

        Invoke("ResetColor", 0.2f);
        if (GlobalVariables.sound)
        {
            AudioSource.PlayClipAtPoint(impact_sounds[Random.Range(0, impact_sounds.Length)], Vector3.zero);
        }
    }

    void ResetColor()
    {

        spr.color = new Color32(255, 255, 255, 168);

    }
}
