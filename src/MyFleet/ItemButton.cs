/*
 * A clickable tile in an item menu that previews its item, offers purchase when not owned and
 * shows its owned and selected state.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace MyFleet
{
	public class ItemButton : MonoBehaviour, IPointerClickHandler	
	{
		[HideInInspector]
		public ItemMenu itemMenu;

		[HideInInspector]
		public string itemName;

		[HideInInspector]
		public int itemIndex;
		
		private bool isAcquired = false;

		public bool IsAcquired
		{
			get
			{
				return this.isAcquired;
			}

			// The setters redraw the owned icon and frame at once, which needs itemMenu already
			// set.
			set
			{
				this.isAcquired = value;
				UpdateStatus();
			}
		}

		private bool isSelected = false;

		public bool IsSelected
		{
			get
			{
				return this.isSelected;
			}

			set
			{
				this.isSelected = value;
				UpdateStatus();
			}
		}

		public void OnPointerClick(PointerEventData data)
		{

			if (isAcquired)
			{

				// The second argument tells the menu whether the item is owned.
				itemMenu.SetItem(this.itemName, true);
				itemMenu.DisableBuyButton();
			}
			else
			{
				itemMenu.SetItem(this.itemName, false);
				itemMenu.EnableBuyButton(this.itemIndex);
			}

			// The previous button is deselected first so only one tile shows the selected frame.
			if (itemMenu.selectedButton)
			{
				itemMenu.selectedButton.IsSelected = false;
			}

			this.IsSelected = true;

			itemMenu.selectedButton = this;
		}

		public Image frame;

		public GameObject ownedIcon;

		public void SetContent(string itemName, Sprite image, bool acquired)
		{
			this.itemName = itemName;
			// Expects a child at Mask/Image holding an Image component.
			this.transform.Find("Mask/Image").GetComponent<Image>().sprite = image;
		}

		private void UpdateStatus()
		{
			if(this.isAcquired)
			{
				this.ownedIcon.SetActive(true);
			}
			else
			{
				this.ownedIcon.SetActive(false);
			}

			if(this.isSelected)
			{
				this.frame.sprite = this.itemMenu.selectedFrameSprite;
			}
			else
			{
				this.frame.sprite = this.itemMenu.normalFrameSprite;
			}
		}
	}
}
