/*
 * A timed shield that grows in, blocks or reflects enemy arrows, and shrinks away after life_time
 * seconds, animated with DOTween. Activate enables the collider and schedules Deactivate.
 * Deactivate disables the collider and, for the player's shield, tells PlayerSkills. Only
 * colliders tagged e_arrow are handled: the arrow's parent object is destroyed, or its velocity is
 * reversed when reflecting.
 */
using DG.Tweening;
using UnityEngine;

public class BowShield : MonoBehaviour
{
    public float life_time;
    public bool is_active;

    public bool is_player_shield;
    public PlayerSkills playe_skills;

    public ParticleSystem collition_effect, collition_effect_2;
    public AudioClip [] impact_sounds;
    SpriteRenderer spr;


    public bool is_reflects_arrows;
    public Sprite reflecting_sprite;

    private Rigidbody2D other_rgb;


    void Awake()
    {
        spr = GetComponent<SpriteRenderer>();
    }

    public void MakeReflecting()
    {
        spr.sprite = reflecting_sprite;
        is_reflects_arrows = true;
        // The extra 2 seconds count only if this runs before Activate, which reads life_time when
        // it schedules Deactivate.
        life_time += 2f;
    }

    public void Activate()
    {
        GetComponent<PolygonCollider2D>().enabled = true;
        transform.DOScale(1f, 0.3f).SetEase(Ease.OutBack);
        is_active = true;
        DOVirtual.DelayedCall(life_time, ()=> { Deactivate(); });
    }

    public void Deactivate()
    {
        GetComponent<PolygonCollider2D>().enabled = false;
        is_active = false;
        transform.DOScale(0f, 0.3f).SetEase(Ease.InBack);
        if (is_player_shield)
        {
            playe_skills.BowShieldDeactivated();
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

    /// <summary>
    /// The shield flashes opaque white, then returns to semi-transparent after 0.2 seconds via
    /// ResetColor.
    /// </summary>
    void CollideWithArrow(Collider2D other)
    {
        spr.color = Color.white;
        if (is_reflects_arrows)
        {

            Instantiate(collition_effect_2, other.transform.position, other.transform.rotation);
            other_rgb = other.transform.parent.GetComponent<Rigidbody2D>();
            // Reflection reverses the velocity of the arrow's parent body and scales it by 0.9 to
            // 1.1, so (-8, 0) leaves at about (8, 0).
            other_rgb.velocity = -other_rgb.velocity * Random.Range(0.9f, 1.1f);
        } else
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

        // The resting colour is white at alpha 168 of 255.
        spr.color = new Color32(255, 255, 255, 168);

    }

    void hm()
    {
        Deactivate();
    }
}
