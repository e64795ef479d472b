/*
 * Saves and restores game progress in two stores: a binary-serialized SaveData file under
 * Application.persistentDataPath, and individual PlayerPrefs keys. On Start,
 * CheckIfLoadFromFileAvailable picks which store to load from, using whether the file exists and
 * the PlayerPrefsSaveExist marker that SaveToPlayerPrefs writes. PlayerPrefs saving runs when the
 * application is paused or quits, while SaveToFile writes only after LoadFromFile has set
 * _canSave. Board contents of several kinds are flattened into two parallel lists, minion index
 * and cell index, and both load paths hand these to MinionsManager.LoadMinionsOnStart.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using Levels;

public class Save : SingletonBehaviour<Save>
{
    /// <summary>
    /// Set true only at the end of LoadFromFile, whether or not the file was found there; until
    /// then SaveToFile writes nothing.
    /// </summary>
    bool _canSave;

    void Start()
    {
        CheckIfLoadFromFileAvailable();
    }

    /// <summary>
    /// Unity passes true when the application is being paused and false when it resumes, so a
    /// PlayerPrefs save happens only on the pausing call.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            SaveToPlayerPrefs();
        }
    }

    void OnApplicationQuit()
    {
        SaveToPlayerPrefs();
    }

    void SaveToFile()
    {
        // Time.timeSinceLevelLoad counts seconds since the scene loaded; a call at 10 seconds
        // returns without touching the file, and a call at 20 seconds goes on.
        if (Time.timeSinceLevelLoad > 15)//if game wasn't just opened
        {
            if (_canSave)
            {
                BinaryFormatter bf = new BinaryFormatter();
                // File.Create creates the file or truncates an existing one, so each save replaces
                // the whole previous file rather than appending to it.
                FileStream file = File.Create(Application.persistentDataPath + "/savedata.dat");
                SaveData data = new SaveData();
                data.TotalCoins = GameManager.Instance.TotalCoins;
                data.CPS = GameManager.Instance.CoinsSec;

                // Each loop here and below adds exactly one entry to each of the two lists, so
                // they stay the same length and position i in one pairs with position i in the
                // other. Entries go in this order: minions, crates, mystery boxes, then watch
                // crates.
                Minion[] allMinions = FindObjectsOfType(typeof(Minion)) as Minion[];
                for (int i = 0; i < allMinions.Length; i++)
                {
                    data.AllMinionsIndexes.Add(allMinions[i].Index);
                    data.AllMinionsCellsIndexes.Add(allMinions[i].GetCell().CellIndex);
                }
                data.CurrentLevel = LevelSystem.Instance.CurrentLevel;
                data.CurrentLevelProgress = LevelSystem.Instance.CurrentProgress;

                data.LastUnlockedMinionIndex = MinionsManager.Instance.LastUnlockedMinion;

                for (int i = 0; i < Shop.Instance.MinionItemsLst.Count; i++)
                {
                    data.HowManyWasBoughtLst.Add(Shop.Instance.MinionItemsLst[i].HowManyBought);
                }

                // A crate's cell is read from its parent transform, so every crate found must sit
                // as a direct child of an object with a Cell component.
                Crate[] allCrates = FindObjectsOfType(typeof(Crate)) as Crate[];
                for (int i = 0; i < allCrates.Length; i++)
                {
                    data.AllMinionsIndexes.Add(allCrates[i].MinionIndex);
                    data.AllMinionsCellsIndexes.Add(allCrates[i].transform.parent.GetComponent<Cell>().CellIndex);
                }

                MysteryBoxCrate[] mysteryBoxCrates = FindObjectsOfType(typeof(MysteryBoxCrate)) as MysteryBoxCrate[];
                // The boxes are also written into the minion lists below, with an index of
                // LastUnlockedMinion minus 6 clamped at 0: a last unlocked index of 9 stores 3,
                // and one of 4 stores 0.
                data.MysteryBoxesCount = mysteryBoxCrates.Length;
                for (int i = 0; i < mysteryBoxCrates.Length; i++)
                {
                    int minionIndex = MinionsManager.Instance.LastUnlockedMinion - 6;
                    if (minionIndex < 0)
                        minionIndex = 0;
                    data.AllMinionsIndexes.Add(minionIndex);
                    data.AllMinionsCellsIndexes.Add(mysteryBoxCrates[i].transform.parent.GetComponent<Cell>().CellIndex);
                }

                WatchToGetMinionCrate[] watchToGetMinionCrates = FindObjectsOfType(typeof(WatchToGetMinionCrate)) as WatchToGetMinionCrate[];
                for (int i = 0; i < watchToGetMinionCrates.Length; i++)
                {
                    data.AllMinionsIndexes.Add(watchToGetMinionCrates[i].MinionIndex);
                    data.AllMinionsCellsIndexes.Add(watchToGetMinionCrates[i].transform.parent.GetComponent<Cell>().CellIndex);
                }

                // The three lists are filled in step by achievement position, so index i in each
                // refers to the same achievement; LoadFromFile reads them back by that same index.
                for (int i = 0; i < Achievements.Instance.AchievementsLst.Count; i++)
                {
                    data.AchievementsCurrLevelLst.Add(Achievements.Instance.AchievementsLst[i].GetCurrLevel());
                    data.AchievementsCurrPointsLst.Add(Achievements.Instance.AchievementsLst[i].GetCurrPoints());
                    data.AchievementsRewardAvailableLst.Add(Achievements.Instance.AchievementsLst[i].GetRewardAvailable());
                }

                Achievements.Instance.UpdateAllAchievements();

                // BinaryFormatter needs SaveData and everything it holds to be serializable;
                // closing the stream right after releases the file for the next save or load.
                bf.Serialize(file, data);
                file.Close();
            }
        }
    }

    /// <summary>
    /// Chooses the load source. If the file is present and the marker is 0, it loads the file;
    /// GetInt returns 0 for a key never written. If the file is present and the marker is 1, or
    /// there is no file, it loads PlayerPrefs. A file with any other marker value loads neither. On
    /// a fresh install both stores are empty, and LoadFromPlayerPrefs returns early on its empty
    /// coin string.
    /// </summary>
    void CheckIfLoadFromFileAvailable()
    {
        if (File.Exists(Application.persistentDataPath + "/savedata.dat") && PlayerPrefs.GetInt("PlayerPrefsSaveExist") == 0)
        {
            //load from file
            print("user have saves in file, but no have player prefs saves yet");
            LoadFromFile();
        }
        else if (File.Exists(Application.persistentDataPath + "/savedata.dat") && PlayerPrefs.GetInt("PlayerPrefsSaveExist") == 1)
        {
            print("user have saves in file and have player prefs saves");
            LoadFromPlayerPrefs();
        }
        else if (!File.Exists(Application.persistentDataPath + "/savedata.dat"))
        {
            //load from player prefs
            LoadFromPlayerPrefs();
        }
    }

    void LoadFromFile()
    {
        if (File.Exists(Application.persistentDataPath + "/savedata.dat"))
        {
            BinaryFormatter bf = new BinaryFormatter();
            FileStream file = File.Open(Application.persistentDataPath + "/savedata.dat", FileMode.Open);
            SaveData data = (SaveData)bf.Deserialize(file);
            file.Close();

            GameManager.Instance.TotalCoins = data.TotalCoins;
            LevelSystem.Instance.CurrentLevel = data.CurrentLevel;
            LevelSystem.Instance.CurrentProgress = data.CurrentLevelProgress;

            // Replays level-ups from 0 through CurrentLevel inclusive; a saved level of 3 makes
            // four calls, for 0, 1, 2 and 3.
            for (int i = 0; i <= LevelSystem.Instance.CurrentLevel; i++)
            {
                Map.Instance.OnLevelUp(i);
            }

            LevelSystem.Instance.UpdateLevelUI();

            MinionsManager.Instance.LastUnlockedMinion = data.LastUnlockedMinionIndex;

            // Unlocks shop items 0 up to LastUnlockedMinion minus 5: a value of 7 unlocks items 0,
            // 1 and 2, and a value of 4 or less unlocks none.
            if (MinionsManager.Instance.LastUnlockedMinion > 4)
            {
                for (int i = 0; i < MinionsManager.Instance.LastUnlockedMinion - 4; i++)
                {
                    Shop.Instance.UnlockItem(i);
                }
            }

            MysteryBox.Instance.StartTimer();
            GameEvents.GameEvents.Instance.GetComponent<GameEvents.BoxesSpawner>().StartTimer();

            // Board contents are restored from the parallel lists only after the level and unlock
            // state above have been applied.
            MinionsManager.Instance.LoadMinionsOnStart(data.AllMinionsIndexes,data.AllMinionsCellsIndexes);

            GiftBox.Instance.StartIfAvailable();

            // This loop is bounded only by the saved count, so the shop's MinionItemsLst must have
            // at least as many entries as were saved.
            for (int i = 0; i < data.HowManyWasBoughtLst.Count; i++)
            {
                Shop.Instance.MinionItemsLst[i].HowManyBought = data.HowManyWasBoughtLst[i];
            }

            // Bounded by both lengths, so a save made with a different number of achievements
            // restores only the shared leading part. The points and reward lists are read at the
            // same index, which works because SaveToFile fills all three together.
            for (int i = 0; i < Achievements.Instance.AchievementsLst.Count && i < data.AchievementsCurrLevelLst.Count; i++)
            {
                Achievements.Instance.AchievementsLst[i].SetCurrLevel(data.AchievementsCurrLevelLst[i]);
                Achievements.Instance.AchievementsLst[i].SetCurrPoints(data.AchievementsCurrPointsLst[i]);
                Achievements.Instance.AchievementsLst[i].SetRewardAvailable(data.AchievementsRewardAvailableLst[i]);
            }
        }

         // File saving is enabled even when no file existed, because this line sits outside the
         // existence check.
         _canSave = true;
        // Invoke finds the method by name, so the string must match UpdateUIWithDelay; the coin
        // and gem display is refreshed at 1 second and again at 2 seconds after loading.
        Invoke("UpdateUIWithDelay", 1);
        Invoke("UpdateUIWithDelay", 2);
    }

    void SaveToPlayerPrefs()
    {
        // Skips saving in the first 3 seconds after the scene loads, so a pause or quit at 2
        // seconds leaves the stored keys as they were.
        if (Time.timeSinceLevelLoad > 3)
        {
            PlayerPrefs.SetString("TotalCoins", GameManager.Instance.TotalCoins.ToString());
            PlayerPrefs.SetInt("TotalGems", (int)GameManager.Instance.TotalGems);
            // A negative gold value is not written, so the key keeps whatever was stored before.
            if (GameManager.Instance.TotalGold >= 0)
            {
                PlayerPrefs.SetInt("TotalGold", GameManager.Instance.TotalGold);
            }

            PlayerPrefs.SetInt("TotalStars", GameManager.Instance.TotalStars);

            Minion[] allMinions = FindObjectsOfType(typeof(Minion)) as Minion[];
            PlayerPrefs.SetInt("AllMinionsCount", allMinions.Length);
            for (int i = 0; i < allMinions.Length; i++)
            {
                PlayerPrefs.SetInt("AllMinionsIndexes" + i.ToString(), allMinions[i].Index);
                PlayerPrefs.SetInt("AllMinionsCellsIndexes" + i.ToString(), allMinions[i].GetCell().CellIndex);
            }
            PlayerPrefs.SetInt("LastUnlockedMinion", MinionsManager.Instance.LastUnlockedMinion);

            Crate[] allCrates = FindObjectsOfType(typeof(Crate)) as Crate[];
            // Overwrites the count just written with minions plus crates. Crate entries use the
            // slots after the minions, so with 5 minions and 2 crates the crates land at keys 5
            // and 6 and the count is 7.
            PlayerPrefs.SetInt("AllMinionsCount", allMinions.Length + allCrates.Length);
            for (int i = 0; i < allCrates.Length; i++)
            {
                PlayerPrefs.SetInt("AllMinionsIndexes" + (allMinions.Length + i).ToString(), allCrates[i].MinionIndex);
                PlayerPrefs.SetInt("AllMinionsCellsIndexes" + (allMinions.Length + i).ToString(), allCrates[i].transform.parent.GetComponent<Cell>().CellIndex);
            }

            // Once any PlayerPrefs save has been made, this marker makes
            // CheckIfLoadFromFileAvailable choose PlayerPrefs over the file.
            PlayerPrefs.SetInt("PlayerPrefsSaveExist", 1);

            PlayerPrefs.SetString("CurrLevelPoints", LevelsManager.Instance.GetCurrentPoints().ToString());
            PlayerPrefs.SetInt("CurrLevel", LevelsManager.Instance.GetCurrentLevel());

            for (int i = 0; i < Achievements.Instance.AchievementsLst.Count; i++)
            {
                PlayerPrefs.SetInt("AchievementCurrLevel" + i, Achievements.Instance.AchievementsLst[i].GetCurrLevel());
                PlayerPrefs.SetInt("AchievementCurrPoints" + i, Achievements.Instance.AchievementsLst[i].GetCurrPoints());
                // PlayerPrefs stores no bool, so the flag is kept as 1 or 0 and compared with 1
                // when loading.
                PlayerPrefs.SetInt("AchievementRewardAvailable" + i, Achievements.Instance.AchievementsLst[i].GetRewardAvailable() ? 1 : 0);
            }
        }
    }

    void LoadFromPlayerPrefs()
    {
        // GetString returns an empty string for a key never written, so without a coin entry the
        // whole load is skipped and every value stays at its default.
        if (PlayerPrefs.GetString("TotalCoins") != "")
        {
            string strCoins = PlayerPrefs.GetString("TotalCoins");
            double coins = System.Convert.ToDouble(strCoins);
            GameManager.Instance.TotalCoins = coins;

            // Gems are added to the current total rather than assigned.
            GameManager.Instance.AddGems(PlayerPrefs.GetInt("TotalGems"));
            GameManager.Instance.TotalGold = PlayerPrefs.GetInt("TotalGold");
            // A negative stored gold value is replaced with a fixed amount.
            if(GameManager.Instance.TotalGold < 0)
            {
                GameManager.Instance.TotalGold = 65000; // for bug fix
            }

            GameManager.Instance.TotalStars = PlayerPrefs.GetInt("TotalStars");

            LevelSystem.Instance.CurrentLevel = PlayerPrefs.GetInt("CurrentLevel");
            LevelSystem.Instance.CurrentProgress = PlayerPrefs.GetInt("CurrentProgress");

            MinionsManager.Instance.LastUnlockedMinion = PlayerPrefs.GetInt("LastUnlockedMinion");
            List<int> minionIndexes = new List<int>();
            List<int> minionCells = new List<int>();
            // Rebuilds the two parallel lists from numbered keys; the loop runs AllMinionsCount
            // times, which is zero when that key is missing.
            for (int i = 0; i < PlayerPrefs.GetInt("AllMinionsCount"); i++)
            {
                minionIndexes.Add(PlayerPrefs.GetInt("AllMinionsIndexes" + i.ToString()));
                minionCells.Add(PlayerPrefs.GetInt("AllMinionsCellsIndexes" + i.ToString()));
            }
            MinionsManager.Instance.LoadMinionsOnStart(minionIndexes, minionCells);

            // Level points are applied only when their key exists; otherwise LevelsManager keeps
            // the values it already has.
            if (PlayerPrefs.HasKey("CurrLevelPoints"))
            {
                string currPoints = PlayerPrefs.GetString("CurrLevelPoints");
                double pointz = System.Convert.ToDouble(currPoints);
                Levels.LevelsManager.Instance.SetCurrentPoints(pointz);
                Levels.LevelsManager.Instance.SetCurrentLevel(PlayerPrefs.GetInt("CurrLevel"));
            }
            GiftBox.Instance.StartIfAvailable();

            // Missing keys read as 0, so an achievement that was never saved loads with level 0,
            // points 0 and no reward available.
            for (int i = 0; i < Achievements.Instance.AchievementsLst.Count; i++)
            {
                Achievements.Instance.AchievementsLst[i].SetCurrLevel(PlayerPrefs.GetInt("AchievementCurrLevel" + i));
                Achievements.Instance.AchievementsLst[i].SetCurrPoints(PlayerPrefs.GetInt("AchievementCurrPoints" + i));
                Achievements.Instance.AchievementsLst[i].SetRewardAvailable(PlayerPrefs.GetInt("AchievementRewardAvailable" + i) == 1);
            }
            Achievements.Instance.UpdateAllAchievements();
        }
    }

    void UpdateUIWithDelay()
    {
        UIManager.Instance.DisplayTotalCoins(GameManager.Instance.TotalCoins);
        UIManager.Instance.DisplayTotalGems(GameManager.Instance.TotalGems);
    }

    /// <summary>
    /// Deletes only the save file; PlayerPrefs keys, including the PlayerPrefsSaveExist marker, are
    /// left in place.
    /// </summary>
    [ContextMenu("Remove Save")]
    public static void RemoveSave()
    {
        if (File.Exists(Application.persistentDataPath + "/savedata.dat"))
        {
            File.Delete(Application.persistentDataPath + "/savedata.dat");
        }
        print("saves removed from file");
    }

}


/// <summary>
/// Holds the data that SaveToFile writes and LoadFromFile reads with BinaryFormatter, which needs
/// the Serializable attribute. AllMinionsIndexes and AllMinionsCellsIndexes are parallel lists, as
/// are the three achievement lists. The lists start empty so that SaveToFile can add to them
/// directly.
/// </summary>
[Serializable]
public class SaveData
{
    public double TotalCoins;
    public double CPS;
    public List<int> AllMinionsIndexes = new List<int>();
    public List<int> AllMinionsCellsIndexes = new List<int>();
    public int CurrentLevel, CurrentLevelProgress, LastUnlockedMinionIndex;
    public List<int> HowManyWasBoughtLst = new List<int>();
    public int MysteryBoxesCount;
    public List<int> AchievementsCurrLevelLst = new List<int>();
    public List<int> AchievementsCurrPointsLst = new List<int>();
    public List<bool> AchievementsRewardAvailableLst = new List<bool>();
}
