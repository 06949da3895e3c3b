/*
 * Runs a horizontal menu of liveries or stickers that can be bought for the active aircraft. Init
 * runs once; it loads ownership flags from PlayerPrefs, keyed by sprite name, and builds one
 * button per sprite by cloning the first button. EnableBuyButton records the chosen index in
 * itemToBuy and moves the buy button next to that button. Revert asks for confirmation when that
 * item is unowned and affordable, and otherwise closes the panel and reverts the preview.
 * ConfirmBuy marks the item owned, saves the temporary livery, subtracts coins and closes.
 */
using UnityEngine;
using System.Collections.Generic;

namespace MyFleet
{
    public class ItemMenu : MyFleetMenu
    {
        public enum ItemType { Livery, Sticker }

        /// <summary>
        /// Set in Init according to itemType; a later initialized menu of the same type replaces
        /// the reference.
        /// </summary>
        public static ItemMenu liveryInstance;
        public static ItemMenu stickerInstance;

        public ItemType itemType;

        public BuyItemButton buyButton;
        public Transform firstButton;

        public Sprite normalFrameSprite, selectedFrameSprite;

        public List<Sprite> items;
        /// <summary>
        /// Parallel to items: entry i is true when PlayerPrefs holds 1 under items[i].name.
        /// </summary>
        [HideInInspector] public bool[] itemAcquired;
        [HideInInspector] public ItemButton selectedButton;
        private ItemButton[] allButtons;
        /// <summary>
        /// Index into items and allButtons of the item waiting to be bought; -1 means none, which
        /// makes Revert just close the panel.
        /// </summary>
        public int itemToBuy = -1;

        /// <summary>
        /// Lets Init run its setup only once, even when it is called again after Awake.
        /// </summary>
        private bool initialized = false;
        /// <summary>
        /// Offset of the buy button from the first item button in the scene layout, reused so the
        /// buy button keeps the same relative spot beside any chosen item.
        /// </summary>
        private Vector3 buyButtonOffset;

        private void Awake()
        {
            base.Awake();
            Init();
            // Zeroes the vertical local position of the child named Content, keeping x and z.
            Transform content = ASUtility.RecursiveSearch(transform, "Content");
            RectTransform contentRect = content.GetComponent<RectTransform>();
            Vector3 temp = contentRect.localPosition;
            temp.y = 0f;
            contentRect.localPosition = temp;
        }

        public void Init()
        {
            if (initialized) return;

            if (itemType == ItemType.Livery) liveryInstance = this;
            else if (itemType == ItemType.Sticker) stickerInstance = this;

            initialized = true;
            buyButton.GetComponent<BuyItemButton>().itemMenu = this;
            buyButton.gameObject.SetActive(false);
            // Taken before any clone is positioned, so it reflects the scene layout.
            buyButtonOffset = buyButton.GetComponent<Transform>().localPosition - firstButton.localPosition;

            int numButtons = items.Count;

            itemAcquired = new bool[numButtons];
            for (int i = 0; i < items.Count; i++)
                itemAcquired[i] = PlayerPrefs.GetInt(items[i].name, 0) == 1;

            allButtons = new ItemButton[numButtons];
            for (int i = 0; i < numButtons; i++)
            {
                // Index 0 uses the existing button; every other index gets a copy of it under the
                // same parent.
                if (i == 0)
                {
                    allButtons[0] = firstButton.GetComponent<ItemButton>();
                }
                else
                {
                    ItemButton newButton = Object.Instantiate(firstButton, firstButton.position, Quaternion.identity, firstButton.parent).GetComponent<ItemButton>();
                    allButtons[i] = newButton;

                    // Clones start on top of the first button and shift right by 129 units per
                    // index, so index 3 moves 387 units.
                    newButton.transform.localPosition += Vector3.right * i * 129.0f;
                }

                allButtons[i].SetContent(items[i].name, items[i], itemAcquired[i]);
                allButtons[i].itemIndex = i;
                allButtons[i].itemMenu = this;
                allButtons[i].IsAcquired = itemAcquired[i];
            }

        }

        /// <summary>
        /// Linear search by sprite name; returns the first match, or null when none matches.
        /// </summary>
        public Sprite GetItemByName(string name)
        {
            for(int i = 0; i < items.Count; i++)
            {
                if(items[i].name == name)
                {
                    return items[i];
                }
            }
            return null;
        }

        public void EnableBuyButton(int buttonIndex)
        {
            buyButton.gameObject.SetActive(true);
            // Places the buy button at the chosen button's local position plus the saved offset.
            buyButton.transform.localPosition = allButtons[buttonIndex].transform.localPosition + buyButtonOffset;
            itemToBuy = buttonIndex;
            buyButton.priceLabel.text = (itemType == ItemType.Livery ? PricesDefinitions.liveryPrice : PricesDefinitions.stickerPrice).ToString();
        }

        public void DisableBuyButton()
        {
            buyButton.gameObject.SetActive(false);
        }

        public void AcquireItem()
        {
            // Uses itemToBuy as an index, so it must hold a valid index set by EnableBuyButton.
            // Ownership is stored under the button's itemName, while Init reads it back under
            // items[i].name.
            itemAcquired[itemToBuy] = true;
            allButtons[itemToBuy].IsAcquired = true;
            PlayerPrefs.SetInt(allButtons[itemToBuy].itemName, allButtons[itemToBuy].IsAcquired ? 1 : 0);
            PlayerPrefs.Save();

            DisableBuyButton();
        }

        public void Revert()
        {
            // Offers a purchase only when an item is pending, not yet owned and its price is at
            // most the current coins. For example, a price of 500 with 400 coins closes the panel
            // instead.
            if (itemToBuy != -1 && itemAcquired[itemToBuy] == false && GetPrice() <= CoinsManager.Coins)
            {
                PurchaseDialog.instance.AskConfirm(itemType.ToString(), GetPrice(), ConfirmBuy);
            }
            else
            {
                ClosePanel();
            }
        }

        private void ClosePanel()
        {
            MyFleetMenuManager.instance.ShowMenu(CustomizeMenu.instance);

            // Undoes any livery preview shown while browsing; after a confirmed purchase,
            // SaveTempLivery runs before this.
            InteractionManager.instance.activeAircraft.GetComponent<AircraftPersonalization>().RevertLivery();

            DisableBuyButton();
            if (selectedButton) selectedButton.IsSelected = false;
        }

        private void ConfirmBuy(bool confirm)
        {
            if (confirm)
            {
                // Order matters: the item is marked owned and the livery saved before coins are
                // subtracted and the panel closes.
                AcquireItem();
                InteractionManager.instance.activeAircraft.GetComponent<AircraftPersonalization>().SaveTempLivery();
                if (CoinsManager.instance)
                {
                    // Coins are subtracted only when a CoinsManager instance exists; the item is
                    // logged by the selected button's name.
                    CoinsManager.Sub(GetPrice(), itemType == ItemType.Livery ? AirSafetyWorldLogger.AcquirableItemType.Livery : AirSafetyWorldLogger.AcquirableItemType.Sticker, selectedButton.itemName, true);
                }
            }
            ClosePanel();
        }

        /// <summary>
        /// Returns the configured price for the menu's type, or -1 for any other value.
        /// </summary>
        public virtual int GetPrice()
        {
            if (itemType == ItemType.Livery)
                return PricesDefinitions.liveryPrice;
            if (itemType == ItemType.Sticker)
                return PricesDefinitions.stickerPrice;
            return -1;
        }

        /// <summary>
        /// Writes name into the livery or sticker slot of the active aircraft's livery data and
        /// applies it, passing save through. A saved change clears itemToBuy, so a later Revert
        /// only closes the panel.
        /// </summary>
        public void SetItem(string name, bool save = true)
        {
            AircraftPersonalization.AircraftLivery livery = InteractionManager.instance.activeAircraft.aircraftPersonalization.GetLivery();

            if (itemType == ItemType.Livery)
            {
                livery.livery = name;
            }
            else if (itemType == ItemType.Sticker)
            {
                livery.sticker = name;
            }

            InteractionManager.instance.activeAircraft.aircraftPersonalization.SetLivery(livery, save);

            if (save)
            {
                itemToBuy = -1;
            }

        }

        private void OnEnable()
        {
            // Does nothing when there is no InteractionManager or no active aircraft.
            if (InteractionManager.instance && InteractionManager.instance.activeAircraft)
            {
                itemToBuy = -1;
                string itemStringName = string.Empty;

                if (itemType == ItemType.Livery)
                {
                    itemStringName = InteractionManager.instance.activeAircraft.aircraftPersonalization.GetSettedLivery().livery;
                }
                else if (itemType == ItemType.Sticker)
                {
                    itemStringName = InteractionManager.instance.activeAircraft.aircraftPersonalization.GetSettedLivery().sticker;
                }
                
                // Selects the first button whose name matches the aircraft's current livery or
                // sticker; with no match, selectedButton keeps its earlier value.
                for (int i = 0; i < allButtons.Length; i++)
                {
                    if (allButtons[i].itemName == itemStringName)
                    {
                        allButtons[i].IsSelected = true;
                        selectedButton = allButtons[i];
                        break;
                    }
                }
            }
        }

    }
}
