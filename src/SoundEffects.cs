/*
 * Other scripts reach the bank through the static instance that Awake sets, so the bank must have
 * awoken before the first call; each public method only hands its own Inspector-filled list to
 * PlaySound, which checks the sound flag and picks the clip.
 */
using UnityEngine;

/// <summary>
/// Scene sound bank: each call plays one random clip of its list at the world origin, only while
/// sound is on.
/// </summary>
public class SoundEffects : MonoBehaviour
{
    /// <summary>
    /// Each Awake overwrites this, so with two banks loaded the last one to wake serves every call.
    /// </summary>
    public static SoundEffects instance { get; private set; }

    [Header("Arrow impacts")]
    public AudioClip[] wood_impact_sounds;
    public AudioClip[] ground_impact_sounds;
    public AudioClip[] metal_impact_sounds;

    [Header("Bonus")]
    public AudioClip[] bonus_hp_sounds;

    [Header("Enemy deaths")]
    public AudioClip[] ice_dead_sounds;
    public AudioClip[] dead_sounds;
    public AudioClip[] poison_sounds;

    [Header("Mage")]
    public AudioClip[] fireball_sounds;
    public AudioClip[] teleport_sounds;

    void Awake()
    {
        instance = this;
    }

    public void PlayWoodImpactSounds()
    {
        PlaySound(wood_impact_sounds);
    }

    public void PlayGroundImpactSounds()
    {
        PlaySound(ground_impact_sounds);
    }

    public void PlayMetalImpactSounds()
    {
        PlaySound(metal_impact_sounds);
    }

    public void PlayBonusHPSound()
    {
        PlaySound(bonus_hp_sounds);
    }

    public void PlayIceDeadSounds()
    {
        PlaySound(ice_dead_sounds);
    }

    public void PlayDeadSounds()
    {
        PlaySound(dead_sounds);
    }

    public void PlayPoisonSound()
    {
        PlaySound(poison_sounds);
    }

    public void PlayFireballSound()
    {
        PlaySound(fireball_sounds);
    }

    public void PlayTeleportSound()
    {
        PlaySound(teleport_sounds);
    }

    void PlaySound(AudioClip[] clips)
    {
        if (GlobalVariables.sound)
        {
            // Random.Range with int bounds leaves out the max, so a list of 3 clips picks index 0,
            // 1 or 2; an empty list gives index 0 and the lookup throws.
            AudioSource.PlayClipAtPoint(clips[Random.Range(0, clips.Length)], Vector3.zero);
        }
    }
}
