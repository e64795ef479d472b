/*
 * Each time the object is enabled, this runs a pick-a-box round. It collects the direct children
 * that carry an IBox, has the sibling IReward assign rewards to them and reset its settings, and
 * then starts every box.
 */
using System.Collections.Generic;
using UnityEngine;

namespace PickABoxMinigame
{
    public class Game : MonoBehaviour
    {
        List<IBox> boxesLst = new List<IBox>();
        IReward reward;

        private void OnEnable()
        {
            SetBoxesList();
            SetRewardsToBoxes();
            NullifySettings();
            StartTheGame();
        }

        private void SetBoxesList()
        {
            // The list is cleared first because OnEnable runs on every enable, and without this
            // the boxes would be added again.
            boxesLst.Clear();

            for (int i = 0; i < transform.childCount; i++)
            {
                if (transform.GetChild(i).GetComponent<IBox>() != null)
                {
                    boxesLst.Add(transform.GetChild(i).GetComponent<IBox>());
                }
            }
        }
        private void SetRewardsToBoxes()
        {
            reward = GetComponent<IReward>();
            reward.SetRewardsToBoxes(boxesLst);
        }
        private void NullifySettings()
        {
            reward.NullifySettings();
        }
        private void StartTheGame()
        {
            for (int i = 0; i < boxesLst.Count; i++)
            {
                boxesLst[i].OnGameStart();
            }
        }
    }
}
