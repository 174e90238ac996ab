/*
 * Sets up the player's single protective skill, chosen by
 * PlayerInventory.current_protective_skill, and drives its cooldown display. Values 0 and 3 use
 * the energy shield, 1 and 4 the bow shield and 2 and 5 the flying shield, with 3 to 5 the
 * reflecting versions; any other value shows no skill button. Shield1 and Shield2 activate a
 * shield and lock it, and the matching ...Deactivated method unlocks it after its reload time,
 * each step animated on a radial fill image.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PlayerSkills : MonoBehaviour
{
    
    public EnergyShield energy_shield;
    public BowShield bow_shield;
    public FlyingShield flying_shield;

    private bool is_flying_shield_reload;

    [Header("energy_shield")]
    public float energy_shield_reload_time;
    public Image energy_shield_reload_img;
    public Image energy_shield_icon;
    public Sprite energy_shield_reflecting_sprite;

    [Header("bow_shield")]
    public float bow_shield_reload_time;
    public Image bow_shield_reload_img;
    public Image bow_shield_icon;
    public Sprite bow_shield_reflecting_sprite;


    [Header("flying_shield")]
    public Image flying_shield_reload_img;
    public Image flying_shield_icon;
    public Sprite flying_shield_reflecting_sprite;

    public GameObject energy_shield_bt;
    public GameObject bow_shield_bt;
    public GameObject flying_shield_bt;

    public Color32 deactive_color;
    /// <summary>
    /// Tint of the reload image while a shield is up; it turns white for the cooldown.
    /// </summary>
    public Color32 wail_color;

    public RectTransform SkillsPanel;
    // Use this for initialization
    void Start()
    {
        // When player_potision is false the panel is mirrored horizontally with a scale of (-1,
        // 1).
        if (!GlobalVariables.player_potision)
        {
            SkillsPanel.localScale = new Vector2(-1, 1);
        }

        // All three buttons start hidden, so at most one is shown by the branches below.
        energy_shield_bt.SetActive(false);
        bow_shield_bt.SetActive(false);
        flying_shield_bt.SetActive(false);

        if (PlayerInventory.current_protective_skill == 0 || PlayerInventory.current_protective_skill == 3)
        {
            energy_shield_bt.SetActive(true);
            energy_shield.gameObject.SetActive(true);

            if (PlayerInventory.current_protective_skill == 3)
            {
                energy_shield.MakeReflecting();
                energy_shield_reload_time = 7;
                energy_shield_icon.sprite = energy_shield_reflecting_sprite;
            }
        }
        else if (PlayerInventory.current_protective_skill == 1 || PlayerInventory.current_protective_skill == 4)
        {
            bow_shield_bt.SetActive(true);
            bow_shield.gameObject.SetActive(true);

            if (PlayerInventory.current_protective_skill == 4)
            {
                bow_shield.MakeReflecting();
                bow_shield_reload_time = 12;
                bow_shield_icon.sprite = bow_shield_reflecting_sprite;
            }
        }
        else if (PlayerInventory.current_protective_skill == 2 || PlayerInventory.current_protective_skill == 5)
        {
            flying_shield_bt.SetActive(true);
            flying_shield.gameObject.SetActive(true);

            if (PlayerInventory.current_protective_skill == 5)
            {
                flying_shield_icon.sprite = flying_shield_reflecting_sprite;
            }

        }
    }

    /// <summary>
    /// True while the energy shield is ready; cleared on activation and set again by the delayed
    /// call in EnergyShieldDeactivated.
    /// </summary>
    private bool is_energy_shield_reload = true;
    public void Shield1()
    {
        // Ignored while the shield is up or cooling down. The reload image starts full and drains
        // to empty over the shield's life_time, e.g. a life_time of 5 empties it in 5 seconds.
        if (!energy_shield.is_active && is_energy_shield_reload)
        {
            energy_shield.Activate();
            is_energy_shield_reload = false;

            energy_shield_icon.color = deactive_color;
            energy_shield_reload_img.fillAmount = 1;
            energy_shield_reload_img.color = wail_color;

            energy_shield_reload_img.DOFillAmount(0, energy_shield.life_time).SetEase(Ease.Linear);

        }
    }

    /// <summary>
    /// Starts the cooldown: the image refills from 0 to 1 over energy_shield_reload_time, the ready
    /// flag is set after the same delay, and the icon turns white when the fill ends.
    /// DOVirtual.DelayedCall ignores Time.timeScale by default while the fill tween follows it, so
    /// the two stay in step only while time runs normally.
    /// </summary>
    public void EnergyShieldDeactivated()
    {
        DOVirtual.DelayedCall(energy_shield_reload_time, () =>
        {
            is_energy_shield_reload = true;
        });

        energy_shield_reload_img.color = Color.white;

        energy_shield_reload_img.DOFillAmount(1, energy_shield_reload_time).SetEase(Ease.Linear).
            OnComplete(() => { energy_shield_icon.color = Color.white; });

    }

    private bool is_bow_shield_reload = true;
    public void Shield2()
    {
        if (!bow_shield.is_active && is_bow_shield_reload)
        {
            bow_shield.Activate();
            is_bow_shield_reload = false;

            bow_shield_icon.color = deactive_color;
            bow_shield_reload_img.fillAmount = 1;
            bow_shield_reload_img.color = wail_color;

            bow_shield_reload_img.DOFillAmount(0, bow_shield.life_time).SetEase(Ease.Linear);

        }
    }

    /// <summary>
    /// Same cooldown as EnergyShieldDeactivated, using bow_shield_reload_time, which the reflecting
    /// bow shield sets to 12.
    /// </summary>
    public void BowShieldDeactivated()
    {
        DOVirtual.DelayedCall(bow_shield_reload_time, () =>
        {
            is_bow_shield_reload = true;
        });

        bow_shield_reload_img.color = Color.white;

        bow_shield_reload_img.DOFillAmount(1, bow_shield_reload_time).SetEase(Ease.Linear).
            OnComplete(() => { bow_shield_icon.color = Color.white; });
    }


    /// <summary>
    /// While the flying shield is active, a press changes its direction. Otherwise the icon dims
    /// and the reload image drains over flying_shield.reload_time, after which the icon turns white
    /// and the image returns to full and white.
    /// </summary>
    public void Shield3()
    {
        if (flying_shield.is_active) { flying_shield.ChangeDirection(); }
        else
        {
            flying_shield_icon.color = deactive_color;
            flying_shield_reload_img.fillAmount = 1;
            flying_shield_reload_img.color = wail_color;

            flying_shield_reload_img.DOFillAmount(0, flying_shield.reload_time).SetEase(Ease.Linear).
                OnComplete(()=> {

                    flying_shield_icon.color = Color.white;

                    flying_shield_reload_img.fillAmount = 1;
                    flying_shield_reload_img.color = Color.white;
                });

  

        }
    }
}
