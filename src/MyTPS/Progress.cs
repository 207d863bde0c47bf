/*
 * Runs the game's story missions, one coroutine per start. StartMission launches StartMissionIE,
 * which picks a scripted branch by currentMission. The branch teleports the player and spawns that
 * mission's objects, then polls public flags such as takePist, hits, pointMis2 or mis_8_point,
 * which other scripts set while it waits. Most spawned objects go into missionObjects so
 * MisObjsClear or DelMisObj can destroy them later, and several branches read that list by fixed
 * index. The second flag decides whether a branch runs its one-time setup or the shorter repeat
 * path. StopMission cancels the coroutine through the stored enumerator and undoes the few changes
 * a mission leaves outside it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MyTPS.Missions;
using UnityEngine.Analytics;
using UnityEngine.UI;

namespace MyTPS {
    /// <summary>
    /// Holds the inspector references for every mission, grouped by header, plus the runtime flags
    /// the mission coroutine polls.
    /// </summary>
    public class Progress : MonoBehaviour {
        /// <summary>
        /// Assigned in Awake and reset to null in OnDestroy, so it refers to a live instance only
        /// while one exists; with several instances the last Awake wins.
        /// </summary>
        public static Progress inst; //Object setting

        /// <summary>
        /// Dialogue started at the end of mission 0, once the camera and UI are back after the
        /// intro.
        /// </summary>
        public Dialoge firstDialoge;
        /// <summary>
        /// Shooting-range dialogues: element 0 opens mission 1 and element 1 closes it after the
        /// RPG round, so the array needs at least two entries.
        /// </summary>
        public Dialoge[] inTire;
        /// <summary>
        /// Selects the switch branch StartMissionIE runs; StopMission also reads it to undo mission
        /// 7's button listener and mission 8's island blocker. Cases 5 and 6 share one branch.
        /// </summary>
        public int currentMission;

        /// <summary>
        /// missionOn is set to true by every branch. missionStop is set by StopMission and is
        /// cleared again only inside mission 3's branch.
        /// </summary>
        public bool missionOn, missionStop;
        /// <summary>
        /// Hidden together with the main camera whenever a cutscene plays, and shown again when it
        /// ends.
        /// </summary>
        public GameObject groupUI;
        public Animator cinema;
        /// <summary>
        /// On a first run each branch does its one-time setup before setting this to true: the
        /// opening cutscene for mission 0, and BlackPanel, an ad and cleanup for the others. When
        /// it is already true that setup is skipped, and missions 2, 3, 4, 5/6 and 8 call
        /// CreateAI.CreateObjects(true) instead.
        /// </summary>
        public bool second;
        [Space (10), Header ("Mission 0")]
        public GameObject veh_mis_0;
        public Transform pos_veh_mis_0;
        public GameObject mis1Obj;
        public AudioClip airlaner;
        [Space (10), Header ("Mission 1")]
        public GameObject targetTire;
        /// <summary>
        /// Spawn transforms for the range. Each TargetCreate.ID indexes this list, and index 12
        /// holds the RPG car, so it needs at least 13 entries.
        /// </summary>
        public List<Transform> tireSpawns;
        /// <summary>
        /// One list per range round. Each entry spawns one target, and the list's Count sets both
        /// the round length and the pass mark.
        /// </summary>
        public List<TargetCreate> pistolTargets,
            AKTargets,
            snipTargets,
            vulcanTargets;
        public GameObject targetVeh;
        /// <summary>
        /// Hit counter for the current round, raised from outside this class and reset to 0 once
        /// each round's score has been shown.
        /// </summary>
        public int hits;
        /// <summary>
        /// Set from outside when the RPG car is destroyed; it ends the 15 second wait early.
        /// </summary>
        public bool destrVeh_1;
        /// <summary>
        /// Each flag is polled every frame before its round's countdown starts; all four are reset
        /// to false at the start of mission 1.
        /// </summary>
        public bool takePist, takeAK, takeSnip, takeVulk;
        /// <summary>
        /// Weapon pickup UI objects; mission 1 gives each one a WaitTakeWeapon component tagged
        /// with its weapon.
        /// </summary>
        public GameObject pistUI, akUI, snipUI, vulkUI;
        /// <summary>
        /// Number of range rounds passed in mission 1, from 0 to 5: four weapon rounds plus the RPG
        /// car. Reset at mission start.
        /// </summary>
        int tireSuc;

        // Mission 2
        [Space (10), Header ("Mission 2")]
        public GameObject targetKill;
        public GameObject propsMis2;
        public Transform targetPos;
        /// <summary>
        /// pointMis2 releases the wait for the arrival point and isDeadMis2 the wait for the
        /// target's death; both are cleared when mission 2 starts.
        /// </summary>
        public bool pointMis2, isDeadMis2;
        // Mission 3
        [Space (10), Header ("Mission 3")]
        public GameObject[] targetsMis3;
        public GameObject propsMis3;
        /// <summary>
        /// Needs one entry per element of targetsMis3, plus indices 5 and 6, which give the car's
        /// new pose and the player's teleport target, so at least seven.
        /// </summary>
        public Transform[] targetsPosMis3;
        /// <summary>
        /// Polled every frame until the player reaches the car; cleared at mission 3 start.
        /// </summary>
        public bool pointMis3;
        public Dialoge dMis3;
        // Mission 4
        [Space (10), Header ("Mission 4")]
        public GameObject[] targetsMis4;
        /// <summary>
        /// Element 0 receives targetsMis4[0]; every later element receives a copy of
        /// targetsMis4[1].
        /// </summary>
        public Transform[] targetsPosMis4;
        // Mission 5
        [Space (10), Header ("Mission 5")]
        public GameObject[] targetsMis5;
        public Transform[] targetsPosMis5;
        public GameObject propsMis5;
        public Dialoge dial_1, dial_2, dial_3;
        public bool mis_5_inCar, mis_5_point_1, mis_5_point_2, mis_5_point_3;
        // Mission 6
        [Space (10), Header ("Mission 6")]
        public GameObject propsMis6;
        public GameObject itemPrefabMis6;
        public Transform[] spawnPointsMis6;
        public Transform itemPointMis6, vehPosMis6;
        // Mission 7
        [Space (10), Header ("Mission 7")]
        public GameObject propsMis7;
        public GameObject heliPref;
        /// <summary>
        /// Indices 0 and 1 are the random guard choices and 2 is the target at spawn point 4.
        /// Indices 3 and 4 alternate over the remaining spawn points, so five prefabs are needed.
        /// </summary>
        public GameObject[] trgtPrefMis7;
        /// <summary>
        /// Index 0 holds the helicopter, 1 to 3 the first guards, 4 the target spawned after the
        /// checkpoint, and 5 onward the alternating targets, so at least five entries are needed.
        /// </summary>
        public Transform[] spawnPointMis7;
        public GameObject itemMis7;
        /// <summary>
        /// Polled after the helicopter phase; cleared when mission 7 starts.
        /// </summary>
        public bool mis_7_point;
        // Mission 8
        [Space (10), Header ("Mission 8")]
        public GameObject propsMis8;
        public Transform[] spawnPointsMis8;
        /// <summary>
        /// stopSecondIsland is hidden for the whole of mission 8 and shown again by StopMission
        /// when mission 8 is the current one.
        /// </summary>
        public GameObject finalPanel, stopSecondIsland;
        /// <summary>
        /// mis_8_point releases the wait for the final approach and finalTrig the wait after the
        /// final panel; both are cleared at mission 8 start.
        /// </summary>
        public bool mis_8_point, finalTrig;
        [Space (10), Header ("Mission Objects")]
        public List<GameObject> missionObjects;
        /// <summary>
        /// Shared reference to the object just spawned. It is a field, so it keeps the last spawn
        /// from earlier code until a branch reassigns it.
        /// </summary>
        GameObject go;

        /// <summary>
        /// Drops the static reference so inst no longer points at a destroyed component.
        /// </summary>
        private void OnDestroy () {
            inst = null;
        }
        /// <summary>
        /// Sets the static reference and gives missionObjects a fresh list, discarding anything
        /// assigned in the inspector.
        /// </summary>
        private void Awake () {
            inst = this;
            missionObjects = new List<GameObject> ();
        }

        /// <summary>
        /// Enumerator of the running mission, kept so StopMission can stop that exact coroutine.
        /// </summary>
        IEnumerator mission;
        /// <summary>
        /// Builds a new enumerator and starts it. The switch runs immediately up to its first
        /// yield, so currentMission and second must be set before this call.
        /// </summary>
        public void StartMission () {
            mission = StartMissionIE ();
            StartCoroutine (mission);
        }

        /// <summary>
        /// Stops the mission coroutine after turning the arrow off and undoing changes made outside
        /// it. Coroutines the branch started itself, such as Move in mission 8, are separate and
        /// keep running. Tracked objects are not destroyed here; MisObjsClear does that.
        /// </summary>
        public void StopMission () {
            missionStop = true;
            NavigationArrow.inst.RotateOnOff (null, false);
            if (currentMission == 7) {
                // Removes the listener that mission 7 added at runtime; the button's persistent
                // (inspector) listeners stay. InHeli also removes itself once the helicopter has
                // been boarded.
                GameManager.instance.getInHelic.GetComponent<Button> ().onClick.RemoveListener (InHeli);
            }
            if (currentMission == 8) {
                stopSecondIsland.SetActive (true);
            }

            StopCoroutine (mission);
        }

        /// <summary>
        /// Runs one mission script chosen by currentMission. WaitForSecondsRealtime keeps counting
        /// while Time.timeScale is 0, but plain WaitForSeconds only advances while timeScale is
        /// above zero, which is why most branches set it to 1 before relying on such waits.
        /// </summary>
        IEnumerator StartMissionIE () {
            switch (currentMission) {
                // Первая миссия
                case 0:
                    // Normal speed is restored first, because the 20.583 second wait below uses
                    // scaled time and would not finish if time were paused at zero.
                    Time.timeScale = 1;
                    missionOn = true; //Квест включен
                    // Only the first run plays the intro, swapping the main camera and UI for the
                    // cinema animator while the clip plays.
                    if (!second) {
                        CreateAI.inst.CreateObjects (false);
                        UnityEngine.Object.FindObjectOfType<CameraHandler> ().mainCamera.gameObject.SetActive (false);
                        groupUI.SetActive (false);

                        mis1Obj.SetActive (true);
                        cinema.gameObject.SetActive (true);
                        AudioManager.inst.ActionSound (airlaner, 1);
                        cinema.CrossFade ("Mis_1_1", 0);

                        yield return new WaitForSeconds (20.583f);
                    }
                    second = true;
                    GameManager.instance.TeleportPlayer ("NewGamePos"); //Перемещение к точке
                    // The mission vehicle is tracked so MisObjsClear removes it with the rest of
                    // the mission.
                    missionObjects.Add (Instantiate (veh_mis_0, pos_veh_mis_0.position, pos_veh_mis_0.rotation));
                    yield return new WaitForSecondsRealtime (0.5f);
                    PlayerManager.inst.BlackPanel (false);
                    mis1Obj.SetActive (false);
                    cinema.gameObject.SetActive (false);
                    UnityEngine.Object.FindObjectOfType<CameraHandler> ().mainCamera.gameObject.SetActive (true);
                    groupUI.SetActive (true);
                    UnityEngine.Object.FindObjectOfType<AnimationWeapon> ().WeaponType ();
                    yield return new WaitForSecondsRealtime (1f);

                    NavigationArrow.inst.RotateOnOff (GameManager.instance.points[0].transform, true); //NAV Arrow
                    DialogeSystem.inst.StartDialoge (firstDialoge);
                    break;
                    // Тире первая миссия
                case 1:
                    // First-run setup for missions 1 to 8 follows one pattern, with small
                    // differences in arguments: BlackPanel(true), a one-second realtime wait, an
                    // ad unless noAD is set, then cleanup of objects, minimap, saves and missions.
                    if (!second) {
                        PlayerManager.inst.BlackPanel (true); //Black
                        yield return new WaitForSecondsRealtime (1f);
                        if (!PlayerManager.inst.noAD) {
                            // The implicit bool test on the Unity object skips the ad when
                            // AdsManager.Instance is missing or destroyed.
                            if (AdsManager.Instance) {
                                AdsManager.Instance.ShowAds (Location.MainMenu);
                            }
                        }
                        PlayerManager.inst.DestroingObjects (false);
                        CreateAI.inst.CreateObjects (false);
                        Minimap.inst.RemoveAll ();
                        GameManager.instance.OffSaves ();
                        GameManager.instance.OffMissions ();
                    }
                    second = true;

                    missionOn = true; //Квест включен
                    // Scoring state is reset outside the first-run block, so a repeated start also
                    // begins from zero.
                    tireSuc = 0;
                    hits = 0;

                    takePist = false;
                    takeAK = false;
                    takeSnip = false;
                    takeVulk = false;
                    // Each pickup component is added only when missing, so repeated runs do not
                    // stack several WaitTakeWeapon components on one object.
                    if (!pistUI.GetComponent<WaitTakeWeapon> ()) pistUI.AddComponent<WaitTakeWeapon> ().weap = TireWeapon.pistol;
                    if (!akUI.GetComponent<WaitTakeWeapon> ()) akUI.AddComponent<WaitTakeWeapon> ().weap = TireWeapon.ak47;
                    if (!snipUI.GetComponent<WaitTakeWeapon> ()) snipUI.AddComponent<WaitTakeWeapon> ().weap = TireWeapon.sniper;
                    if (!vulkUI.GetComponent<WaitTakeWeapon> ()) vulkUI.AddComponent<WaitTakeWeapon> ().weap = TireWeapon.vulkan;

                    GameManager.instance.TeleportPlayer ("Resp_TireIn"); //Перемещение к точке
                    yield return new WaitForSecondsRealtime (0.5f);
                    PlayerManager.inst.BlackPanel (false); //Black
                    yield return new WaitForSecondsRealtime (1f);
                    DialogeSystem.inst.StartDialoge (inTire[0]); //Start dialoge
                    PlayerManager.inst.GiveWeaponForTime (1, 7);
                    yield return new WaitForSeconds (1f);
                    PlayerManager.inst.TextMessage (6, "Take pistol and get ready", true);
                    UnityEngine.Object.FindObjectOfType<AnimationWeapon> ().WeaponType ();
                    UnityEngine.Object.FindObjectOfType<AnimationWeapon> ().Pistols ();
                    // Waits frame by frame until takePist is set; yield return null resumes every
                    // frame even when timeScale is 0.
                    while (!takePist) {
                        yield return null;
                    }
                    yield return new WaitForSeconds (.5f);
                    PlayerManager.inst.StopMes (0, null);
                    yield return new WaitForSeconds (.6f);
                    // The countdown reuses the message that TextMessage opened and rewrites its
                    // Text child for 2, 1 and Start rather than opening new messages.
                    PlayerManager.inst.TextMessage (5, "3...", true);
                    yield return new WaitForSeconds (1.5f);
                    PlayerManager.inst.message.GetComponentInChildren<Text> ().text = "2...";
                    yield return new WaitForSeconds (1);
                    PlayerManager.inst.message.GetComponentInChildren<Text> ().text = "1...";
                    yield return new WaitForSeconds (1);
                    PlayerManager.inst.message.GetComponentInChildren<Text> ().text = "Start!";
                    // Spawns one target per entry at the transform its ID selects, moving along
                    // that spawn's forward axis scaled by direction, with a 5 second gap between
                    // spawns; every target is tracked.
                    for (int i = 0; i < pistolTargets.Count; i++) {
                        GameObject go = Instantiate (targetTire, tireSpawns[pistolTargets[i].ID].position, tireSpawns[pistolTargets[i].ID].rotation);
                        go.GetComponent<TargetAI> ().Init (pistolTargets[i].speedUp, pistolTargets[i].speedMove, pistolTargets[i].move, tireSpawns[pistolTargets[i].ID].forward * pistolTargets[i].direction, pistolTargets[i].lifeTime);
                        missionObjects.Add (go);
                        yield return new WaitForSeconds (5);
                    }
                    yield return new WaitForSeconds (3);
                    // Passing needs more than half the targets, using integer division: with 7
                    // targets 7 / 2 = 3, so 4 hits pass; with 6 targets the mark is also 4 hits.
                    if (hits > pistolTargets.Count / 2) {
                        tireSuc++;
                        Analytics.CustomEvent ("tire_pistol");
                    }
                    PlayerManager.inst.TextMessage (3, hits + " hits in the target from " + pistolTargets.Count, true);
                    hits = 0;
                    yield return new WaitForSeconds (4);
                    PlayerManager.inst.BlackPanel (true); //Black
                    yield return new WaitForSeconds (1f);
                    PlayerManager.inst.GiveWeaponForTime (11, 4);
                    GameManager.instance.TeleportPlayer ("Resp_TireIn"); //Перемещение к точке
                    yield return new WaitForSecondsRealtime (0.5f);
                    PlayerManager.inst.BlackPanel (false); //Black
                    yield return new WaitForSecondsRealtime (1f);
                    PlayerManager.inst.TextMessage (6, "Take AK-47 and get ready", true);
                    UnityEngine.Object.FindObjectOfType<AnimationWeapon> ().WeaponType ();
                    UnityEngine.Object.FindObjectOfType<AnimationWeapon> ().Light ();

                    while (!takeAK) {
                        yield return null;
                    }
                    yield return new WaitForSeconds (.5f);
                    PlayerManager.inst.StopMes (0, null);
                    yield return new WaitForSeconds (.6f);
                    PlayerManager.inst.TextMessage (5, "3...", true);
                    yield return new WaitForSeconds (1.5f);
                    PlayerManager.inst.message.GetComponentInChildren<Text> ().text = "2...";
                    yield return new WaitForSeconds (1);
                    PlayerManager.inst.message.GetComponentInChildren<Text> ().text = "1...";
                    yield return new WaitForSeconds (1);
                    PlayerManager.inst.message.GetComponentInChildren<Text> ().text = "Start!";
                    // Same flow as the pistol round, but with a 4 second gap between AK targets.
                    for (int a = 0; a < AKTargets.Count; a++) {
                        GameObject go = Instantiate (targetTire, tireSpawns[AKTargets[a].ID].position, tireSpawns[AKTargets[a].ID].rotation);
                        go.GetComponent<TargetAI> ().Init (AKTargets[a].speedUp, AKTargets[a].speedMove, AKTargets[a].move, tireSpawns[AKTargets[a].ID].forward * AKTargets[a].direction, AKTargets[a].lifeTime);
                        missionObjects.Add (go);
                        yield return new WaitForSeconds (4);
                    }
                    yield return new WaitForSeconds (3);
                    if (hits > AKTargets.Count / 2) {
                        tireSuc++;
                        Analytics.CustomEvent ("tire_ak47");
                    }
                    PlayerManager.inst.TextMessage (3, hits + " hits in the target from " + AKTargets.Count, true);
                    hits = 0;
                    yield return new WaitForSeconds (4);
                    PlayerManager.inst.BlackPanel (true);
                    yield return new WaitForSeconds (1f);
                    PlayerManager.inst.GiveWeaponForTime (15, 2);
                    GameManager.instance.TeleportPlayer ("Resp_TireIn");
                    yield return new WaitForSecondsRealtime (0.5f);
                    PlayerManager.inst.BlackPanel (false); //Black
                    yield return new WaitForSecondsRealtime (1f);
                    PlayerManager.inst.TextMessage (6, "Take sniper rifle and get ready", true);
                    UnityEngine.Object.FindObjectOfType<AnimationWeapon> ().WeaponType ();
                    UnityEngine.Object.FindObjectOfType<AnimationWeapon> ().Light ();
                    while (!takeSnip) {
                        yield return null;
                    }
                    yield return new WaitForSeconds (.5f);
                    PlayerManager.inst.StopMes (0, null);
                    yield return new WaitForSeconds (.6f);
                    PlayerManager.inst.TextMessage (5, "3...", true);
                    yield return new WaitForSeconds (1.5f);
                    PlayerManager.inst.message.GetComponentInChildren<Text> ().text = "2...";
                    yield return new WaitForSeconds (1);
                    PlayerManager.inst.message.GetComponentInChildren<Text> ().text = "1...";
                    yield return new WaitForSeconds (1);
                    PlayerManager.inst.message.GetComponentInChildren<Text> ().text = "Start!";
                    // Sniper round keeps the 4 second spacing but waits 4 seconds instead of 3
                    // after the last spawn before scoring.
                    for (int b = 0; b < snipTargets.Count; b++) {
                        GameObject go = Instantiate (targetTire, tireSpawns[snipTargets[b].ID].position, tireSpawns[snipTargets[b].ID].rotation);
                        go.GetComponent<TargetAI> ().Init (snipTargets[b].speedUp, snipTargets[b].speedMove, snipTargets[b].move, tireSpawns[snipTargets[b].ID].forward * snipTargets[b].direction, snipTargets[b].lifeTime);
                        missionObjects.Add (go);
                        yield return new WaitForSeconds (4f);
                    }
                    yield return new WaitForSeconds (4);
                    if (hits > snipTargets.Count / 2) {
                        tireSuc++;
                        Analytics.CustomEvent ("tire_sniper");
                    }
                    PlayerManager.inst.TextMessage (3, hits + " hits in the target from  " + snipTargets.Count, true);
                    hits = 0;
                    yield return new WaitForSeconds (4);
                    PlayerManager.inst.BlackPanel (true);
                    yield return new WaitForSeconds (1f);
                    PlayerManager.inst.GiveWeaponForTime (20, 0);
                    GameManager.instance.TeleportPlayer ("Resp_TireIn");
                    yield return new WaitForSecondsRealtime (0.5f);
                    PlayerManager.inst.BlackPanel (false); //Black
                    yield return new WaitForSecondsRealtime (1f);
                    PlayerManager.inst.TextMessage (6, "Take Vulcan and get ready", true);
                    UnityEngine.Object.FindObjectOfType<AnimationWeapon> ().WeaponType ();
                    UnityEngine.Object.FindObjectOfType<AnimationWeapon> ().Heavy ();
                    while (!takeVulk) {
                        yield return null;
                    }

                    yield return new WaitForSeconds (.5f);
                    PlayerManager.inst.StopMes (0, null);

                    yield return new WaitForSeconds (.6f);
                    PlayerManager.inst.TextMessage (5, "3...", true);
                    yield return new WaitForSeconds (1.5f);
                    PlayerManager.inst.message.GetComponentInChildren<Text> ().text = "2...";
                    yield return new WaitForSeconds (1);
                    PlayerManager.inst.message.GetComponentInChildren<Text> ().text = "1...";
                    yield return new WaitForSeconds (1);
                    PlayerManager.inst.message.GetComponentInChildren<Text> ().text = "Start!";
                    // The Vulcan round spawns fastest, every 1.5 seconds, and scores after only 2
                    // seconds.
                    for (int c = 0; c < vulcanTargets.Count; c++) {
                        GameObject go = Instantiate (targetTire, tireSpawns[vulcanTargets[c].ID].position, tireSpawns[vulcanTargets[c].ID].rotation);
                        go.GetComponent<TargetAI> ().Init (vulcanTargets[c].speedUp, vulcanTargets[c].speedMove, vulcanTargets[c].move, tireSpawns[vulcanTargets[c].ID].forward * vulcanTargets[c].direction, vulcanTargets[c].lifeTime);
                        missionObjects.Add (go);
                        yield return new WaitForSeconds (1.5f);
                    }
                    yield return new WaitForSeconds (2);
                    if (hits > vulcanTargets.Count / 2) {
                        tireSuc++;
                        Analytics.CustomEvent ("tire_minigun");
                    }
                    PlayerManager.inst.TextMessage (3, hits + " hits in the target from " + vulcanTargets.Count, true);
                    hits = 0;
                    yield return new WaitForSeconds (4);
                    PlayerManager.inst.BlackPanel (true);
                    yield return new WaitForSeconds (1f);
                    PlayerManager.inst.GiveWeaponForTime (18, 1);
                    GameManager.instance.TeleportPlayer ("Resp_TireIn");
                    // Cleared before the car spawns so a value left over from an earlier run
                    // cannot end the wait at once.
                    destrVeh_1 = false;
                    // The car uses spawn transform 12 and is tracked in missionObjects like the
                    // targets.
                    missionObjects.Add (Instantiate (targetVeh, tireSpawns[12].position, tireSpawns[12].rotation));
                    yield return new WaitForSecondsRealtime (0.5f);
                    PlayerManager.inst.BlackPanel (false); //Black
                    yield return new WaitForSecondsRealtime (1f);
                    PlayerManager.inst.TextMessage (3, "Take RPG and smash the car", true);
                    UnityEngine.Object.FindObjectOfType<AnimationWeapon> ().WeaponType ();
                    UnityEngine.Object.FindObjectOfType<AnimationWeapon> ().Heavy ();
                    // Gives the player up to 15 seconds: t adds each frame's scaled deltaTime
                    // while the loop waits about one frame per pass, and it ends early once
                    // destrVeh_1 turns true. At 60 frames per second that is roughly 900 passes.
                    float t = 0;
                    while (!destrVeh_1 && t < 15) {
                        t += Time.deltaTime;
                        yield return new WaitForSeconds (Time.deltaTime);
                    }
                    // A destroyed car counts as the fifth possible success.
                    if (destrVeh_1) {
                        tireSuc++;
                        Analytics.CustomEvent ("tire_rpg");
                    }
                    yield return new WaitForSeconds (2);
                    //tireSuc - успехи в тире
                    DialogeSystem.inst.StartDialoge (inTire[1]);
                    break;
                case 2:
                    if (!second) {
                        PlayerManager.inst.BlackPanel (true);
                        yield return new WaitForSecondsRealtime (1f);
                        if (!PlayerManager.inst.noAD) {
                            if (AdsManager.Instance) {
                                AdsManager.Instance.ShowAds (Location.MainMenu);
                            }
                        }
                        PlayerManager.inst.DestroingObjects (false);
                        Minimap.inst.RemoveAll ();
                        GameManager.instance.OffSaves ();
                        GameManager.instance.OffMissions ();
                    } else {
                        // On a repeat run the first-run cleanup is skipped and CreateObjects(true)
                        // is called instead.
                        CreateAI.inst.CreateObjects (true);
                    }
                    second = true;
                    pointMis2 = false;
                    isDeadMis2 = false;
                    missionOn = true;
                    GameManager.instance.TeleportPlayer ("Resp_Tomas");
                    PlayerManager.inst.TakeWeapon (1, 3, true);
                    GameManager.instance.points[1].SetActive (true);
                    Minimap.inst.AddObject (GameManager.instance.points[1].transform, 1);
                    NavigationArrow.inst.RotateOnOff (GameManager.instance.points[1].transform, true);
                    // Props go in first, at index 0 when the list started empty, which puts the
                    // target at index 1 further down.
                    missionObjects.Add (Instantiate (propsMis2));

                    Time.timeScale = 1;
                    yield return new WaitForSecondsRealtime (0.5f);
                    PlayerManager.inst.BlackPanel (false);
                    yield return new WaitForSecondsRealtime (1f);

                    while (!pointMis2) {
                        yield return null;
                    }
                    Time.timeScale = 1;

                    // Wanted stars are blocked while the target lives. After the kill two stars
                    // are added and allowed again, and the branch holds until stars drop back to
                    // 0.
                    PoliceManager.inst.canStars = false;
                    go = Instantiate (targetKill, targetPos.position, targetPos.rotation);
                    missionObjects.Add (go);
                    go.GetComponent<AIManager> ().InitMission ();
                    // missionObjects[1] is the target just spawned only when the list was empty as
                    // the mission began; otherwise the minimap and camera would follow a different
                    // object.
                    Minimap.inst.AddObject (missionObjects[1].transform, 0);
                    NavigationArrow.inst.RotateOnOff (go.transform, true);

                    yield return new WaitForSeconds (3);
                    UnityEngine.Object.FindObjectOfType<CameraHandler> ().TargetCamera (missionObjects[1].transform, 2);

                    while (!isDeadMis2) {
                        yield return null;
                    }
                    PoliceManager.inst.PlusStar (2);
                    PoliceManager.inst.canStars = true;
                    while (PoliceManager.inst.stars != 0)
                        yield return null;
                    yield return new WaitForSeconds (1);
                    break;
                case 3:
                    if (!second) {
                        PlayerManager.inst.BlackPanel (true);
                        yield return new WaitForSecondsRealtime (1f);
                        if (!PlayerManager.inst.noAD) {
                            if (AdsManager.Instance) {
                                AdsManager.Instance.ShowAds (Location.MainMenu);
                            }
                        }
                        // Unlike the other missions, mission 3 passes true to DestroingObjects.
                        PlayerManager.inst.DestroingObjects (true);
                        Minimap.inst.RemoveAll ();
                        GameManager.instance.OffSaves ();
                        GameManager.instance.OffMissions ();
                    } else {
                        CreateAI.inst.CreateObjects (true);
                    }
                    second = true;
                    missionOn = true;
                    pointMis3 = false;
                    GameManager.instance.TeleportPlayer ("Resp_Tomas");
                    PlayerManager.inst.TakeWeapon (1, 3, true);
                    GameManager.instance.points[2].SetActive (true);
                    Minimap.inst.AddObject (GameManager.instance.points[2].transform, 1);

                    // missionStop is reset only after the current frame has ended; this is the
                    // only place in the class that sets it back to false.
                    yield return new WaitForEndOfFrame ();
                    missionStop = false;
                    missionObjects.Add (Instantiate (propsMis3));
                    // The first target lands at missionObjects index 1 and becomes the arrow's
                    // goal while the message asks the player to reach the car.
                    go = Instantiate (targetsMis3[0], targetsPosMis3[0].position, targetsPosMis3[0].rotation);
                    missionObjects.Add (go);
                    NavigationArrow.inst.RotateOnOff (go.transform, true);

                    Time.timeScale = 1;
                    yield return new WaitForSecondsRealtime (0.5f);
                    PlayerManager.inst.BlackPanel (false);
                    yield return new WaitForSecondsRealtime (1f);

                    PlayerManager.inst.TextMessage (3, "Get into the car near");

                    while (!pointMis3) {
                        yield return null;
                    }

                    CreateAI.inst.createPolice = false;

                    PlayerManager.inst.BlackPanel (true);
                    yield return new WaitForSeconds (1);
                    groupUI.SetActive (false);
                    UnityEngine.Object.FindObjectOfType<CameraHandler> ().mainCamera.gameObject.SetActive (false);
                    cinema.gameObject.SetActive (true);
                    cinema.CrossFade ("Mis_3", 0);
                    // Spawns targetsMis3[1] onward at matching positions, so they occupy
                    // missionObjects index 2 and up; each gets InitMission and a minimap icon of
                    // type 0.
                    for (int h = 1; h < targetsMis3.Length; h++) {
                        go = Instantiate (targetsMis3[h], targetsPosMis3[h].position, targetsPosMis3[h].rotation);
                        missionObjects.Add (go);
                        go.GetComponent<AIManager> ().InitMission ();
                        Minimap.inst.AddObject (go.transform, 0);
                    }

                    // The object at index 1 is moved to targetsPosMis3[5] while the Mis_3 cutscene
                    // runs.
                    missionObjects[1].transform.position = targetsPosMis3[5].position;
                    missionObjects[1].transform.rotation = targetsPosMis3[5].rotation;

                    yield return new WaitForSeconds (.5f);
                    PlayerManager.inst.BlackPanel (false);
                    yield return new WaitForSeconds (.5f);
                    GameManager.instance.GetInOut (1);
                    yield return new WaitForSeconds (1.5f);
                    GameManager.instance.TeleportPlayer (targetsPosMis3[6]);
                    // missionObjects[4] is targetsMis3[3] when the list started empty: props at 0,
                    // targetsMis3[0] at 1, then targetsMis3[1] onward from 2.
                    missionObjects[4].GetComponent<Mis3Trgts> ().Moving ();

                    yield return new WaitForSeconds (3);
                    cinema.gameObject.SetActive (false);
                    UnityEngine.Object.FindObjectOfType<CameraHandler> ().mainCamera.gameObject.SetActive (true);
                    groupUI.SetActive (true);
                    // The game is paused for the dialogue. The WaitForSeconds(1) below uses scaled
                    // time, so the branch only continues after something raises timeScale above
                    // zero again.
                    Time.timeScale = 0;
                    DialogeSystem.inst.StartDialoge (dMis3);
                    yield return new WaitForSeconds (1);
                    // Every object from index 2 on must carry a Mis3Trgts component, since the
                    // GetComponent result is used directly.
                    for (int l = 2; l < missionObjects.Count; l++) {
                        missionObjects[l].GetComponent<Mis3Trgts> ().Agression ();
                    }
                    GameManager.instance.points[3].SetActive (true);
                    Minimap.inst.AddObject (GameManager.instance.points[3].transform, 1);
                    PlayerManager.inst.TextMessage (4, "Need to get back to Thomas");

                    // Finds the scene's Mis3Veh, calls Change on it and points the arrow at it as
                    // the next goal; the branch then ends.
                    Mis3Veh veh = UnityEngine.Object.FindObjectOfType<Mis3Veh> ();
                    veh.Change ();
                    NavigationArrow.inst.RotateOnOff (veh.transform, true);
                    break;
                case 4:
                    //quest 3 kill

                    if (!second) {
                        PlayerManager.inst.BlackPanel (true);
                        yield return new WaitForSecondsRealtime (1f);
                        if (!PlayerManager.inst.noAD) {
                            if (AdsManager.Instance) {
                                AdsManager.Instance.ShowAds (Location.MainMenu);
                            }
                        }
                        PlayerManager.inst.DestroingObjects (false);
                        Minimap.inst.RemoveAll ();

                        GameManager.instance.OffSaves ();
                        GameManager.instance.OffMissions ();
                    } else {
                        CreateAI.inst.CreateObjects (true);
                    }
                    second = true;
                    missionOn = true; //Квест включен

                    GameManager.instance.TeleportPlayer ("Resp_0");
                    GameManager.instance.points[4].SetActive (true);

                    // targetsMis4[0] is the marked objective with minimap icon 4 and the arrow;
                    // the others are copies of targetsMis4[1], initialised with InitMission but
                    // given no minimap icon.
                    go = Instantiate (targetsMis4[0], targetsPosMis4[0].position, targetsPosMis4[0].rotation);
                    missionObjects.Add (go);
                    Minimap.inst.AddObject (go.transform, 4);
                    NavigationArrow.inst.RotateOnOff (go.transform, true);

                    for (int n = 1; n < targetsPosMis4.Length; n++) {
                        go = Instantiate (targetsMis4[1], targetsPosMis4[n].position, targetsPosMis4[n].rotation);
                        missionObjects.Add (go);
                        go.GetComponent<AIManager> ().InitMission ();
                    }

                    // The branch ends once BlackPanel(false) runs; no completion wait follows in
                    // this coroutine.
                    Time.timeScale = 1;
                    yield return new WaitForSeconds (.5f);
                    PlayerManager.inst.BlackPanel (false);
                    break;
                // Missions 5 and 6 share this branch and both use the mission 6 props and item.
                case 5:
                case 6:
                    if (!second) {
                        PlayerManager.inst.BlackPanel (true);
                        yield return new WaitForSecondsRealtime (1f);
                        if (!PlayerManager.inst.noAD) {
                            if (AdsManager.Instance) {
                                AdsManager.Instance.ShowAds (Location.MainMenu);
                            }
                        }
                        PlayerManager.inst.DestroingObjects (false);
                        Minimap.inst.RemoveAll ();

                        GameManager.instance.OffSaves ();
                        GameManager.instance.OffMissions ();
                    } else {
                        CreateAI.inst.CreateObjects (true);
                    }
                    second = true;
                    missionOn = true;
                    GameManager.instance.TeleportPlayer ("Resp_Tomas");
                    missionObjects.Add (Instantiate (propsMis6));
                    // The item gets minimap icon 1 and becomes the arrow's goal.
                    go = Instantiate (itemPrefabMis6, itemPointMis6.position, itemPointMis6.rotation);
                    missionObjects.Add (go);

                    Minimap.inst.AddObject (go.transform, 1);
                    NavigationArrow.inst.RotateOnOff (go.transform, true);

                    Time.timeScale = 1;
                    PlayerManager.inst.BlackPanel (false);
                    break;
                case 7:
                    if (!second) {
                        PlayerManager.inst.BlackPanel (true);
                        yield return new WaitForSecondsRealtime (1f);
                        if (!PlayerManager.inst.noAD) {
                            if (AdsManager.Instance) {
                                AdsManager.Instance.ShowAds (Location.MainMenu);
                            }
                        }
                        PlayerManager.inst.DestroingObjects (false);
                        Minimap.inst.RemoveAll ();

                        GameManager.instance.OffSaves ();
                        GameManager.instance.OffMissions ();
                    }
                    // Unlike the other branches, mission 7 calls CreateObjects(false) and turns
                    // vehicle spawning on for both first and repeat runs.
                    CreateAI.inst.CreateObjects (false);
                    CreateAI.inst.createVehicles = true;
                    second = true;
                    missionOn = true;
                    mis_7_point = false;
                    GameManager.instance.TeleportPlayer ("Resp_Tomas");
                    // InHeli is attached at runtime and removes itself when it runs; StopMission
                    // also removes it if the mission stops first.
                    GameManager.instance.getInHelic.GetComponent<Button> ().onClick.AddListener (InHeli);
                    if (go != null)
                        NavigationArrow.inst.RotateOnOff (go.transform, true);

                    missionObjects.Add (Instantiate (propsMis7));

                    // The helicopter sits at missionObjects index 1 when the list started empty,
                    // which is the index InHeli removes from the minimap.
                    go = Instantiate (heliPref, spawnPointMis7[0].position, spawnPointMis7[0].rotation);
                    missionObjects.Add (go);
                    Minimap.inst.AddObject (go.transform, 1);

                    // Three guards, each drawn at random from prefab 0 or 1 (integer Random.Range
                    // excludes its upper bound). They are not added to missionObjects, so
                    // MisObjsClear does not destroy them.
                    for (int o = 1; o < 4; o++) {
                        go = Instantiate (trgtPrefMis7[Random.Range (0, 2)], spawnPointMis7[o].position, spawnPointMis7[o].rotation);
                        go.GetComponent<AIManager> ().reactionDistance = 25;
                        go.GetComponent<AIManager> ().InitMission ();
                        Minimap.inst.AddObject (go.transform, 0);
                    }

                    Time.timeScale = 1;
                    PlayerManager.inst.BlackPanel (false);
                    // Polled each frame until mis_7_point turns true.
                    while (!mis_7_point) {
                        yield return null;
                    }
                    NavigationArrow.inst.RotateOnOff (null, false);
                    Time.timeScale = 1;
                    PlayerManager.inst.BlackPanel (true);
                    yield return new WaitForSeconds (1);
                    // Hides and unregisters the roof point that InHeli showed.
                    GameManager.instance.points[11].SetActive (false);
                    Minimap.inst.RemoveObject (GameManager.instance.points[11].transform);
                    go = Instantiate (trgtPrefMis7[2], spawnPointMis7[4].position, spawnPointMis7[4].rotation);
                    missionObjects.Add (go);
                    go.GetComponent<AIManager> ().InitMission ();
                    Minimap.inst.AddObject (go.transform, 1);

                    for (int p = 5; p < spawnPointMis7.Length; p++) {
                        // Odd spawn indices get prefab 3 and even ones prefab 4: p = 5 gives 3, p
                        // = 6 gives 4, p = 7 gives 3.
                        go = Instantiate (trgtPrefMis7[(p % 2 == 1 ? 3 : 4)], spawnPointMis7[p].position, spawnPointMis7[p].rotation);
                        missionObjects.Add (go);
                        go.GetComponent<AIManager> ().InitMission ();
                    }
                    UnityEngine.Object.FindObjectOfType<CameraHandler> ().mainCamera.gameObject.SetActive (false);
                    groupUI.SetActive (false);
                    cinema.gameObject.SetActive (true);
                    cinema.CrossFade ("Mis_7", 0);

                    PlayerManager.inst.BlackPanel (false);
                    yield return new WaitForSeconds (1f);
                    // Only objects with a Mis7Trgt whose trgt is true get Moving(false); the Unity
                    // null check skips tracked objects that were already destroyed.
                    foreach (var mis in missionObjects) {
                        if (mis != null) {
                            Mis7Trgt trg = mis.GetComponent<Mis7Trgt> ();
                            if (trg != null && trg.trgt)
                                trg.Moving (false);
                        }
                    }
                    yield return new WaitForSeconds (2);
                    PlayerManager.inst.BlackPanel (true);
                    yield return new WaitForSeconds (1f);
                    UnityEngine.Object.FindObjectOfType<CameraHandler> ().mainCamera.gameObject.SetActive (true);
                    groupUI.SetActive (true);
                    cinema.gameObject.SetActive (false);
                    PlayerManager.inst.BlackPanel (false);
                    break;
                case 8:
                    if (!second) {
                        PlayerManager.inst.BlackPanel (true);
                        yield return new WaitForSecondsRealtime (1f);
                        if (!PlayerManager.inst.noAD) {
                            if (AdsManager.Instance) {
                                AdsManager.Instance.ShowAds (Location.MainMenu);
                            }
                        }
                        PlayerManager.inst.DestroingObjects (false);
                        Minimap.inst.RemoveAll ();
                        GameManager.instance.OffSaves ();
                        GameManager.instance.OffMissions ();
                    } else {
                        CreateAI.inst.CreateObjects (true);
                    }
                    second = true;
                    missionOn = true;
                    // The blocker stays hidden while mission 8 runs; StopMission shows it again.
                    stopSecondIsland.SetActive (false);
                    mis_8_point = false;
                    finalTrig = false;

                    GameManager.instance.TeleportPlayer ("Resp_0");

                    missionObjects.Add (Instantiate (propsMis8));

                    Time.timeScale = 1;
                    PlayerManager.inst.BlackPanel (false);
                    // A Mis8Final must exist in the scene at this point, or FindObjectOfType
                    // returns null and reading its transform fails.
                    NavigationArrow.inst.RotateOnOff (FindObjectOfType<Mis8Final> ().transform, true);
                    while (!mis_8_point) {
                        yield return null;
                    }
                    PlayerManager.inst.BlackPanel (true);
                    yield return new WaitForSeconds (1);
                    groupUI.SetActive (false);
                    UnityEngine.Object.FindObjectOfType<CameraHandler> ().mainCamera.gameObject.SetActive (false);

                    GameManager.instance.TeleportPlayer ("PlayerPos8");

                    // Move runs alongside this coroutine and walks the player forward for three
                    // seconds while the Mis_8 cutscene plays.
                    StartCoroutine (Move ());

                    cinema.gameObject.SetActive (true);
                    cinema.CrossFade ("Mis_8", 0);

                    PlayerManager.inst.BlackPanel (false);
                    // The final panel appears after 7 seconds of game time; finalTrig then holds
                    // the cutscene until it is set.
                    yield return new WaitForSeconds (7);
                    finalPanel.SetActive (true);
                    while (!finalTrig) {
                        yield return null;
                    }
                    cinema.gameObject.SetActive (false);
                    UnityEngine.Object.FindObjectOfType<CameraHandler> ().mainCamera.gameObject.SetActive (true);
                    groupUI.SetActive (true);
                    break;
            }
        }

        /// <summary>
        /// Destroys each tracked object and empties the list. Destroy takes effect at the end of
        /// the frame, while the list is cleared at once; the count check only skips work on an
        /// empty list.
        /// </summary>
        public void MisObjsClear () {
            if (missionObjects.Count != 0) {
                foreach (var mis in missionObjects) {
                    Destroy (mis);
                }
                missionObjects.Clear ();
            }
        }
        /// <summary>
        /// Destroys and untracks the first entry equal to go. Returning straight after Remove stops
        /// the foreach from continuing over a changed list, which would throw. If go is not
        /// tracked, nothing happens and it is not destroyed.
        /// </summary>
        public void DelMisObj (GameObject go) {
            if (missionObjects.Count != 0) {
                foreach (var mis in missionObjects) {
                    if (mis == go) {
                        Destroy (mis);
                        missionObjects.Remove (mis);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Button handler added by mission 7: removes the minimap icon of missionObjects[1], shows
        /// and registers roof point points[11], and spawns itemMis7 there. It aims the arrow by
        /// setting its target directly, then unsubscribes itself, so a second press does nothing
        /// from this handler.
        /// </summary>
        public void InHeli () {
            Minimap.inst.RemoveObject (missionObjects[1].transform);
            GameManager.instance.points[11].SetActive (true);
            Minimap.inst.AddObject (GameManager.instance.points[11].transform, 1);
            missionObjects.Add (Instantiate (itemMis7, GameManager.instance.points[11].transform.position, Quaternion.identity));
            PlayerManager.inst.TextMessage (5, "Fly to the roof next to the hospital", true);
            NavigationArrow.inst.target = GameManager.instance.points[11].transform;
            GameManager.instance.getInHelic.GetComponent<Button> ().onClick.RemoveListener (InHeli);
        }

        /// <summary>
        /// Scripted walk for mission 8 that turns player input off. Each frame it sets the player's
        /// move direction to its own forward vector with a move amount of 0.2, counting down 3
        /// seconds of scaled time before turning input back on.
        /// </summary>
        IEnumerator Move () {
            float timeLeft = 3;
            FindObjectOfType<InputHandler> ().canInput = false;
            while (timeLeft > 0) {
                PlayerManager.inst.player.GetComponent<StatesManager> ().inp.moveDirection = PlayerManager.inst.player.transform.forward;
                PlayerManager.inst.player.GetComponent<StatesManager> ().inp.moveAmount = .2f;
                timeLeft -= Time.deltaTime;
                yield return new WaitForSeconds (Time.deltaTime);
            }
            FindObjectOfType<InputHandler> ().canInput = true;
        }
    }
}
