/*
 * Sells four extra bag slots for gems in a dialog; confirming either charges gems and refreshes
 * the inventory or shows a notice, and both buttons destroy the dialog.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class BuySlotBag : MonoBehaviour
{
	int price;
	public Text textPrice;
	
	public SystemInventoryController _Inventory;
	void Awake ()
	{
		SetTextPrice();
	}
	void SetTextPrice(){
		// Example: 48 slots gives (48-40)/4+1 = 3, a price of 300; the price reaches the 500 cap
		// at 56 slots.
		price = 100*(((int)GameManager.totalSlotBag - 40)/4 + 1);
		if(price >= 500){
			price = 500;
		}

		textPrice.text = price.ToString();
	}

	public void OnclickOK(){
		if((int)GameManager.totalGem >= price){
				GameManager.totalGem = (ObscuredInt)((int)GameManager.totalGem - price);
				GameManager.progressSpendGemEvent =(ObscuredInt)((int)GameManager.progressSpendGemEvent + price);
					GameManager.totalSlotBag = (ObscuredInt)((int)GameManager.totalSlotBag+4);
					_Inventory.SettextNumberItem();
					_Inventory.checkBoxSlot();
				GameManager.LogSpendCurrency("BuySlotBag", "Gem", price);
				
			}

			else{
				_Inventory.ShowNoti(13,0);
			}
		
		Destroy(this.gameObject);
	}
	public void OnclickNo(){
		Destroy(this.gameObject);
	}
}
