/*
 * Owns the player's stored progress and HUD through the static inst. Init loads health, armor,
 * stamina, money and per-weapon ownership and ammo from PlayerPrefs, using either the regular keys
 * written by Save or the M_-prefixed checkpoint keys written by MissionSave. Update redraws
 * health, armor, ammo and the stamina bar each frame. Death, mission success and mission refusal
 * run as coroutines that fade a black panel, reset player, AI, police and minimap, reload state
 * and fade back; money changes animate a displayed counter toward the real total.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace MyTPS
{
    public class PlayerManager : MonoBehaviour
    {
        public static PlayerManager inst;
        public StatesManager player;
        public SkinnedMeshRenderer smr;
        public InputHandler ih;
        public Material[] skines;
        public int money;
        /// <summary>
        /// Indexed by save ID; save pickups pass their valueEffect as the index.
        /// </summary>
        public List<Transform> respawnPoints;
        public int saveID;

        [Space(10)]
        [Header("UI Manager")]
        public List<UIWeapon> weapons;
        public Image healthBar, armorBar;
        public Text ammoText;
        public Text moneyText;
        public GameObject message, massiveText, rewardText;
        public Image blackPanel;
        public Sprint sprintUI;
        public Text missionText;
        public GameObject panelAD;
        public Text missionBtn, missionTitle;
        public AudioClip clipMessage, clipWin, clipLose, clipMoney;
        /// <summary>
        /// -1 differs from any non-negative value, so the first UITick redraws both bars.
        /// </summary>
        private float pastHealth = -1f, pastArmor = -1f;
        [HideInInspector]
        public bool doubleMoney, freeMoney, freeMoneyFromMenu;

        public Transform respOurCar;
        public GameObject ourCar;
        public bool noAD;

        public GameObject groupUI;
        public Animator cinema;
        public AudioClip carClip;

        /// <summary>
        /// State of the stamina blink: one value rises, the other falls, and blinkFalling chooses
        /// which one drives blinkAlpha.
        /// </summary>
        private float blinkAlpha;
        private float riseAlpha = 0.1f;
        private float fallAlpha = 1f;
        private bool blinkFalling = true;
        [HideInInspector]
        public int uiMoney;
        private bool cash, mes;
        /// <summary>
        /// Handle of the running TextMessageIE so StopMes can stop that exact run.
        /// </summary>
        private IEnumerator textCor;
        private float blackTime;
        /// <summary>
        /// Colour reused by every fade; only its alpha changes, so the panel stays black, since a
        /// default Color is black with alpha 0.
        /// </summary>
        private Color black;
        private IEnumerator bp;

        private void OnDestroy()
        {
            inst = null;
        }

        public void Init(bool start, bool mission = false)
        {
            // inst is taken only when free, so the first PlayerManager to call Init keeps it and
            // later calls do not replace it.
            if (inst == null)
            {
                inst = this;
            }
            smr.sharedMaterial = skines[PlayerPrefs.GetInt("Cloth", 0)];
            noAD = PlayerPrefs.GetInt("NOAD", 0) != 0;
            player.godMod = PlayerPrefs.GetInt("GodMod", 0) != 0;
            // mission selects the M_ checkpoint keys written by MissionSave instead of the regular
            // keys written by Save; missing keys fall back to 100 health, 0 armor, stamina 1 and
            // no money.
            if (!mission)
            {
                player.maxHealth = PlayerPrefs.GetInt("healthMax", 100);
                player.curHealth = PlayerPrefs.GetInt("health", 100);
                player.curArmor = PlayerPrefs.GetInt("armor", 0);
                sprintUI.sliderSp.maxValue = PlayerPrefs.GetFloat("stamina", 1);
                money = PlayerPrefs.GetInt("money", 0);
            }
            else
            {
                player.maxHealth = PlayerPrefs.GetInt("M_healthMax", 100);
                player.curHealth = PlayerPrefs.GetInt("M_health", 100);
                player.curArmor = PlayerPrefs.GetInt("M_armor", 0);
                sprintUI.sliderSp.maxValue = PlayerPrefs.GetFloat("M_stamina", 1);
                money = PlayerPrefs.GetInt("M_money", 0);
            }
            uiMoney = money;
            moneyText.text = uiMoney.ToString();
            // Init clears missionOn and resets saveID to 0, so a call with start true teleports to
            // save point 0.
            RepeatMissionManager.inst.missionOn = false;
            saveID = 0;
            if (start && saveID != -1)
            {
                GameManager.instance.TeleportPlayer(saveID);
            }
            for (int i = 0; i < weapons.Count; i++)
            {
                if (mission)
                {
                    weapons[i].have = PlayerPrefs.GetInt("M_Weap" + weapons[i].ID.ToString(), 0) != 0;
                    weapons[i].ammo = PlayerPrefs.GetInt("M_Ammo" + weapons[i].ID.ToString(), 0);
                }
                else
                {
                    weapons[i].have = PlayerPrefs.GetInt("Weap" + weapons[i].ID.ToString(), 0) != 0;
                    weapons[i].ammo = PlayerPrefs.GetInt("Ammo" + weapons[i].ID.ToString(), 0);
                }

                // Stored ammo is the total of magazine and reserve and is split back here: 45
                // rounds with a 30-round magazine give curAmmo 30 and curCarrying 15, while 20
                // rounds give 20 and 0.
                for (int j = 0; j < player.runtime.runtime_weapons.Count; j++)
                {
                    if (weapons[i].ID == player.runtime.runtime_weapons[j].w_actual.id)
                    {
                        if (weapons[i].ammo > player.runtime.runtime_weapons[j].w_actual.magazineAmmo)
                        {
                            player.runtime.runtime_weapons[j].curAmmo = player.runtime.runtime_weapons[j].w_actual.magazineAmmo;
                            player.runtime.runtime_weapons[j].curCarrying = weapons[i].ammo - player.runtime.runtime_weapons[j].w_actual.magazineAmmo;
                        }
                        else
                        {
                            player.runtime.runtime_weapons[j].curAmmo = weapons[i].ammo;
                            player.runtime.runtime_weapons[j].curCarrying = 0;
                        }
                    }
                }
                // Each weapon's HUD slot follows the stored ownership flag.
                if (weapons[i].have)
                {
                    weapons[i].weapUI.SetActive(true);
                }
                else
                {
                    weapons[i].weapUI.SetActive(false);
                }
            }
            // cash is cleared without running the counter, because uiMoney already equals money
            // here.
            cash = false;
            UITick();
            // A fresh copy of the player's car is spawned at respOurCar on every Init.
            Instantiate(ourCar, respOurCar.position, respOurCar.transform.rotation);
            if (start)
            {
                MinimapIcons();
                ATM[] allObjs = FindObjectsOfType<ATM>();
                foreach (ATM i in allObjs)
                {
                    i.Init();
                }
                GameManager.instance.OnMissions(RepeatMissions.None);

                //First play
                if (PlayerPrefs.GetInt("FirstPlay", 0) == 0)
                {
                    PlayerPrefs.SetInt("FirstPlay", 1);
                    StartCoroutine(FirstPlayCinema());
                }
            }
        }

        IEnumerator FirstPlayCinema()
        {
            // For 7 scaled seconds AI spawning, the main camera and the game UI are off while the
            // cinema animator runs; the car sound comes 1 second in, and BlackPanel(false) then
            // fades the screen from black to clear.
            CreateAI.inst.CreateObjects(false);
            FindObjectOfType<CameraHandler>().mainCamera.gameObject.SetActive(false);
            groupUI.SetActive(false);
            cinema.gameObject.SetActive(true);
            cinema.CrossFade("Start", 0f);
            StartCoroutine(CarAudio());
            yield return new WaitForSeconds(7f);
            BlackPanel(false);
            CreateAI.inst.CreateObjects(true);
            cinema.gameObject.SetActive(false);
            groupUI.SetActive(true);
            FindObjectOfType<CameraHandler>().mainCamera.gameObject.SetActive(true);
        }

        IEnumerator CarAudio()
        {
            yield return new WaitForSeconds(1f);
            AudioManager.inst.ActionSound(carClip, 1f);
        }

        public void MinimapIcons()
        {
            // Clears every minimap icon, reinitialises daily gifts, then re-shows only the first
            // save point with icon type 2.
            Minimap.inst.RemoveAll();
            FindObjectOfType<DailyGifts>().Init();
            GameManager.instance.saves[0].SetActive(true);
            Minimap.inst.AddObject(GameManager.instance.saves[0].transform, 2);
        }

        private void Update()
        {
            UITick();
        }

        private void UITick()
        {
            if (pastHealth != player.curHealth)
            {
                pastHealth = player.curHealth;
                // Both bars use only part of the image fill: health maps to 0–0.25, e.g. 50 of 100
                // gives 0.125, and armor maps to 0–0.125, e.g. 50 of 100 gives 0.0625.
                healthBar.fillAmount = ((float)player.curHealth / (float)player.maxHealth) * 0.25f;
            }
            if (pastArmor != player.curArmor)
            {
                pastArmor = player.curArmor;
                armorBar.fillAmount = ((float)player.curArmor / (float)player.maxArmor) * 0.125f;
            }
            // Melee weapons show no ammo counter; other weapons show magazine/reserve, e.g.
            // "12/60".
            if (player.curWeapon.w_actual.weaponType != WeaponType.melee)
            {
                ammoText.text = player.curWeapon.curAmmo.ToString() + "/" + player.curWeapon.curCarrying.ToString();
            }
            else
            {
                ammoText.text = string.Empty;
            }
            if (!player.states.isRunning)
            {
                if (sprintUI.sliderSp.value != sprintUI.sliderSp.maxValue)
                {
                    // While not running, stamina refills at 10% of its maximum per second when
                    // moving and 20% when standing still, i.e. 10 s or 5 s from empty; once full
                    // the bar hides and sprinting is allowed again.
                    if ((ih.Vertical != 0) || (ih.Horizontal != 0))
                    {
                        sprintUI.sliderSp.value += (Time.deltaTime * 0.1f) * sprintUI.sliderSp.maxValue;
                    }
                    else
                    {
                        sprintUI.sliderSp.value += (Time.deltaTime * 0.2f) * sprintUI.sliderSp.maxValue;
                    }
                    if (sprintUI.sliderSp.value > sprintUI.sliderSp.maxValue)
                    {
                        sprintUI.sliderSp.value = sprintUI.sliderSp.maxValue;
                    }
                }
                else
                {
                    sprintUI.canvasSp.gameObject.SetActive(false);
                    sprintUI.canSp = true;
                }
            }
            // Emptying the bar locks sprinting until it has refilled completely.
            if (sprintUI.sliderSp.normalizedValue <= 0 && sprintUI.canSp)
            {
                sprintUI.canSp = false;
            }
            if (!sprintUI.canSp)
            {
                // While locked, alpha alternates between rising from 0.1 to 0.9 and falling from 1
                // to 0.2 at 2 units per second, about 0.4 s per phase, so the bar blinks.
                if (!blinkFalling)
                {
                    riseAlpha += Time.deltaTime * 2f;
                    blinkAlpha = riseAlpha;
                    if (riseAlpha >= 0.9f)
                    {
                        blinkFalling = true;
                        riseAlpha = 0.1f;
                    }
                }
                if (blinkFalling)
                {
                    fallAlpha -= Time.deltaTime * 2f;
                    blinkAlpha = fallAlpha;
                    if (fallAlpha <= 0.2f)
                    {
                        blinkFalling = false;
                        fallAlpha = 1f;
                    }
                }
                sprintUI.canvasSp.alpha = blinkAlpha;
            }
            else
            {
                sprintUI.canvasSp.alpha = 1f;
            }
        }

        public void TakeMoney(int value)
        {
            money += value;
            AudioManager.inst.ActionSound(clipMoney,0.8f);
            // The total is clamped at 0, so taking 150 from 100 leaves 0. Both GunShop fields are
            // updated, so a GunShop must exist in the scene.
            if (money < 0)
            {
                money = 0;
            }
            FindObjectOfType<GunShop>().uiMoney = money;
            FindObjectOfType<GunShop>().money.text = money.ToString();
            // A counter that is already running picks up the new total by itself, since it loops
            // until uiMoney equals money.
            if (!cash)
            {
                StartCoroutine(TakeMoneyIE());
            }
        }

        IEnumerator TakeMoneyIE()
        {
            cash = true;
            while (uiMoney != money)
            {
                if (uiMoney < money)
                {
                    // The step shrinks with the remaining gap: above 2000 it moves 1000, above 200
                    // it moves 100, above 20 it moves 10, otherwise 1. Going from 0 to 2500 takes
                    // 1 step of 1000, 13 of 100, 18 of 10 and 20 of 1.
                    if (money - uiMoney > 2000)
                    {
                        uiMoney += 1000;
                    }
                    else if (money - uiMoney > 200)
                    {
                        uiMoney += 100;
                    }
                    else if (money - uiMoney > 20)
                    {
                        uiMoney += 10;
                    }
                    else
                    {
                        uiMoney += 1;
                    }
                }
                else
                {
                    if (uiMoney - money > 2000)
                    {
                        uiMoney -= 1000;
                    }
                    else if (uiMoney - money > 200)
                    {
                        uiMoney -= 100;
                    }
                    else if (uiMoney - money > 20)
                    {
                        uiMoney -= 10;
                    }
                    else
                    {
                        uiMoney -= 1;
                    }
                }
                moneyText.text = uiMoney.ToString();
                yield return new WaitForSeconds(0.01f);
            }
            cash = false;
        }

        public void TextMessage(float time, string text, bool stop = true)
        {
            // Only one message shows at a time. With stop true a showing message is dismissed and
            // the new one appears after 0.5 s; with stop false the new text is dropped.
            if (!mes)
            {
                textCor = TextMessageIE(time, text);
                StartCoroutine(textCor);
            }
            else if (stop)
            {
                StopMes(time, text);
            }
        }

        public void StopMes(float time = 0, string text = null)
        {
            if (mes)
            {
                StopCoroutine(textCor);
                StartCoroutine(MesUpOnly(time, text));
                mes = false;
            }
        }

        IEnumerator TextMessageIE(float time, string text)
        {
            // Sequence: set the text, show the panel, slide it Down with a sound after 0.01 s,
            // hold for time seconds, slide it Up, hide it after 0.5 s. All waits are scaled, so a
            // message holds while the game is paused.
            mes = true;
            message.GetComponentInChildren<Text>().text = text;
            message.SetActive(true);
            yield return new WaitForSeconds(0.01f);
            AudioManager.inst.ActionSound(clipMessage, 0.8f);
            message.GetComponent<Animator>().Play("Down");
            yield return new WaitForSeconds(time);
            message.GetComponent<Animator>().Play("Up");
            yield return new WaitForSeconds(0.5f);
            message.SetActive(false);
            mes = false;
        }

        IEnumerator MesUpOnly(float time, string text)
        {
            message.GetComponent<Animator>().Play("Up");
            yield return new WaitForSeconds(0.5f);
            // A zero time only hides the panel; otherwise the waiting text is shown through
            // TextMessage.
            if (time != 0)
            {
                TextMessage(time, text, true);
            }
            else
            {
                message.SetActive(false);
            }
        }

        public void MassiveText(string text)
        {
            StartCoroutine(MassiveTextIE(text));
        }

        IEnumerator MassiveTextIE(string text)
        {
            massiveText.GetComponent<Text>().text = text;
            massiveText.SetActive(true);
            massiveText.GetComponent<Animator>().CrossFade("Up", 0f);
            // Realtime wait, so the big text clears after 3 s even while Time.timeScale is 0.
            yield return new WaitForSecondsRealtime(3f);
            massiveText.SetActive(false);
        }

        public void BlackPanel(bool up)
        {
            // Any running fade is stopped first so two BlackPanel fades do not fight over the
            // panel colour.
            if(bp != null)
            {
                StopCoroutine(bp);
            }
            // The coroutine is kept in bp so the next call can stop it.
            bp = BlackPanelIE(up);
            StartCoroutine(bp);
        }

        IEnumerator BlackPanelIE(bool up)
        {
            // The frame time at the start is kept as the wait per step, so each step lasts about
            // one frame; alpha moves 2 per unscaled second, a fade of about 0.5 s either way,
            // whatever Time.timeScale is.
            float realtime = Time.unscaledDeltaTime;
            blackTime = (up) ? 0 : 1;
            black.a = blackTime;
            blackPanel.color = black;
            blackPanel.gameObject.SetActive(true);
            if (up)
            {
                while (blackTime < 1)
                {
                    blackTime += Time.unscaledDeltaTime * 2f;
                    black.a = blackTime;
                    blackPanel.color = black;
                    // WaitForSecondsRealtime keeps the fade going while Time.timeScale is 0.
                    yield return new WaitForSecondsRealtime(realtime);
                }
            }
            else
            {
                while (blackTime > 0)
                {
                    blackTime -= Time.unscaledDeltaTime * 2f;
                    black.a = blackTime;
                    blackPanel.color = black;
                    yield return new WaitForSecondsRealtime(realtime);
                }
                blackPanel.gameObject.SetActive(false);
            }
        }

        public void BlackScreenTransform(Transform point)
        {
            StartCoroutine(BlackScreenTransformIE(point));
        }

        IEnumerator BlackScreenTransformIE(Transform point)
        {
            // Same fade as BlackPanelIE, in and then out, with a 0.5 s black hold for the move;
            // save pickups use it to place the player at a respawn point.
            float realtime = Time.unscaledDeltaTime;
            blackPanel.gameObject.SetActive(true);
            blackPanel.color = black;
            blackTime = 0;
            while (blackTime < 1)
            {
                blackTime += Time.unscaledDeltaTime * 2f;
                black.a = blackTime;
                blackPanel.color = black;
                yield return new WaitForSecondsRealtime(realtime);
            }
            // The move happens while the screen is fully black; the camera is turned but not moved
            // here, unlike in TeleportPlayer.
            GameManager.instance.player.position = point.position;
            GameManager.instance.player.rotation = point.rotation;
            GameManager.instance.playerCamera.transform.rotation = point.rotation;
            GameManager.instance.playerCamera.LookAngle = point.eulerAngles.y;
            yield return new WaitForSecondsRealtime(.5f);

            blackTime = 1;
            while (blackTime > 0)
            {
                blackTime -= Time.unscaledDeltaTime * 2f;
                black.a = blackTime;
                blackPanel.color = black;
                yield return new WaitForSecondsRealtime(realtime);
            }
            blackPanel.gameObject.SetActive(false);
        }

        public void Save(bool massage = true)
        {
            
            // Writes the regular keys that Init reads with mission false. Each weapon's ammo is
            // first refreshed as magazine plus reserve, e.g. 12 + 60 stored as 72.
            PlayerPrefs.SetInt("healthMax", player.maxHealth);
            PlayerPrefs.SetInt("health", player.curHealth);
            PlayerPrefs.SetInt("armor", player.curArmor);
            PlayerPrefs.SetFloat("stamina", sprintUI.sliderSp.maxValue);
            PlayerPrefs.SetInt("money", money);
            for (int i = 0; i < weapons.Count; i++)
            {
                for (int j = 0; j < player.runtime.runtime_weapons.Count; j++)
                {
                    if (weapons[i].ID == player.runtime.runtime_weapons[j].w_actual.id)
                    {
                        weapons[i].ammo = player.runtime.runtime_weapons[j].curAmmo + player.runtime.runtime_weapons[j].curCarrying;
                    }
                }
                PlayerPrefs.SetInt("Weap" + weapons[i].ID.ToString(), weapons[i].have ? 1 : 0);
                PlayerPrefs.SetInt("Ammo" + weapons[i].ID.ToString(), weapons[i].ammo);
            }
            PlayerPrefs.SetInt("SaveID", saveID);
            if (massage)
            {
                TextMessage(2f, "Save complete", false);
            }
            
        }

        public void MissionSave()
        {
            // Same data as Save but under the M_ keys that Init reads with mission true, forming
            // the checkpoint a failed or refused mission returns to; SaveID is not written here.
            PlayerPrefs.SetInt("M_healthMax", player.maxHealth);
            PlayerPrefs.SetInt("M_health", player.curHealth);
            PlayerPrefs.SetInt("M_armor", player.curArmor);
            PlayerPrefs.SetFloat("M_stamina", sprintUI.sliderSp.maxValue);
            PlayerPrefs.SetInt("M_money", money);
            for (int i = 0; i < weapons.Count; i++)
            {
                for (int j = 0; j < player.runtime.runtime_weapons.Count; j++)
                {
                    if (weapons[i].ID == player.runtime.runtime_weapons[j].w_actual.id)
                    {
                        weapons[i].ammo = player.runtime.runtime_weapons[j].curCarrying + player.runtime.runtime_weapons[j].curAmmo;
                    }
                }
                PlayerPrefs.SetInt("M_Weap" + weapons[i].ID.ToString(), weapons[i].have ? 1 : 0);
                PlayerPrefs.SetInt("M_Ammo" + weapons[i].ID.ToString(), weapons[i].ammo);
            }
        }

        public void MissionSuccess(int money, RepeatMissions mission, Transform point, bool outCar)
        {
            StartCoroutine(MissionSuccessIE(money, mission, point, outCar));
        }
        IEnumerator MissionSuccessIE(int money, RepeatMissions mission, Transform point, bool outCar)
        {
            float realtime = Time.unscaledDeltaTime;
            massiveText.GetComponent<Text>().text = "Mission\nsuccess";
            massiveText.SetActive(true);
            massiveText.GetComponent<Animator>().CrossFade("Up", 0f);
            AudioManager.inst.ActionSound(clipWin, 1f);
            yield return new WaitForSecondsRealtime(2f);
            // An ad offer pauses time with the panel open, and the scaled 0.01 s wait below cannot
            // finish while Time.timeScale is 0, so the sequence holds until time is restored
            // elsewhere. Without an offer, time runs for that wait and is then paused for the
            // reward and the fade.
            if (!noAD && AdsManager.Instance && AdsManager.Instance.CheckVideo())
            {
                Time.timeScale = 0f;
                panelAD.SetActive(true);
            }
            else
            {
                Time.timeScale = 1f;
            }
            yield return new WaitForSeconds(0.01f);
            Time.timeScale = 0f;

            // The reward doubles when doubleMoney is set, which is then used up, and whenever noAD
            // is on; e.g. 500 shows "+ 1000 $".
            if (doubleMoney || noAD)
            {
                money *= 2;
                doubleMoney = false;
            }

            rewardText.GetComponent<Text>().text = "+ " + money.ToString() + " $";
            rewardText.SetActive(true);
            rewardText.GetComponent<Animator>().CrossFade("Up", 0f);
            yield return new WaitForSecondsRealtime(2f);
            // The fade-in reuses the BlackPanelIE step and runs in realtime because time is paused
            // here.
            blackPanel.gameObject.SetActive(true);
            blackPanel.color = black;
            blackTime = 0;
            while (blackTime < 1)
            {
                blackTime += Time.unscaledDeltaTime * 2f;
                black.a = blackTime;
                blackPanel.color = black;
                yield return new WaitForSecondsRealtime(realtime);
            }

            massiveText.SetActive(false);
            rewardText.SetActive(false);
            // outCar pulls the player out of the vehicle at once; a null point leaves the player
            // where they stand.
            if (outCar)
            {
                GameManager.instance.player.GetComponent<DriveVehicle>().FastOut();
            }

            if (point != null)
            {
                GameManager.instance.TeleportPlayer(point);
            }
            GameManager.instance.OffPoints();

            // Behind the black screen: pool leftovers and remove ammo and money pickups, clear
            // mission objects, resume AI, drop all stars and allow new ones, pay out, reset
            // mission state and icons, re-arm ATMs and mission starters, then save with a message.
            DestroingObjects(false);
            RepeatMissionManager.inst.MisObjsClear();
            CreateAI.inst.CreateObjects(true);
            PoliceManager.inst.MinusStar(PoliceManager.inst.stars, false);
            PoliceManager.inst.canStars = true;
            // TakeMoney also plays the money sound and animates the counter.
            TakeMoney(money);

            RepeatMissionManager.inst.missionOn = false;
            RepeatMissionManager.inst.second = false;
            MinimapIcons();
            ATM[] allObjs = FindObjectsOfType<ATM>();
            foreach (ATM i in allObjs)
            {
                i.Init();
            }
            // Mission starters are refreshed with the mission just completed.
            GameManager.instance.OnMissions(mission);

            yield return new WaitForSecondsRealtime(0.1f);
            Save();
            yield return new WaitForSecondsRealtime(0.5f);

            // Time resumes before the fade-out, so the game is already running when it becomes
            // visible.
            Time.timeScale = 1f;
            blackTime = 1;
            while (blackTime > 0)
            {
                blackTime -= Time.unscaledDeltaTime * 2f;
                black.a = blackTime;
                blackPanel.color = black;
                yield return new WaitForSecondsRealtime(realtime);
            }
            blackPanel.gameObject.SetActive(false);
        }

        public void RefuseMission()
        {
            StartCoroutine(RefuseMissionIE());
        }
        IEnumerator RefuseMissionIE()
        {
            float realtime = Time.unscaledDeltaTime;
            // The player leaves any car first, the mission is stopped, and the screen goes black
            // before the world is reset.
            if (player.curState == CharState.car)
            {
                GameManager.instance.player.GetComponent<DriveVehicle>().FastOut();
            }
            RepeatMissionManager.inst.StopMission();
            RepeatMissionManager.inst.second = false;
            RepeatMissionManager.inst.missionOn = false;
            blackPanel.gameObject.SetActive(true);
            blackPanel.color = black;
            blackTime = 0;
            while (blackTime < 1)
            {
                blackTime += Time.unscaledDeltaTime * 2f;
                black.a = blackTime;
                blackPanel.color = black;
                yield return new WaitForSecondsRealtime(realtime);
            }

            // Any message is dismissed without a follow-up, since StopMes defaults to time 0.
            StopMes();
            massiveText.SetActive(false);
            GameManager.instance.TeleportPlayer("Resp_0");
            Minimap.inst.RemoveAll();
            DestroingObjects(true);
            RepeatMissionManager.inst.MisObjsClear();
            PoliceManager.inst.MinusStar(PoliceManager.inst.stars, false);
            // Resets run in order: driving state, player state, HUD, stray points, camera, input
            // and weapon animation, before progress is reloaded.
            player.GetComponent<DriveVehicle>().Init();
            player.Init();
            GameManager.instance.ReInit();
            GameManager.instance.OffPoints();
            FindObjectOfType<CameraHandler>().ReInit();
            FindObjectOfType<InputHandler>().ReInit();
            FindObjectOfType<AnimationWeapon>().ReInit();
            // Init with mission true restores the M_ checkpoint and, with start true, teleports to
            // save point 0.
            Init(true, true);
            // With an ads manager and ads allowed, ShowAds is called and time is left as it is;
            // otherwise time is resumed here.
            if (AdsManager.Instance != null && !noAD)
            {
                AdsManager.Instance.ShowAds(Location.Death);
            }
            else
            {
                Time.timeScale = 1f;
            }
            yield return new WaitForSeconds(0.01f);
            blackTime = 1;
            while (blackTime > 0)
            {
                blackTime -= Time.unscaledDeltaTime * 2f;
                black.a = blackTime;
                blackPanel.color = black;
                yield return new WaitForSecondsRealtime(realtime);
            }
            blackPanel.gameObject.SetActive(false);
        }

        public void Death()
        {
            StartCoroutine(DeathIE());
        }

        IEnumerator DeathIE()
        {
            float realtime = Time.unscaledDeltaTime;
            // HUD and AI spawning are switched off before the death text.
            GameManager.instance.OffGUI();
            CreateAI.inst.CreateObjects(false);
            // Inside a repeat mission the death reads "Mission Failed" and the mission is stopped;
            // otherwise it reads "Wasted" and MissionController.MissionFailed is called.
            if (RepeatMissionManager.inst.missionOn)
            {
                StartCoroutine(MassiveTextIE("Mission\nFailed"));
                AudioManager.inst.ActionSound(clipLose, 1f);
                RepeatMissionManager.inst.StopMission();
            }
            else
            {
                StartCoroutine(MassiveTextIE("Wasted"));
                MissionController.inst.MissionFailed(0f);
            }
            // Scaled 2 s wait; the fade then adds a fixed step of twice the starting frame time
            // per scaled wait of that frame time, so its speed follows game time rather than real
            // time.
            yield return new WaitForSeconds(2f);
            blackPanel.gameObject.SetActive(true);
            blackPanel.color = black;
            blackTime = 0;
            while (blackTime < 1)
            {
                blackTime += realtime * 2f;
                black.a = blackTime;
                blackPanel.color = black;
                yield return new WaitForSeconds(realtime);
            }
            // Once the screen is black, the player is pulled out of any vehicle before the resets.
            if (player.curState == CharState.car)
            {
                GameManager.instance.player.GetComponent<DriveVehicle>().FastOut();
            }
            PoliceManager.inst.MinusStar(PoliceManager.inst.stars, false);
            player.GetComponent<DriveVehicle>().Init();
            player.Init();
            GameManager.instance.ReInit();
            FindObjectOfType<CameraHandler>().ReInit();
            FindObjectOfType<InputHandler>().ReInit();
            FindObjectOfType<AnimationWeapon>().ReInit();
            Minimap.inst.RemoveAll();
            DestroingObjects(true);
            // During a repeat mission the player returns to the M_ checkpoint and the same mission
            // restarts; otherwise 150 is deducted (not below 0), health is refilled, the result is
            // saved and reloaded, and the player respawns at Resp_0 before the fade-out.
            if (RepeatMissionManager.inst.missionOn)
            {
                RepeatMissionManager.inst.MisObjsClear();
                Init(false, true);
                if (AdsManager.Instance != null && !noAD)
                {
                    AdsManager.Instance.ShowAds(Location.Death);
                }
                yield return new WaitForSeconds(0.01f);
                // The restart waits one scaled 0.01 s step, which only finishes while time runs.
                RepeatMissionManager.inst.StartMission(RepeatMissionManager.inst.currentMission);
            }
            else
            {
                // The 150 is taken before Save, so the penalty is stored.
                TakeMoney(-150);
                player.TakeHeal(player.maxHealth - player.curHealth);
                Save(false);
                Init(true, false);
                GameManager.instance.TeleportPlayer("Resp_0");
                CreateAI.inst.CreateObjects(true);
                if (AdsManager.Instance != null && !noAD)
                {
                    AdsManager.Instance.ShowAds(Location.Death);
                }
                yield return new WaitForSeconds(0.01f);
                BlackPanel(false);
            }

        }

        /// <summary>
        /// Equips runtime weapon 0 and shows only the HUD slot whose ID matches; the matching
        /// weapon gets one full magazine plus magazine more in reserve, e.g. a 30-round magazine
        /// with the default 2 gives 30/60. Ownership and stored ammo in weapons stay unchanged.
        /// </summary>
        public void GiveWeaponForTime(int ID, int magazine = 2)
        {
            FindObjectOfType<AnimationWeapon>().ReInit();
            player.EquipRuntimeWeapon(0);
            for (int j = 0; j < weapons.Count; j++)
            {
                if (weapons[j].ID != ID)
                {
                    weapons[j].weapUI.SetActive(false);
                }
                else
                {
                    weapons[j].weapUI.SetActive(true);
                }
            }
            for (int j = 0; j < player.runtime.runtime_weapons.Count; j++)
            {
                if (ID == player.runtime.runtime_weapons[j].w_actual.id)
                {
                    player.runtime.runtime_weapons[j].curCarrying = player.runtime.runtime_weapons[j].w_actual.magazineAmmo * magazine;
                    player.runtime.runtime_weapons[j].curAmmo = player.runtime.runtime_weapons[j].w_actual.magazineAmmo;
                }
            }
        }

        public void TakeWeapon(Weapon weap)
        {
            foreach (UIWeapon j in weapons)
            {
                if (weap.id == j.ID)
                {
                    for (int i = 0; i < player.runtime.runtime_weapons.Count; i++)
                    {
                        // A weapon already owned adds one magazine to the reserve, while a new one
                        // only fills the loaded magazine. The stored total grows by one magazine
                        // either way and the weapon becomes owned.
                        if (weap == player.runtime.runtime_weapons[i].w_actual)
                        {
                            if (j.have)
                            {
                                player.runtime.runtime_weapons[i].curCarrying += weap.magazineAmmo;
                            }
                            else
                            {
                                player.runtime.runtime_weapons[i].curAmmo = weap.magazineAmmo;
                            }
                        }
                    }
                    j.ammo += weap.magazineAmmo;
                    j.have = true;
                    j.weapUI.SetActive(true);
                }
            }
        }

        public void TakeWeapon(int id, int magazine, bool isMagazine = true)
        {
            foreach (UIWeapon j in weapons)
            {
                if (id == j.ID)
                {
                    for (int i = 0; i < player.runtime.runtime_weapons.Count; i++)
                    {
                        if (id == player.runtime.runtime_weapons[i].w_actual.id)
                        {
                            // With isMagazine, magazine counts magazines: for a new weapon with
                            // 30-round magazines and magazine 3, 30 rounds load and 60 go to
                            // reserve, 90 in total. Otherwise it counts rounds: a new weapon given
                            // 50 loads 30 and carries the extra 20.
                            if (isMagazine)
                            {
                                if (j.have)
                                {
                                    player.runtime.runtime_weapons[i].curCarrying += player.runtime.runtime_weapons[i].w_actual.magazineAmmo * magazine;
                                }
                                else
                                {
                                    player.runtime.runtime_weapons[i].curAmmo = player.runtime.runtime_weapons[i].w_actual.magazineAmmo;
                                    player.runtime.runtime_weapons[i].curCarrying += player.runtime.runtime_weapons[i].w_actual.magazineAmmo * (magazine - 1);
                                }
                                j.ammo += player.runtime.runtime_weapons[i].w_actual.magazineAmmo * magazine;
                            }
                            else
                            {
                                if (j.have)
                                {
                                    player.runtime.runtime_weapons[i].curCarrying += magazine;
                                }
                                else
                                {
                                    player.runtime.runtime_weapons[i].curAmmo += magazine;
                                    if (player.runtime.runtime_weapons[i].curAmmo > player.runtime.runtime_weapons[i].w_actual.magazineAmmo)
                                    {
                                        player.runtime.runtime_weapons[i].curCarrying += player.runtime.runtime_weapons[i].curAmmo - player.runtime.runtime_weapons[i].w_actual.magazineAmmo;
                                        player.runtime.runtime_weapons[i].curAmmo = player.runtime.runtime_weapons[i].w_actual.magazineAmmo;
                                    }
                                }
                                j.ammo += magazine;
                            }
                            // Ownership and the HUD slot change only when a runtime weapon with
                            // this id exists.
                            j.have = true;
                            j.weapUI.SetActive(true);
                        }
                    }
                }
            }
        }

        public bool HaveWeapon(int id, out int ammo)
        {
            ammo = 0;
            // The first entry with a matching ID decides; ammo is its stored total and stays 0
            // when the weapon is not owned.
            foreach (UIWeapon j in weapons)
            {
                if (j.ID == id)
                {
                    if (j.have)
                    {
                        ammo = j.ammo;
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Copies live magazine plus reserve into the stored ammo of every matching weapon entry.
        /// </summary>
        public void UpdateAmmo()
        {
            for (int j = 0; j < weapons.Count; j++)
            {
                for (int i = 0; i < player.runtime.runtime_weapons.Count; i++)
                {
                    if (weapons[j].ID == player.runtime.runtime_weapons[i].w_actual.id)
                    {
                        weapons[j].ammo = player.runtime.runtime_weapons[i].curAmmo + player.runtime.runtime_weapons[i].curCarrying;
                    }
                }
            }
        }

        public void DestroingObjects(bool all = true)
        {
            DestroyGameObject[] objs = FindObjectsOfType<DestroyGameObject>();
            foreach (DestroyGameObject i in objs)
            {
                if (all)
                {
                    if (i.enabled)
                    {
                        i.Pooling();
                    }
                }
                else
                {
                    if (i.enabled)
                    {
                        i.Pooling();
                    }
                }
            }

            // Among items, only ammo and money pickups remove themselves through NeedDestroy.
            Item[] objs2 = FindObjectsOfType<Item>();
            foreach (Item i in objs2)
            {
                i.NeedDestroy();
            }
        }

        public void NewMissionBrif()
        {
            // Missions are shown 1-based, so currentMission 0 reads "Mission #1"; an index past 8
            // leaves the previous description text in place.
            missionBtn.text = "Mission #" + (Progress.inst.currentMission+1).ToString();
            missionTitle.text = "Mission #" + (Progress.inst.currentMission + 1).ToString();
            switch (Progress.inst.currentMission)
            {
                case 0:
                    missionText.text = "    - Reach your friend's house without incident.";
                    break;
                case 1:
                    missionText.text = "    - Hit the targets. If you miss often, you'll start again.";
                    break;
                case 2:
                    missionText.text = "    - First job. Kill the target and do not let yourself be caught.";
                    break;
                case 3:
                    missionText.text = "    - Just take the goods to the warehouse. If something goes wrong, immediately leave.";
                    break;
                case 4:
                    missionText.text = "    - Try to steal the car without mass shooting.";
                    break;
                case 5:
                    missionText.text = "    - Escort Andy in a number of places.";
                    break;
                case 6:
                    missionText.text = "    - Take revenge on the attackers and steal what they store.";
                    break;
                case 7:
                    missionText.text = "    - Kill the cop before being taken away.";
                    break;
                case 8:
                    missionText.text = "    - Tear Andy out of Thomas's hands.";
                    break;
            }
        }
    }
}
