/*
 * Editor context-menu helpers that parse the two inspector date-time strings and save each in
 * PlayerPrefs, under QuitTime and TimeToDoubleEffectEnd, as the decimal text of DateTime.ToBinary.
 */
using System;
using UnityEngine;


namespace Ads.WelcomeBack
{

    public class WelcomeBackTest : MonoBehaviour
    {
        public string quitTime = "02/05/2019 14:28:17";
        public string timeToDoubleProdEnd = "02/05/2019 14:28:17";

        [ContextMenu("Set Quit Time")]
        public void SetQuitTime()
        {
            // Parsing follows the current culture, so the day and month order depends on the
            // machine, and an unparseable string throws before anything is saved.
            DateTime dt =  Convert.ToDateTime(quitTime);
            long dtInt = dt.ToBinary();

            PlayerPrefs.SetString("QuitTime", dtInt.ToString());
        }


        [ContextMenu("Set Time To DoubleProd End")]
        public void SetTimeToDoubleProdEnd()
        {
            DateTime dt =  Convert.ToDateTime(timeToDoubleProdEnd);
            long dtInt = dt.ToBinary();

            PlayerPrefs.SetString("TimeToDoubleEffectEnd", dtInt.ToString());
        }
    }

}
