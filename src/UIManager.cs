/*
 * Holds the shared HUD elements and writes formatted coin and gem totals into their labels. The
 * totals are copied to the upgrades screen labels only while those labels are active.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIManager : SingletonBehaviour<UIManager>
{
	public GameObject TotalCoinsGO;

	public GameObject TotalGemsGO;

	public Text TotalCoinsText;

	public Text TotalGemsText;

	public Text UpgradesTotalCoins;

	public Text UpgradesTotalGems;

	public GameObject DoubleCoinsProductionButtonGO;

	public Color DoubledColor;

	public GameObject MinionsCollectionButton;

	[SerializeField]
	private List<GameObject> allPanels;

	public GameObject TestPanel;

	public void DisplayTotalCoins(double totalCoins)
	{
		string text = Utilities.NiceCurrencyFormat(totalCoins);
		TotalCoinsText.text = text;
		if (UpgradesTotalCoins.gameObject.activeSelf)
		{
			UpgradesTotalCoins.text = text;
		}
		// When the label reads "0" and the stored total is NaN, the total is replaced with 1000000
		// coins.
		if (text == "0")
		{
			Debug.Log("Total Coins is zero!");
			if (double.IsNaN(GameManager.Instance.TotalCoins))
			{
				Debug.Log("Fixing NAN!");
				GameManager.Instance.TotalCoins = 1000000.0;
			}
		}
	}

	public void DisplayTotalGems(double totalGems)
	{
		string text = Utilities.NiceCurrencyFormat(totalGems);
		TotalGemsText.text = text;
		if (UpgradesTotalGems.gameObject.activeSelf)
		{
			UpgradesTotalGems.text = text;
		}
	}

	public void DisplayTotalCoinsWithLerp(double oldAmount, double newAmount)
	{
		GameAnims.lerpTextLabel(TotalCoinsText, oldAmount, newAmount);
	}

	/// <summary>
	/// Null entries are skipped, and an empty list counts as all closed.
	/// </summary>
	public bool AllPanelsClosed()
	{
		for (int i = 0; i < allPanels.Count; i++)
		{
			if (allPanels[i] != null && allPanels[i].gameObject.activeSelf)
			{
				return false;
			}
		}
		return true;
	}

	private void Update()
	{
		// Pressing D at any time opens the test panel.
		if (Input.GetKeyDown(KeyCode.D))
		{
			TestPanel.SetActive(true);
		}
	}
}
