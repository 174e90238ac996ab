using UnityEngine;

/// <summary>
/// The player figure in the shop. Every bow and helmet hangs on it, indexed by id, and only the
/// equipped ones are shown.
/// </summary>
public class EquipOnPlayer : MonoBehaviour
{
    public GameObject[] bows;
    public GameObject[] helmets;

    public void SpawnBow()
    {
        for (int i = 0; i < bows.Length; i++)
        {
            bows[i].SetActive(i == PlayerInventory.current_bow_id);
        }
    }

    public void SpawnHat()
    {
        for (int i = 0; i < helmets.Length; i++)
        {
            helmets[i].SetActive(i == PlayerInventory.current_helmet_id);
        }
    }
}
