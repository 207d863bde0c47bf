/*
 * Shows a daily-reward panel where one entry can be claimed per calendar day. The next day number
 * and the last claim date are kept in PlayerPrefs. Init opens the panel and marks entries before
 * the saved day as received, later ones as locked, and the current one as claimable if the last
 * claim was on an earlier date; if today's gift was already taken, it hides the panel instead.
 * GiftBtn pays the current entry, advances the day and saves.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine.UI;
using UnityEngine;

namespace MyTPS
{
    public class DailyGifts : MonoBehaviour
    {
        [Serializable]
        public class DayGift
        {
            public int day;
            public int money;
            public GameObject imageReceived;
            public GameObject btnTake;
            public GameObject receivedText;
            public Button btnBig;
        }

        public List<DayGift> dayGifts;
        public GameObject panelGifts;

        /// <summary>
        /// The day number to claim next, read in Init; GiftBtn relies on it, so Init must run
        /// first.
        /// </summary>
        int lastDay;

        public void Init()
        {
            lastDay = PlayerPrefs.GetInt("Day", 1);
            string t = PlayerPrefs.GetString("LastGiftDate", string.Empty);
            // With no saved date, the claim counts as yesterday's, so a first run can claim at
            // once.
            DateTime lastGiftTime = DateTime.Now.AddDays(-1);
            // The date is stored as a long date in the invariant culture, so it parses back whatever
            // the device's language, and only the date part is meaningful. One that doesn't parse
            // (saved in another language) reads as long ago.
            if (t != string.Empty) DateTime.TryParse(t, CultureInfo.InvariantCulture, DateTimeStyles.None, out lastGiftTime);

            panelGifts.SetActive(true);
            foreach (DayGift day in dayGifts)
            {
                if (lastDay == day.day)
                {
                    // Only dates are compared, so a claim at 23:59 allows the next one at 00:01.
                    if (DateTime.Now.Date > lastGiftTime.Date)
                    {
                        day.btnTake.SetActive(true);
                        day.btnBig.interactable = true;
                        day.imageReceived.SetActive(false);
                        day.receivedText.SetActive(false);
                    }
                    else
                    {
                        day.btnTake.SetActive(false);
                        day.btnBig.interactable = false;
                        day.imageReceived.SetActive(false);
                        day.receivedText.SetActive(false);

                        panelGifts.SetActive(false);

                        // Leaving here skips the entries after the current one, but the panel is
                        // hidden anyway.
                        return;
                    }
                }

                if(lastDay > day.day)
                {
                    day.btnTake.SetActive(false);
                    day.imageReceived.SetActive(true);
                    day.receivedText.SetActive(true);
                    day.btnBig.interactable = false;
                }
                if(lastDay < day.day)
                {
                    day.btnTake.SetActive(false);
                    day.imageReceived.SetActive(false);
                    day.receivedText.SetActive(false);
                    day.btnBig.interactable = false;
                }
            }
        }

        public void GiftBtn()
        {
            foreach (DayGift day in dayGifts)
            {
                if (lastDay == day.day)
                {
                    PlayerManager.inst.TakeMoney(day.money);

                    // The day wraps after 5: day 4 saves 5, and day 5 saves 1.
                    PlayerPrefs.SetInt("Day", day.day + 1 == 6 ? 1 : day.day + 1);
                    // Saved in the invariant long-date format that Init parses back.
                    PlayerPrefs.SetString("LastGiftDate", DateTime.Now.ToString("D", CultureInfo.InvariantCulture));

                    panelGifts.SetActive(false);
                    PlayerManager.inst.Save(true);
                }
            }
        }
    }
}
