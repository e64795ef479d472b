/*
 * Builds the weapon collection screen: ItemsCollection owns the weapon-experience balance, a
 * per-minion upgrade cost table and the saved rarity level of every minion, and each Item shows
 * one minion card and spends that balance to raise its rarity. At start the balance comes from
 * PlayerPrefs and the rarity levels from a JSON file in persistent data, and each saved level is
 * applied as a multiplier to Engine.GameMath's production list. Minions are split into five blocks
 * of 101 global indices, each with its own item array and panel, and cards are set up lazily, in
 * index order, when a category opens. MinionsCollection highlights the category buttons and either
 * hands category clicks to ItemsCollection or toggles its own scroll views, depending on a mode
 * flag chosen once and stored in PlayerPrefs.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace MinionsCollection
{
	/// <summary>
	/// One collection card. It does nothing useful until Setup runs; after that it caches its
	/// index, cost and rarity, and each upgrade writes the new production back to GameMath and the
	/// new level back to ItemsCollection.
	/// </summary>
	public class Item : MonoBehaviour
	{
		public Image RarityHeader;
		public Text Number;
		public Image Background;
		public Image Weapon;
		public Text CoinsProduce;
		public Image RarityProgressSlider;
		public Text RarityProgressText;
		public Text UpgradeCostText;
		public Image UpgradeButton;

		private int index;
		/// <summary>
		/// Weapon-experience price of one upgrade of this card, taken from ItemsCollection's cost
		/// table; every rarity step costs the same.
		/// </summary>
		private int wExpCost;
		/// <summary>
		/// Ranges from 0 to 6, and the card shows it as 1/7 to 7/7.
		/// </summary>
		private int rarityLevel;
		/// <summary>
		/// Production without any rarity factor, so each upgrade applies its factor to this value
		/// instead of compounding factors.
		/// </summary>
		private double baseProduction;
		private bool unlocked;

		/// <summary>
		/// The number is the global minion index, shown one-based. The base output (without the
		/// saved rarity's factor) is captured once here, and every later upgrade multiplies it.
		/// </summary>
		public void Setup(int number, int baseWExp)
		{
			unlocked = true;
			Number.text = (number+1).ToString();
			Weapon.sprite = MinionsManager.Instance.Sprites[number];
			rarityLevel = ItemsCollection.Instance.GetRarityLevel(number);
			// The stored production already includes the saved level's factor, because
			// SetupCoinsProductionList applied it at start, so dividing recovers the base: 130 at
			// level 2 gives 130 / 1.3 = 100.
			baseProduction = Engine.GameMath.GetCoinsAmountMinionProduce(number) / ItemsCollection.Instance.GetProduceCoinsFactor(rarityLevel);
			CoinsProduce.text =
				Utilities.NiceCurrencyFormat(Engine.GameMath.GetCoinsAmountMinionProduce(number),2);
			index = number;
			wExpCost = baseWExp;
			UpdateRarityUI();
		}

		private void UpdateRarityUI()
		{
			// Level n shows n+1 of 7 and fills the bar to n/6, so level 6 shows 7/7 and a full
			// bar; the header sprite list starts at level 1, hence rarityLevel-1.
			if (rarityLevel > 0)
			{
				RarityProgressText.text = (rarityLevel+1).ToString() + "/7";
				RarityProgressSlider.fillAmount = (rarityLevel*1f)/6f;
				RarityHeader.sprite = ItemsCollection.Instance.GetRaritySprite(rarityLevel-1);
				// Upgrading stops at level 6, the top of the factor table.
				UpgradeButton.gameObject.SetActive(rarityLevel >= 6 ? false : true);
			}
			else
			{
				// Level 0 only sets the text, leaving the bar and the header sprite as they are.
				RarityProgressText.text = "1/7";
				UpgradeButton.gameObject.SetActive(true);
			}
			
			RarityHeader.gameObject.SetActive(true);
			
			// HOW MUCH COINS WILL THIS MINION PRODUCE
			CoinsProduce.text = Utilities.NiceCurrencyFormat(Engine.GameMath.GetCoinsAmountMinionProduce(index),2);

			UpdateButtonColor();
		}

		public void OnClick_Upgrade()
		{
			// Only this click path checks the balance; UpgradeRarity itself spends without
			// checking, so any other caller must check first.
			if (ItemsCollection.Instance.GetWEpx() >= wExpCost)
			{
				UpgradeRarity();
			}
		}

		public void OnClick_DetailsView()
		{
			// Only Setup sets unlocked, so a card that was never set up does not open the details
			// view.
			if (unlocked)
			{
				ItemsCollection.Instance.gameObject.GetComponent<DetailsView>().OpenView(this);
				SoundManager.Instance.PlaySound(Sounds.ButtonClick);
			}
		}

		public int GetIndex() 
		{
			return index;
		}

		public int GetRarityLevel()
		{
			return rarityLevel;
		}

		public double GetWEpxCost()
		{
			return wExpCost;
		}

		public void UpgradeRarity()
		{
			// The level is raised first so that both the UI and the factor use the new value.
			rarityLevel++;
			UpdateRarityUI();

			if (rarityLevel >= 6)
			{
				UpgradeButton.gameObject.SetActive(false);
			}

			// SETUP COINS PROUDCE VALUE
			double producedAmount = baseProduction*ItemsCollection.Instance.GetProduceCoinsFactor(rarityLevel);
			// For example, a base of 100 going from level 1 to level 2 stores 100 × 1.3 = 130, not
			// 120 × 1.3.
			Engine.GameMath.SetValueIntoMinionsProduceList(index,producedAmount);
			// The text written by UpdateRarityUI still showed the old production, so it is
			// formatted again after the new amount is stored.
			CoinsProduce.text = Utilities.NiceCurrencyFormat(Engine.GameMath.GetCoinsAmountMinionProduce(index),2);
			// The whole rarity file is rewritten on every upgrade.
			ItemsCollection.Instance.UpdateRarityLevel(index,rarityLevel);
			// Spending comes last and also recolors the buttons of the open panel against the
			// reduced balance.
			ItemsCollection.Instance.DecreaseWEpx(wExpCost);
		}

		public void UpdateButtonColor()
		{
			// The button is green when the balance covers the cost and gray otherwise; a balance
			// exactly equal to the cost counts as affordable.
			UpgradeButton.sprite = wExpCost <= ItemsCollection.Instance.GetWEpx() ? 
				ItemsCollection.Instance.UpgradeItemGreenButton : ItemsCollection.Instance.UpgradeItemGrayButton;
		}

		public double GetBaseProduction()
		{
			return baseProduction;
		}
	}
	
	/// <summary>
	/// Singleton, set in Awake, that holds the weapon-experience economy and the rarity save; Items
	/// call into it through Instance.
	/// </summary>
	public class ItemsCollection : MonoBehaviour
	{
		public static ItemsCollection Instance;
		[SerializeField] private GameObject wExpPrefab;
		[SerializeField] private Text wExpTotalText;
		[SerializeField] private Text collectedText;
		[SerializeField] private GameObject weaponsCollectionPanel;
		[SerializeField] private GameObject itemsCollectionPanel;
		[SerializeField] private Item[] normalItems, bronzeItems, silverItems, goldItems, diamondItems;
		[SerializeField] private Transform canvasTransform;
		[SerializeField] private Transform collectionButtonTransform;
		[SerializeField] private List<Sprite> rareSpritesList;
		[SerializeField] private List<Sprite> rareFrameSpritesList;
		[SerializeField] private GameObject normalPanel, bronzePanel, silverPanel, goldPanel, diamondPanel;
		public Sprite UpgradeItemGreenButton;
		public Sprite UpgradeItemGrayButton;

		/// <summary>
		/// This starting balance is used only when PlayerPrefs has no WExp key.
		/// </summary>
		private int wExpTotal = 10;
		/// <summary>
		/// Indexed by global minion index; 505 is five categories of 101.
		/// </summary>
		private int[] wExpItemsCostArray = new int[505];
		/// <summary>
		/// Rarity level of each minion. The loaded array replaces it whole when the save file has
		/// one.
		/// </summary>
		private int[] rarityLevelsList = new int[505];
		/// <summary>
		/// True selects the card-based collection panel; false selects the scroll views in
		/// MinionsCollection.
		/// </summary>
		private bool itemsCollectionType = false;
		/// <summary>
		/// The next index SpawnItem will accept, so cards are set up strictly in order.
		/// </summary>
		private int lastSpawnedItemIndex = 0;

		private void Awake()
		{
			Instance = this;	
		}

		private void Start()
		{
			// Init runs one second later and the rest runs now; the rarity file must be loaded
			// before production is rescaled by it.
			Invoke("Init",1f);
			wExpTotal = PlayerPrefs.GetInt("WExp", wExpTotal);
			SetupWExpItemsList();
			LoadRarityLevelsFromFile();
			SetupCoinsProductionList();
		}

		private void SaveRarityLevelsIntoFile()
		{
			var filePath = Application.persistentDataPath + "/rarityLevels.dat";
			
			var rd = new RarityLevelsData();

			// JsonUtility cannot serialize a bare array, so the array goes inside a wrapper
			// object's public field.
			rd.RarityLevelsArray = rarityLevelsList;
			
			var json = JsonUtility.ToJson(rd);
			System.IO.File.WriteAllText(filePath, json);
		}

		private void LoadRarityLevelsFromFile()
		{
			var filePath = Application.persistentDataPath + "/rarityLevels.dat";

			if (System.IO.File.Exists(filePath))
			{
				var json = System.IO.File.ReadAllText(filePath);
				var rd = JsonUtility.FromJson<RarityLevelsData>(json);

				// An empty array or a missing field leaves the zero-filled 505-entry array in
				// place, so every minion starts at level 0.
				if (rd != null && rd.RarityLevelsArray != null && rd.RarityLevelsArray.Length > 0)
				{
					rarityLevelsList = rd.RarityLevelsArray;
				}
			}
		}
		
		/// <summary>
		/// Static, so it runs without an instance; it deletes only the rarity file, not the WExp
		/// PlayerPrefs key.
		/// </summary>
		public static void RemoveSave()
		{
			var filePath = Application.persistentDataPath + "/rarityLevels.dat";
			if (System.IO.File.Exists(filePath))
				System.IO.File.Delete(filePath);
			print("saves removed from rarity levels");
		}

		private void SetupCoinsProductionList()
		{
			for (var i = 0; i < rarityLevelsList.Length; i++)
			{
				// Level 0 has factor 1, so only upgraded minions are rewritten; Item.Setup later
				// divides by the same factor to get the base back.
				if (rarityLevelsList[i] > 0)
				{
					double baseCoinsProduced = Engine.GameMath.GetCoinsAmountMinionProduce(i);
					double producedAmount = baseCoinsProduced * GetProduceCoinsFactor(rarityLevelsList[i]);
					Engine.GameMath.SetValueIntoMinionsProduceList(i, producedAmount);
				}
			}
		}

		private void Init()
		{
			// A missing key reads as 0, meaning no mode is stored yet; this path stores 2 and
			// reports Collection_2. Later launches read 2 as true and any other stored value as
			// false.
			var itemsCollType = PlayerPrefs.GetInt("ItemsCollection");
			if (itemsCollType == 0)
			{
				itemsCollectionType = true;

				if (itemsCollectionType)
				{
					PlayerPrefs.SetInt("ItemsCollection", 2);
				}
				else
				{
					PlayerPrefs.SetInt("ItemsCollection", 1);
				}

				if (itemsCollectionType)
				{
					AnalyticsManager.Instance.SendEvent(AnalyticsEvent.Collection_2);
				}
				else
				{
					AnalyticsManager.Instance.SendEvent(AnalyticsEvent.Collection_1);
				}
			}
			else
			{
				itemsCollectionType = itemsCollType == 2 ? true : false;
			}

			if (itemsCollectionType)
			{
				itemsCollectionPanel.SetActive(true);
			}
			else
			{
				itemsCollectionPanel.SetActive(false);
			}
			
		}

		private void SetupWExpItemsList()
		{
			// The cost rises by one after every ten indices once past index 10: indices 0-11 cost
			// 1, 12-21 cost 2, 22-31 cost 3, and index 504 costs 51. The check comes after the
			// assignment, so the index that trips it still gets the old cost.
			var initialValue = 10;
			var incVal = 1;
			for (var i = 0; i < wExpItemsCostArray.Length; i++)
			{
				wExpItemsCostArray[i] = incVal;
				
				if (i > initialValue)
				{
					initialValue += 10;
					incVal+=1;
				}
			}
		}

		public void OnClick_CollectionPanel()
		{
			// In scroll-view mode this does nothing. Otherwise it opens the category holding the
			// last unlocked minion; for example, 250 opens silver (202-302), and 505 or more opens
			// none.
			if (itemsCollectionType)
			{
				collectedText.text = 
					(MinionsManager.Instance.LastUnlockedMinion+1) + "/" + MinionsManager.Instance.Sprites.Count;; 
				
				if (MinionsManager.Instance.LastUnlockedMinion < 101)
				{
					OnClick_OpenCategory(0);
				}
				else if (MinionsManager.Instance.LastUnlockedMinion >= 101 &&	MinionsManager.Instance.LastUnlockedMinion < 202)
				{
					
					OnClick_OpenCategory(1);
				}
				else if (MinionsManager.Instance.LastUnlockedMinion >= 202 && MinionsManager.Instance.LastUnlockedMinion < 303)
				{
					OnClick_OpenCategory(2);
				}
				else if (MinionsManager.Instance.LastUnlockedMinion >= 303 && MinionsManager.Instance.LastUnlockedMinion < 404)
				{
					OnClick_OpenCategory(3);
				}
				else if (MinionsManager.Instance.LastUnlockedMinion >= 404 && MinionsManager.Instance.LastUnlockedMinion < 505)
				{
					OnClick_OpenCategory(4);
				}

			}
		}

		private void SpawnItem(int index)
		{
			// A call with any other index does nothing, so each card is set up once and in order;
			// SpawnItems therefore always starts from 0 and walks up to the wanted index.
			if (index == lastSpawnedItemIndex)
			{
				lastSpawnedItemIndex++;
				if (index < 101)
				{
					// Subtracting the block's start from the global index gives the slot in that
					// category's array; the cost still uses the global index.
					normalItems[index].Setup(index, wExpItemsCostArray[index]);
				}
				else if (index >= 101 && index < 202)
				{
					bronzeItems[index-101].Setup(index, wExpItemsCostArray[index]);
				}
				else if (index >= 202 && index < 303)
				{
					silverItems[index-202].Setup(index, wExpItemsCostArray[index]);
				}
				else if (index >= 303 && index < 404)
				{
					goldItems[index-303].Setup(index, wExpItemsCostArray[index]);
				}
				else if (index >= 404 && index < 505)
				{
					diamondItems[index-404].Setup(index, wExpItemsCostArray[index]);
				}
			}
		}

		public double GetWEpx()
		{
			return wExpTotal;
		}

		public void DecreaseWEpx(int value)
		{
			wExpTotal -= value;
			PlayerPrefs.SetInt("WExp",wExpTotal);
			wExpTotalText.text = Utilities.NiceCurrencyFormat(wExpTotal,2);

			// The argument is the block's upper bound, which UpdateButtonsColor maps back to one
			// item array; only the visible panel is recolored.
			if (normalPanel.activeSelf)
			{
				UpdateButtonsColor(101);
			}
			else if (bronzePanel.activeSelf)
			{
				UpdateButtonsColor(202);
			}
			else if (silverPanel.activeSelf)
			{
				UpdateButtonsColor(303);
			}
			else if (goldPanel.activeSelf)
			{
				UpdateButtonsColor(404);
			}
			else if (diamondPanel.activeSelf)
			{
				UpdateButtonsColor(505);
			}
		}

		public void TrySpawnWExp(Minion m)
		{
			// No weapon experience drops while the tutorial is running.
			if (TutorialManager.Instance.currentStep == TutorialStep.Finished)
			{
				// Range(0,100) on ints returns 0-99, so the 16 values from 0 to 15 give a 16%
				// chance per call.
				var randVal = UnityEngine.Random.Range(0,100);

				if (randVal <= 15)
				{
					SoundManager.Instance.PlaySound(Sounds.CoinProduce);
					GameObject wExp = Instantiate(wExpPrefab);
					// Parenting to the cell and zeroing the anchored position places the drop on
					// the cell; reparenting to the canvas keeps that world position but lets it
					// move outside the cell.
					wExp.transform.SetParent(m.GetCell().transform);
					wExp.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
					wExp.transform.SetParent(canvasTransform);
					wExp.transform.localScale = new Vector3(.75f,.75f,1f);
					wExp.transform.SetSiblingIndex(7);
					var prefabVal = GetWExpPrefabValue(m.Index);
					wExp.GetComponentInChildren<Text>().text = prefabVal.ToString();
					// The balance and the save update at once; the animation that follows is only
					// visual.
					wExpTotal += prefabVal;

					// SAVE INTO PLAYER PREFS
					PlayerPrefs.SetInt("WExp",wExpTotal);
					wExpTotalText.text = Utilities.NiceCurrencyFormat(wExpTotal,2);

					// It rises for 0.4 s, then flies for 0.8 s to the collection button, 1.2 s in
					// all, matching the shrink tween and the Destroy delay.
					wExp.transform.DOMoveY(wExp.transform.position.y + 30f, .4f).OnComplete(() =>
					{
						wExp.transform.DOMove(collectionButtonTransform.position, .8f);
					});

					wExp.transform.DOScale(new Vector3(.4f, .4f, 1f), 1.2f);

					Destroy(wExp,1.2f);
				}
			}
		}

		public int GetWExpPrefabValue(int index)
		{
			// The value is one point per block of 101, so index 250 gives 3; indices outside 0-504
			// fall back to 1.
			if (index < 101)
			{
				return 1;
			}
			else if (index >= 101 && index < 202)
			{
				return 2;
			}
			else if (index >= 202 && index < 303)
			{
				return 3;
			}
			else if (index >= 303 && index < 404)
			{
				return 4;
			}
			else if (index >= 404 && index < 505)
			{
				return 5;
			}

			return 1;
		}

		public Sprite GetRaritySprite(int index)
		{
			// The index is the rarity level minus one, as Item.UpdateRarityUI passes it.
			return rareSpritesList[index];
		}
		
		public Sprite GetRarityFrameSprite(int index)
		{
			return rareFrameSpritesList[index];
		}

		public void Test_Add1000WExp()
		{
			// Sets the balance to 1000 instead of adding to it.
			wExpTotal = 1000;

			// SAVE INTO PLAYER PREFS
			PlayerPrefs.SetInt("WExp",wExpTotal);
			wExpTotalText.text = Utilities.NiceCurrencyFormat(wExpTotal,2);
			print("wExpTotal added! " + wExpTotal);
		}

		public bool GetItemsCollectionType()
		{
			return itemsCollectionType;
		}

		public void OnClick_OpenCategory(int categoryIndex)
		{
			normalPanel.SetActive(false);
			bronzePanel.SetActive(false);
			silverPanel.SetActive(false);
			goldPanel.SetActive(false);
			diamondPanel.SetActive(false);

			// The button sprites are handled by the MinionsCollection component on the same
			// GameObject.
			gameObject.GetComponent<MinionsCollection>().UpdateCategorySelectorUI(categoryIndex);
			
			// Uses the higher of the saved record and the current last unlocked minion, so cards
			// up to the best minion ever reached are set up even when the current value is lower.
			int minionHighest = PlayerPrefs.GetInt("HighestMinionLevelEvenReached");
			if (MinionsManager.Instance.LastUnlockedMinion > minionHighest)
			{
				minionHighest = MinionsManager.Instance.LastUnlockedMinion;
			}

			if (categoryIndex == 0)
			{
				normalPanel.SetActive(true);

				// Each limit is one past the category's last index.
				SpawnItems(minionHighest,101);
			}
			else if (categoryIndex == 1)
			{
				bronzePanel.SetActive(true);
				
				SpawnItems(minionHighest,202);
			}
			else if (categoryIndex == 2)
			{
				silverPanel.SetActive(true);
				
				SpawnItems(minionHighest,303);
			}
			else if (categoryIndex == 3)
			{
				goldPanel.SetActive(true);
				
				SpawnItems(minionHighest,404);
			}
			else if (categoryIndex == 4)
			{
				diamondPanel.SetActive(true);
			
				SpawnItems(minionHighest,505);
			}
			
			gameObject.GetComponent<AutoScroll>().To(minionHighest);
		}

		private void SpawnItems(int latestMinionEvenReached, int categoryLimit)
		{
			// Cards are set up from index 0 up to the highest minion reached, capped at the
			// category end. With a highest of 150, category 0 (limit 101) sets up 0-100 and
			// category 1 sets up 0-150. When the highest equals the limit, that index is included.
			if (latestMinionEvenReached <= categoryLimit)
			{
				for (var i = 0; i <= latestMinionEvenReached; i++)
				{
					SpawnItem(i);
				}
			}
			else
			{
				for (var i = 0; i < categoryLimit; i++)
				{
					SpawnItem(i);
				}
			}
		}

		private void UpdateButtonsColor(int index)
		{
			// The ranges match the upper bounds that DecreaseWEpx passes: 101 for normal, 202 for
			// bronze, and so on.
			if (index <= 101)
			{
				for (var i = 0; i < normalItems.Length; i++)
				{
					normalItems[i].UpdateButtonColor();
				}
			}
			else if (index > 101 && index <= 202)
			{
				for (var i = 0; i < bronzeItems.Length; i++)
				{
					bronzeItems[i].UpdateButtonColor();
				}
			}
			else if (index > 202 && index <= 303)
			{
				for (var i = 0; i < silverItems.Length; i++)
				{
					silverItems[i].UpdateButtonColor();
				}
			}
			else if (index > 303 && index <= 404)
			{
				for (var i = 0; i < goldItems.Length; i++)
				{
					goldItems[i].UpdateButtonColor();
				}
			}
			else if (index > 404 && index <= 505)
			{
				for (var i = 0; i < diamondItems.Length; i++)
				{
					diamondItems[i].UpdateButtonColor();
				}
			}
		}

		public void UpdateRarityLevel(int index, int rarityLevel)
		{
			// Every change rewrites the save file straight away.
			rarityLevelsList[index] = rarityLevel;
			
			SaveRarityLevelsIntoFile();
		}
		
		public int GetRarityLevel(int index)
		{
			return rarityLevelsList[index];
		}

		public double GetProduceCoinsFactor(int rarityLevel)
		{
			// The float literals are widened to double, so 1.2f becomes about 1.2000000477. Levels
			// outside 0-6 get a factor of 1.
			switch (rarityLevel)
			{
				case 0:
					return 1;
				case 1:
					return 1.2f;
				case 2:
					return 1.3f;
				case 3:
					return 1.4f;
				case 4:
					return 1.5f;
				case 5:
					return 1.6f;
				case 6:
					return 1.7f;
			}

			return 1f;
		}

		public Item GetItem(int index)
		{
			// Maps a global index to its category array in the same way as SpawnItem. Negative
			// indices fall into this first branch and fail on the array access, while 505 and
			// above reach the exception below.
			if (index < 101)
			{
				return normalItems[index];
			}
			else if (index >= 101 && index < 202)
			{
				return bronzeItems[index-101];
			}
			else if (index >= 202 && index < 303)
			{
				return silverItems[index-202];
			}
			else if (index >= 303 && index < 404)
			{
				return goldItems[index-303];
			}
			else if (index >= 404 && index < 505)
			{
				return diamondItems[index-404];
			}

			throw new Exception("ItemsCollection::GetItem:: wrong index " + index);
		}
	}
	

	
	[Serializable]
	public class RarityLevelsData
	{
		/// <summary>
		/// The default of 505 zeros matches the size of ItemsCollection's own array.
		/// </summary>
		public int[] RarityLevelsArray = new int[505];
	}
	
	/// <summary>
	/// Category selector and unlock counter. In card mode it forwards category clicks to
	/// ItemsCollection; otherwise it switches its own scroll views.
	/// </summary>
	public class MinionsCollection : MonoBehaviour
	{
		#region SERIALIZED FIELDS
		[SerializeField] Image[] normalImagesList, normalWeaponList;
		[SerializeField] private Image[] bronzeImagesList, bronzeWeaponList;
		[SerializeField] private Image[] silverImageList, silverWeaponList;
		[SerializeField] private Image[] goldImageList, goldWeaponList;
		[SerializeField] private Image[] diamondImageList, diamondWeaponList;
		[SerializeField] Sprite normalCellSpr, bronzeCellSpr, silverCellSpr, goldCellSpr, diamondCellSpr;
		[SerializeField] private Text unlockedText;
		[SerializeField] private GameObject exclamation;

		[SerializeField] private Image normalBtnImg;
		[SerializeField] private Image bronzeBtnImg, silverBtnImg, goldBtnImg;
		
		[SerializeField] private Sprite normalActiveSpr;
		[SerializeField] private Sprite normalUnactiveSpr;
		[SerializeField] private Sprite bronzeActiveSpr;
		[SerializeField] private Sprite bronzeUnactiveSpr;
		[SerializeField] private Sprite silverActiveSpr;
		[SerializeField] private Sprite silverUnactiveSpr;
		[SerializeField] private Sprite goldActiveSpr;
		[SerializeField] private Sprite goldUnactiveSpr;
		[SerializeField] private Image diamondBtnImg;
		
		[SerializeField] private Sprite diamondActiveSpr;
		[SerializeField] private Sprite diamondUnactiveSpr;

		[SerializeField] Sprite[] grayWeaponsList;
		[SerializeField] private Sprite lockedMinionCell;
		
		[SerializeField] private GameObject normalScrollView;
		[SerializeField] private GameObject bronzeScrollView;
		[SerializeField] private GameObject silverScrollView;
		[SerializeField] private GameObject goldScrollView;
		[SerializeField] private GameObject diamondScrollView;
		#endregion

		

		public void OnMinionDiscovered()
		{
			// The exclamation mark appears 2 s after a discovery, and OnOpenPanel hides it again.
			Invoke("DisplayExclamation",2f);
		}
		
		private void DisplayExclamation()
		{
			exclamation.SetActive(true);
		}
		

		public void OnClick_SelectCategory(int category)
		{
			SoundManager.Instance.PlaySound(Sounds.ButtonClick);
			
			if (ItemsCollection.Instance.GetItemsCollectionType())
			{
				ItemsCollection.Instance.OnClick_OpenCategory(category);
			}
			else
			{
				normalScrollView.SetActive(false);
				bronzeScrollView.SetActive(false);
				silverScrollView.SetActive(false);
				goldScrollView.SetActive(false);
				diamondScrollView.SetActive(false);

				// Every button is reset to inactive first, so only the chosen one shows as active;
				// a category outside 0-4 leaves all views off.
				normalBtnImg.sprite = normalUnactiveSpr;
				bronzeBtnImg.sprite = bronzeUnactiveSpr;
				silverBtnImg.sprite = silverUnactiveSpr;
				goldBtnImg.sprite = goldUnactiveSpr;
				diamondBtnImg.sprite = diamondUnactiveSpr;
			
				if (category == 0)
				{
					normalBtnImg.sprite = normalActiveSpr;
					normalScrollView.SetActive(true);
				}
				else if (category == 1)
				{
					bronzeBtnImg.sprite = bronzeActiveSpr;
					bronzeScrollView.SetActive(true);
				}
				else if (category == 2)
				{
					silverBtnImg.sprite = silverActiveSpr;
					silverScrollView.SetActive(true);
				}
				else if (category == 3)
				{
					goldBtnImg.sprite = goldActiveSpr;
					goldScrollView.SetActive(true);
				}
				else if (category == 4)
				{
					diamondBtnImg.sprite = diamondActiveSpr;
					diamondScrollView.SetActive(true);
				}

				OnOpenPanel();

			}
		}

		/// <summary>
		/// Same highlight logic without touching the scroll views; ItemsCollection calls it in card
		/// mode.
		/// </summary>
		public void UpdateCategorySelectorUI(int category)
		{
			normalBtnImg.sprite = normalUnactiveSpr;
			bronzeBtnImg.sprite = bronzeUnactiveSpr;
			silverBtnImg.sprite = silverUnactiveSpr;
			goldBtnImg.sprite = goldUnactiveSpr;
			diamondBtnImg.sprite = diamondUnactiveSpr;
			
			if(category == 0)
				normalBtnImg.sprite = normalActiveSpr;
			else if(category == 1)
				bronzeBtnImg.sprite = bronzeActiveSpr;
			else if(category == 2)
				silverBtnImg.sprite = silverActiveSpr;
			else if(category == 3)
				goldBtnImg.sprite = goldActiveSpr;
			else if(category == 4)
				diamondBtnImg.sprite = diamondActiveSpr;
			
		}

		public void OnOpenPanel()
		{
			exclamation.SetActive(false);
			// The count is shown one-based against the total number of minion sprites.
			unlockedText.text = (MinionsManager.Instance.LastUnlockedMinion+1) + "/" + MinionsManager.Instance.Sprites.Count;
		}
		
		
	}
}
