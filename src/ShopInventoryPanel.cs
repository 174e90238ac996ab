/*
 * Coin display and store. Awake sets a static instance so the shop panels can call UpdateInventory
 * after purchases; that call redraws the coin text and saves money_count to PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopInventoryPanel : MonoBehaviour
{
    public static ShopInventoryPanel instance { get; private set; }

    [Header("Coins count")]
    public Text money_count_text;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        LoadInventory();
    }


    void LoadInventory()
    {
		// A negative balance is reset to 0 and saved before it is displayed.
		if (PlayerInventory.money_count < 0)
		{
			PlayerInventory.money_count = 0;
			PlayerPrefs.SetInt("money_count", 0);
		}
		money_count_text.text = string.Empty + PlayerInventory.money_count;
    }
    public void UpdateInventory()
	{
		money_count_text.text = string.Empty + PlayerInventory.money_count;
		SaveInventory();
    }

	public void AddCoins()
	{
		// Adds 1000 coins and redraws the text, but they are saved only on the next
		// UpdateInventory.
		PlayerInventory.money_count += 1000;
		money_count_text.text = string.Empty + PlayerInventory.money_count;
	}

	//Save functions

	public void SaveInventory()
	{
		SaveCoinsCount();
	}
	private void SaveCoinsCount()
	{
		PlayerPrefs.SetInt("money_count", PlayerInventory.money_count);
	}
}
