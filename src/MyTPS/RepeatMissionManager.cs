/*
 * Runs the repeatable timed driving missions as coroutines, and other scripts reach it through the
 * static inst. StartMission builds a fresh bool list for the chosen route and starts CarPoints
 * with that route's car, spawn transforms, checkpoints and reward. CarPoints shows one checkpoint
 * at a time and waits until that checkpoint's flag in the list turns true, while Update counts the
 * shared timer down and calls Death at zero. StopMission halts the stored coroutine and hides the
 * checkpoints. Spawned cars are kept in missionObjects so that MisObjsClear and DelMisObj can
 * destroy them later.
 */
using MyTPS.Missions;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;

namespace MyTPS
{
    public class RepeatMissionManager : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake and cleared in OnDestroy, so other scripts see null once this manager is
        /// gone.
        /// </summary>
        public static RepeatMissionManager inst;

        public RepeatMissions currentMission; //Текущая миссия
        public bool missionOn; //Запущена ли мисиия
        public bool missionStop; //Останавливаем ли мисиию
        /// <summary>
        /// The first CarPoints run sets this to true and nothing in this class resets it, so every
        /// later run skips the fade and cleanup and respawns AI instead.
        /// </summary>
        public bool second; //Second Try

        [Space(5)]
        [Header("Car Points 1")]
        public GameObject carpoints_1_car;
        public Transform carpoints_1_car_pos;
        public Transform carpoints_1_player_pos;
        public GameObject[] carpoints_1_points; //Точки миссии
        /// <summary>
        /// One flag per checkpoint, rebuilt all false by StartMission. CarPoints only reads it, so
        /// something outside this class must set the flags true for the mission to advance.
        /// </summary>
        [HideInInspector] public List<bool> mis_carpoints_1_points; //Bool точки миссии

        [Header("Car Points 2")]
        public GameObject carpoints_2_car;
        public Transform carpoints_2_car_pos;
        public Transform carpoints_2_player_pos;
        public GameObject[] carpoints_2_points; //Точки миссии
        [HideInInspector] public List<bool> mis_carpoints_2_points; //Bool точки миссии

        [Space(10)]
        [Header("Mission Objects")]
        public List<GameObject> missionObjects;

        GameObject go;
        /// <summary>
        /// Kept so that StopMission stops exactly the coroutine StartMission started.
        /// </summary>
        IEnumerator curMission;
        /// <summary>
        /// Seconds left for the current checkpoint, counted down in Update while timerOn is true.
        /// </summary>
        float timer;
        bool timerOn;

        private void OnDestroy()
        {
            inst = null;
        }

        private void Awake()
        {
            inst = this;

            missionObjects = new List<GameObject>();
        }

        //Остановка миссий
        public void StopMission()
        {
            missionStop = true;
            NavigationArrow.inst.RotateOnOff(null, false);
            StopCoroutine(curMission);

            // Only the two car-checkpoint missions have cleanup here. They hide every checkpoint
            // and stop the countdown so Update cannot kill the player after the stop. The other
            // mission types do nothing.
            switch (currentMission)
            {
                case RepeatMissions.None:
                    break;
                case RepeatMissions.CarPoints_1:
                    foreach (GameObject g in carpoints_1_points)
                    {
                        g.SetActive(false);
                    }
                    timerOn = false;
                    break;
                case RepeatMissions.CarPoints_2:
                    foreach (GameObject g in carpoints_2_points)
                    {
                        g.SetActive(false);
                    }
                    timerOn = false;
                    break;
                case RepeatMissions.CarTheftOnPoint:
                    break;
                case RepeatMissions.CarTheftUnderway:
                    break;
                case RepeatMissions.ShootingRange:
                    break;
                case RepeatMissions.KillingBandits:
                    break;
                case RepeatMissions.RPG:
                    break;
                case RepeatMissions.Sniper:
                    break;
                case RepeatMissions.HeliPoints:
                    break;
                case RepeatMissions.Trailer:
                    break;
                case RepeatMissions.Carmageddon:
                    break;
                default:
                    break;
            }
        }
        //Запуск миссий
        public void StartMission(RepeatMissions mission)
        {
            switch (mission)
            {
                case RepeatMissions.CarPoints_1:
                    currentMission = RepeatMissions.CarPoints_1;
                    // A new list with one false per checkpoint, so flags from a previous run never
                    // carry over. CarPoints indexes it in step with the points array.
                    mis_carpoints_1_points = new List<bool>();
                    for (int i = 0; i < carpoints_1_points.Length; i++)
                    {
                        mis_carpoints_1_points.Add(false);
                    }
                    // The reward here is 1000; the second route pays 1500.
                    curMission = CarPoints(
                        mis_carpoints_1_points,
                        carpoints_1_points,
                        carpoints_1_car,
                        carpoints_1_car_pos,
                        carpoints_1_player_pos,
                        1000
                        );
                    StartCoroutine(curMission);
                    break;
                case RepeatMissions.CarPoints_2:
                    currentMission = RepeatMissions.CarPoints_2;
                    mis_carpoints_2_points = new List<bool>();
                    for (int i = 0; i < carpoints_2_points.Length; i++)
                    {
                        mis_carpoints_2_points.Add(false);
                    }
                    curMission = CarPoints(
                        mis_carpoints_2_points,
                        carpoints_2_points,
                        carpoints_2_car,
                        carpoints_2_car_pos,
                        carpoints_2_player_pos,
                        1500
                        );
                    StartCoroutine(curMission);
                    break;
                case RepeatMissions.CarTheftOnPoint:
                    break;
                case RepeatMissions.CarTheftUnderway:
                    break;
                case RepeatMissions.ShootingRange:
                    break;
                case RepeatMissions.KillingBandits:
                    break;
                case RepeatMissions.RPG:
                    break;
                case RepeatMissions.Sniper:
                    break;
                case RepeatMissions.HeliPoints:
                    break;
                case RepeatMissions.Trailer:
                    break;
                case RepeatMissions.Carmageddon:
                    break;
                default:
                    break;
            }
        }

        IEnumerator CarPoints(
            List<bool> pointsBool
            , GameObject[] points
            , GameObject car
            , Transform carPos
            , Transform playerPos
            , int money)
        {
            Analytics.CustomEvent("mis_CarPoints_start");
            // On the first run the screen fades to black. The one-second wait uses unscaled time,
            // so it finishes even if the game is paused. Then the world, minimap, saves and
            // missions are cleared.
            if (!second)
            {
                PlayerManager.inst.BlackPanel(true);
                //Delete Cars and ETC
                yield return new WaitForSecondsRealtime(1f);
                PlayerManager.inst.DestroingObjects(true);
                Minimap.inst.RemoveAll();
                GameManager.instance.OffSaves();
                GameManager.instance.OffMissions();
            }
            else
            {
                CreateAI.inst.CreateObjects(true);
            }
            second = true;
            missionOn = true;
            
            // The car is spawned at carPos and recorded for later cleanup, and the player is put
            // straight into it.
            go = Instantiate(car, carPos.position, carPos.rotation);
            missionObjects.Add(go);
            FindObjectOfType<DriveVehicle>().FastIn(DriveVehicle.Vehicle.Car, go);
            // Normal time is restored so that the scaled waits below and the countdown in Update
            // advance.
            Time.timeScale = 1;

            PlayerManager.inst.BlackPanel(false);
            yield return new WaitForSeconds(0.5f);
            //Header
            yield return new WaitForSeconds(1f);

            // The timer starts at 30 seconds, and each checkpoint reached adds 10 to whatever is
            // left. For example, arriving with 12.4 seconds left gives 22.4 for the next
            // checkpoint.
            timer = 30;
            timerOn = true;
            //Points
            for (int i = 0; i < points.Length; i++)
            {
                points[i].SetActive(true);
                Minimap.inst.AddObject(points[i].transform, 3);
                NavigationArrow.inst.RotateOnOff(points[i].transform, true);
                // Chooses the message. The first point says time is limited, the last index of
                // pointsBool says last point, and any other index says new point. With a single
                // checkpoint only the first message appears.
                if (i == 0)
                {
                    PlayerManager.inst.TextMessage(timer, "Time is limited, let's go!");
                }
                else if (i == pointsBool.Count - 1)
                {
                    PlayerManager.inst.TextMessage(timer, "Last point, let's go!");
                }
                else
                {
                    PlayerManager.inst.TextMessage(timer, "New point, let's go!");
                }
                yield return new WaitForSeconds(2.5f);
                // Polls about once a frame and shows the remaining time rounded up, so 4.2 shows
                // as "5...".
                while (!pointsBool[i])
                {
                    PlayerManager.inst.message.GetComponentInChildren<Text>().text = Mathf.CeilToInt(timer).ToString() + "...";
                    yield return new WaitForSeconds(Time.deltaTime);
                }
                points[i].SetActive(false);
                Minimap.inst.RemoveObject(points[i].transform);
                timer += 10;
            }
            // The countdown stops before the reward is paid, so Update can no longer call Death.
            timerOn = false;

            PlayerManager.inst.StopMes();
            NavigationArrow.inst.RotateOnOff(null, false);
            yield return new WaitForSeconds(0.5f);

            if (SocialInstance.Instance)
            {
                SocialInstance.Instance.UnlockAchievement("ACHIEVEMENT_ID_PLACEHOLDER");
            }
            
            // Hands the reward, the mission set by StartMission and playerPos to the player
            // manager to finish the mission.
            PlayerManager.inst.MissionSuccess(money, currentMission, playerPos, true);
        }

        void Update()
        {
            if (timerOn)
            {
                // Once the timer reaches zero, Death is called from here and the timer is no
                // longer decremented.
                if (timer <= 0)
                {
                    PlayerManager.inst.Death();
                }
                else
                    timer -= Time.deltaTime;
            }
            
        }

        public void MisObjsClear()
        {
            // Destroys every tracked object, then empties the list.
            if (missionObjects.Count != 0)
            {
                foreach (GameObject g in missionObjects)
                {
                    Destroy(g);
                }
                missionObjects.Clear();
            }
        }

        /// <summary>
        /// Destroys and removes only the first matching entry. Returning right after Remove leaves
        /// the foreach before it can step over the changed list.
        /// </summary>
        public void DelMisObj(GameObject go)
        {
            if (missionObjects.Count != 0)
            {
                foreach (GameObject g in missionObjects)
                {
                    if (g == go)
                    {
                        Destroy(g);
                        missionObjects.Remove(g);
                        return;
                    }
                }
                
            }
        }

        /// <summary>
        /// Takes input away from the player for 3 seconds of scaled time and pushes the character
        /// forward at move amount 0.2 each frame, then gives input back.
        /// </summary>
        IEnumerator Move()
        {
            float timer = 3;
            FindObjectOfType<InputHandler>().canInput = false;
            while (timer > 0)
            {
                PlayerManager.inst.player.GetComponent<StatesManager>().inp.moveDirection = PlayerManager.inst.player.transform.forward;
                PlayerManager.inst.player.GetComponent<StatesManager>().inp.moveAmount = 0.2f;
                timer -= Time.deltaTime;
                yield return new WaitForSeconds(Time.deltaTime);
            }
            // Without this line, input would stay disabled after the walk.
            FindObjectOfType<InputHandler>().canInput = true;
        }
    }
}
