/*
 * A shop row for a stackable item counted in PlayerPrefs under StringKey. Buy adds CountProduct
 * per purchase: BuyForCash items are credited with no coin check, while coin items need Price <=
 * Coin and deduct the price. Update shows the stored count each frame and, for coin items, enables
 * the button only when the player can afford it.
 */
using UnityEngine;
using UnityEngine.UI;
public class ShopItem : MonoBehaviour {

	public bool BuyForCash;
	public int CountProduct;
	public Text PriceText;
	public int Price;
	public Button BtnBuy;
	public Text CountItem;
	public string StringKey;


	// Use this for initialization
	void Start ()
	{
		if(BuyForCash)
		{
			// Cash prices get a $ prefix; coin prices show as the bare number.
			PriceText.text = "$"+Price.ToString();

		}else
		{
			PriceText.text = Price.ToString();
		}
	
	}

	public void Buy()
	{

		if(BuyForCash)
		{
			PlayerPrefs.SetInt(StringKey, PlayerPrefs.GetInt(StringKey) + CountProduct);
			return;
		}else
		{
			if(Price <= PlayerPrefs.GetInt("Coin"))
			{
				PlayerPrefs.SetInt(StringKey, PlayerPrefs.GetInt(StringKey) + CountProduct);
				PlayerPrefs.SetInt("Coin", PlayerPrefs.GetInt("Coin") - Price);
			}
		}
		PlayerPrefs.Save();
	}

	// Update is called once per frame
	void Update () {
		CountItem.text = PlayerPrefs.GetInt(StringKey).ToString();
		if(!BuyForCash)
		{
			if(Price <= PlayerPrefs.GetInt("Coin"))
			{
				BtnBuy.interactable = true;

			}else
			{
				BtnBuy.interactable = false;

			}
		}
	}
}
