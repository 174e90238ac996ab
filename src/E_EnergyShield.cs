using DG.Tweening;
using UnityEngine;

/// <summary>
/// The mage's shield: while up it stops the player's arrows, or sends them back once made
/// reflecting. It stays up for life_time seconds from Activate.
/// </summary>
public class E_EnergyShield : MonoBehaviour
{
    public float life_time;
    public bool is_active;

    public ParticleSystem collition_effect, collition_effect_2;
    public AudioClip[] impact_sounds;
    public Collider2D shield_coll;

    public bool is_reflects_arrows;
    public Sprite reflecting_sprite;

    private Rigidbody2D other_rgb;

    public void SetLifeTime(float time)
    {
        life_time = time;
    }

    public void MakeReflecting()
    {
        GetComponent<SpriteRenderer>().sprite = reflecting_sprite;
        is_reflects_arrows = true;
    }

    public void Activate()
    {
        transform.DOScale(1f, 0.3f).SetEase(Ease.OutBack);
        is_active = true;
        shield_coll.enabled = true;
        // Invoke rather than a tween, so the timer goes with the mage when it is destroyed.
        Invoke("Deactivate", life_time);
    }

    /// <summary>
    /// The collider stays on until the shrink tween finishes, as on the player's EnergyShield.
    /// </summary>
    public void Deactivate()
    {
        CancelInvoke("Deactivate");
        is_active = false;
        transform.DOScale(0f, 0.3f).SetEase(Ease.InBack).OnComplete(() => { shield_coll.enabled = false; });
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Arrow")
        {
            CollideWithArrow(other);
            return;
        }
    }

    /// <summary>
    /// The arrow's Rigidbody2D is on its parent, the arrow root.
    /// </summary>
    void CollideWithArrow(Collider2D other)
    {
        if (GlobalVariables.sound)
        {
            AudioSource.PlayClipAtPoint(impact_sounds[Random.Range(0, impact_sounds.Length)], Vector3.zero);
        }

        if (is_reflects_arrows)
        {
            Instantiate(collition_effect_2, other.transform.position, other.transform.rotation);
            other_rgb = other.transform.parent.GetComponent<Rigidbody2D>();
            other_rgb.velocity = -other_rgb.velocity * Random.Range(0.9f, 1.1f);
        }
        else
        {
            Instantiate(collition_effect, other.transform.position, other.transform.rotation);
            Destroy(other.transform.parent.gameObject);
        }
    }
}
