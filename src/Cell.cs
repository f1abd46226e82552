/*
 * Drives one shop entry for a doll skin. onLoad picks the sprite and price, then onReset shows one
 * control set (buy, confirm, equip or killUnlockText) from SkinsPanel's unlock state and the saved
 * Skin preference. Buy opens a yes/no confirmation. Yes takes the gold and appends the id to the
 * comma-separated UnlockSkin string. Equip stores the id as the current skin. Changes go to
 * EventDelegateHandler as a tag plus the id.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.Events;

namespace miritra.doll
{
	public class Cell : MonoBehaviour
	{
		public UnityAction<string,int> EventDelegateHandler;
		
		public List<Sprite> dollSpriteList;
		
		private int _id;
		
		public GameObject buyButton;
		public GameObject equipButton;
		public GameObject equipingButton;
		
		public GameObject yesButton;
		public GameObject noButton;
		
		public GameObject killUnlockText;
		
		public GameObject dollImage;
		public Text priceLabel;
		
		
		void OnEnable () 
		{
		}
		
		// Use this for initialization
		void Start () 
		{
		}
		
		// Update is called once per frame
		void Update ()
		{
			
		}
		
		public void onLoad(int id)
		{
			_id = id;
			// Modulo wraps ids past the end of the sprite list, e.g. id 7 with 5 sprites shows
			// sprite 2.
			dollImage.GetComponent<Image>().sprite = dollSpriteList[_id % dollSpriteList.Count];
			int price = SkinsPanel.getPrice(_id);
			priceLabel.text = price.ToString();
			onReset(price);
		}
		
		public void onReset(int price)
		{
			if (SkinsPanel.isUnlock(_id))
			{
				// An unlocked skin shows either the equip button or the equipped marker, depending
				// on whether the saved Skin id matches this cell.
				setEquip(PlayerPreference.GetInt("Skin", 0) == _id);
			}
			else if (price >= 0)
			{
				setBuy();
			}
			else
			{
				// A negative price lands here, so the entry shows only killUnlockText and no
				// button.
				setKillUnlock();
			}
		}
		
		private void setEquip(bool isEquiping)
		{
			buyButton.SetActive(false);
			
			yesButton.SetActive(false);
			noButton.SetActive(false);
			
			equipButton.SetActive(!isEquiping);
			equipingButton.SetActive(isEquiping);
			killUnlockText.SetActive(false);
		}
		
		private void setBuy()
		{
			buyButton.SetActive(true);
			
			yesButton.SetActive(false);
			noButton.SetActive(false);
			
			equipButton.SetActive(false);
			equipingButton.SetActive(false);
			killUnlockText.SetActive(false);
		}
		
		private void setConfirm()
		{
			buyButton.SetActive(false);
			
			yesButton.SetActive(true);
			noButton.SetActive(true);
			
			equipButton.SetActive(false);
			equipingButton.SetActive(false);
			killUnlockText.SetActive(false);
		}
		
		private void setKillUnlock()
		{
			buyButton.SetActive(false);
			
			yesButton.SetActive(false);
			noButton.SetActive(false);
			
			equipButton.SetActive(false);
			equipingButton.SetActive(false);
			killUnlockText.SetActive(false);
			killUnlockText.SetActive(true);
		}

		public void onEquip()
		{
			PlayerPreference.SetInt("Skin", _id);
			
			setEquip(true);
			
			if (EventDelegateHandler != null)
			{
				EventDelegateHandler("view", _id);
			}
		}
		
		public void onBuy()
		{
			int gold = PlayerPreference.GetInt("Gold", 0);
			// A missing id counts as price 0, so the confirmation opens for it whatever the gold.
			int price = SkinsPanel.prices.ContainsKey(_id) ? SkinsPanel.prices[_id] : 0;
			// With too little gold nothing happens and the buy button stays shown.
			if ( gold >= price)
			{
				setConfirm();
				
				if (EventDelegateHandler != null)
				{
					EventDelegateHandler("view", _id);
				}	
			}	
		}
			
		public void onYes()
		{
			int price = SkinsPanel.getPrice(_id);
			// Gold is clamped at zero rather than going negative.
			PlayerPreference.SetInt("Gold", Mathf.Max(0, PlayerPreference.GetInt("Gold", 0) - price));
			
			// The unlock check stops the id being appended twice; e.g. UnlockSkin "0" becomes
			// "0,3" after buying id 3.
			if (!SkinsPanel.isUnlock(_id))
			{
				string skins = PlayerPreference.GetString("UnlockSkin", string.Empty) + "," + _id.ToString();
				PlayerPreference.SetString("UnlockSkin", skins);
			}	
			
			if (EventDelegateHandler != null)
			{
				EventDelegateHandler("gold", _id);
			}
			
			// A newly bought skin is shown as equippable, not equipped; onEquip must run to select
			// it.
			setEquip(false);
		}
		
		public void onNo()
		{
			setBuy();
		}
	}
}
