/*
 * Runs an ATM that pays cash on a cooldown and can be shot until it breaks. Both cooldowns are
 * stored in PlayerPrefs per ID as tick counts, so they carry over between sessions. Init must run
 * first: it registers the ATM on the minimap, loads both timestamps and sets the matching flag for
 * any cooldown still running, showing the broken model if it is broken. Update counts both down,
 * with the broken state taking priority, and ATMMessage, called from the trigger, either reports
 * the wait or pays out.
 */
using UnityEngine;
using System;

namespace MyTPS
{
    public class ATM : MonoBehaviour
    {
        public GameObject atm;
        public GameObject brokenATM;

        public Transform pos_1;
        public Transform pos_2;
        public AudioClip crash;
        public AudioClip electro;
        public GameObject item;

        public int ID;
        public float hp;
        float curHP;

        public float waitCash = 600;
        public float waitDest = 3600;
        public float cashMoney = 300;

        /// <summary>
        /// DateTime ticks (100 ns units) of the last payout and the last break. A saved "0" makes
        /// the elapsed time huge, so that cooldown counts as already over.
        /// </summary>
        ulong lastCashTime;
        ulong destroyTime;

        float secCash;
        float secDest;
        bool cashes;
        bool destroy;

        public void Init()
        {
            Minimap.inst.AddObject(transform, 5);
            curHP = hp;

            lastCashTime = ulong.Parse(PlayerPrefs.GetString("LastCash" + ID.ToString(), "0"));
            destroyTime = ulong.Parse(PlayerPrefs.GetString("Destroy" + ID.ToString(), "0"));
 
            // Remaining seconds equal the wait minus the whole seconds elapsed: a payout 120 s ago
            // with waitCash 600 gives 480, so cashes stays true. A stored 0 gives about 6.3e10
            // elapsed seconds, so the result is negative.
            secCash = waitCash - (ulong)(DateTime.Now.Ticks - (long)lastCashTime) / TimeSpan.TicksPerSecond;

            if (secCash > 0)
                cashes = true;

            secDest = waitDest - (ulong)(DateTime.Now.Ticks - (long)destroyTime) / TimeSpan.TicksPerSecond;
            
            // An ATM broken within the last waitDest seconds comes back broken, with zero HP.
            if (secDest > 0)
            {
                destroy = true;
                curHP = 0;
                brokenATM.SetActive(true);
                atm.SetActive(false);
            }
        }

        /// <summary>
        /// Ignores hits once HP is at or below zero, so the break sequence below runs only on the
        /// hit that crosses zero.
        /// </summary>
        public void HitATM(float damage)
        {
            if (curHP <= 0)
                return;
            curHP -= damage;
            if(curHP <= 0)
            {
                GetComponent<AudioSource>().PlayOneShot(crash);
                GetComponent<AudioSource>().PlayOneShot(electro);

                Instantiate(item, pos_1.position, Quaternion.identity, null);
                Instantiate(item, pos_2.position, Quaternion.identity, null);
                ObjectPooler.instance.SpawnFromPool("Light", transform.position + Vector3.up * 1.5f, Quaternion.identity);

                brokenATM.SetActive(true);
                atm.SetActive(false);
                // The break time is saved at once so that a restart inside waitDest restores the
                // broken state in Init.
                destroyTime = (ulong)DateTime.Now.Ticks;
                PlayerPrefs.SetString("Destroy" + ID.ToString(), destroyTime.ToString());
                destroy = true;
                PoliceManager.inst.PlusStar(2);
            }
        }

        /// <summary>
        /// The cash cooldown only counts down while the ATM is not broken. When the break cooldown
        /// goes negative, the intact model and full HP come back.
        /// </summary>
        void Update()
        {
            if (destroy)
            {
                secDest = waitDest - (ulong)(DateTime.Now.Ticks - (long)destroyTime) / TimeSpan.TicksPerSecond;
                if (secDest < 0)
                {
                    destroy = false;
                    brokenATM.SetActive(false);
                    atm.SetActive(true);
                    curHP = hp;
                }
            }
            else if (cashes)
            {
                secCash = waitCash - (ulong)(DateTime.Now.Ticks - (long)lastCashTime) / TimeSpan.TicksPerSecond;
                if (secCash < 0)
                    cashes = false;
            }
        }

        /// <summary>
        /// Pays cashMoney truncated to an int, then saves the time so the cash cooldown also
        /// survives a restart.
        /// </summary>
        public void GiveMoney()
        {
            PlayerManager.inst.TakeMoney((int)cashMoney);
            lastCashTime = (ulong)DateTime.Now.Ticks;
            PlayerPrefs.SetString("LastCash" + ID.ToString(), lastCashTime.ToString());
            cashes = true;
        }

        /// <summary>
        /// Checks the broken state first, so a broken ATM never pays even if its cash cooldown is
        /// over.
        /// </summary>
        public void ATMMessage()
        {
            if (destroy)
            {
                PlayerManager.inst.TextMessage(4, "ATM is broken, wait " + CheckTime(0), true);
            }
            else if (cashes)
            {
                PlayerManager.inst.TextMessage(4, "No money on the account, wait " + CheckTime(1), true);
            }
            else
            {
                PlayerManager.inst.TextMessage(4, "Received cash +" + cashMoney.ToString(), true);
                GiveMoney();
            }
        }

        /// <summary>
        /// Formats the remaining seconds as minutes and seconds: secDest 125.7 becomes 125, giving
        /// "02m 05s". An id other than 0 or 1 returns an empty string.
        /// </summary>
        string CheckTime(int id)
        {
            string text = string.Empty;
            switch (id)
            {
                case 0:
                    text = ((int)secDest / 60).ToString("00") + "m "+ ((int)secDest % 60).ToString("00") + "s";
                    break;
                case 1:
                    text = ((int)secCash / 60).ToString("00") + "m " + ((int)secCash % 60).ToString("00") + "s";
                    break;
                default:
                    break;
            }
            return text;
        }
    }
}
