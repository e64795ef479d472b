/*
 * Keeps coin, gem, gold and star totals and pushes coin and gem changes to the UI. Start sets
 * device options and fills the GameMath table.
 */
using UnityEngine;
using Engine;

public class GameManager : SingletonBehaviour<GameManager>
{
    public double TotalCoins;
    public double CoinsSec;

    public double TotalGems;
    public int TotalGold;
    public int TotalStars;

    [SerializeField] Upgrades.UpgradesManager upgradesManager;

    void Start()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        Application.targetFrameRate = 40;
        // Must run before any minion reads its output from GameMath.
        GameMath.FillList();
    }

    public void AddCoins(double coins)
    {
        TotalCoins += coins;
        UIManager.Instance.DisplayTotalCoins(TotalCoins);
        upgradesManager.ShowExclamationIfEnoughCoins();
    }

    /// <summary>
    /// Only half the rate is added: passing 10 raises CoinsSec by 5.
    /// </summary>
    public void AddCoinsSec(double cps)
    {
        CoinsSec += cps / 2d;
    }

    public void AddGems(double gems)
    {
        TotalGems += gems;
        UIManager.Instance.DisplayTotalGems(TotalGems);
    }

    public void ResetCoinsSec()
    {
        CoinsSec = 0;
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.C))
        {
            print("total coins: " + TotalCoins);
            print("nice format: " + Utilities.NiceCurrencyFormat(TotalCoins, round: 2));
        }
    }
}
