/*
 * A shop row for one costume of one character, persisted in PlayerPrefs. Owned costumes are kept
 * as a ;-joined list under clothes:buy:<character>, and the worn one under
 * clothes:wear:<character>, the key PeppaGame.Start reads for Peppa's skin. BtnListener buys while
 * the price button is showing and otherwise wears the costume. Update recomputes every control's
 * visibility from PlayerPrefs each frame, so a purchase or a change of costume shows on the next
 * frame.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
public class ShopClothes : MonoBehaviour {

	public enum Clothes
	{
		costume1,
		costume2,
		costume3,
		costume4
	}
	public  enum ClothesFor
	{
		Peppa,
		Dji
	}
	public Clothes clothes;
	public ClothesFor clothesFor;
	public int Price;
	public Button Btn;
	public Button Checkbox;
	public Image Checkmark;
	public Text BtnText;
	public GameObject NotEnoughMoneyWindow;
	// Use this for initialization
	void Start () 
	{
	
	}
	public void BtnListener()
	{
		if(Btn.gameObject.activeSelf)
		{
			BuyClothes();
		}else
		{
			WearClothes();
		}
	}
	void BuyClothes()
	{
		if (Price <= PlayerPrefs.GetInt("Coin"))
		{
			string clothes = PlayerPrefs.GetString("clothes:buy:"+clothesFor);
			// Appends with a leading separator. Starting empty, buying costume1 and then costume3
			// stores ";costume1;costume3", whose split yields an empty entry that matches no
			// costume.
			clothes = clothes + ";" + this.clothes;
			PlayerPrefs.SetString("clothes:buy:"+clothesFor, clothes);

			PlayerPrefs.SetInt("Coin", PlayerPrefs.GetInt("Coin") - Price);
			PlayerPrefs.Save();
		} else
		{
			NotEnoughMoneyWindow.SetActive(true);
		}
	}
	void WearClothes()
	{
		PlayerPrefs.SetString("clothes:wear:"+clothesFor, clothes.ToString());
	}
	void Update()
	{
		string clothes = PlayerPrefs.GetString("clothes:buy:"+clothesFor);
		string wearClothes = PlayerPrefs.GetString("clothes:wear:"+clothesFor);
		string[] split = clothes.Split(new char[]{';'});
		bool clothesIsAviable = false;
		foreach(string s in split)
		{
			if(s == this.clothes.ToString())
				clothesIsAviable = true;
		}
			// Sets the owned layout first: the checkbox is shown, with the checkmark only when
			// this costume is worn; the block below overrides this when the costume is not owned.
			if(wearClothes == this.clothes.ToString())
			{
				Checkbox.gameObject.SetActive(true);
				Checkmark.gameObject.SetActive(true);
				Btn.gameObject.SetActive(false);
			
			}else
			{
				Checkbox.gameObject.SetActive(true);
				Checkmark.gameObject.SetActive(false);
				Btn.gameObject.SetActive(false);
				
			}
		// Not owned: show the price button, clickable only when Coin covers Price, and hide the
		// checkbox.
		if(!clothesIsAviable)
		{
			if (Price <= PlayerPrefs.GetInt("Coin"))
			{
				Btn.interactable = true;
			}else
			{
				Btn.interactable = false;
			}
			Checkbox.gameObject.SetActive(false);
			Btn.gameObject.SetActive(true);
			BtnText.text = Price.ToString();
		}else
		{
			Btn.gameObject.SetActive(false);
		}

	}

}
