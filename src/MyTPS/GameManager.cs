/*
 * Holds scene-wide game state and HUD control through the static instance. UI buttons write
 * vehicle input into static fields and ask to enter or leave a car, helicopter or tank through
 * GetInOut, which a shared cooldown throttles. Each frame it ticks the tachometer or altimeter
 * while their panel is active, reading the vehicle handed over by TakeTargetVehicle or
 * TakeHeliCont. It also toggles HUD groups, teleports the player and camera together, and switches
 * save points, missions, garages and mission points on and off together with their minimap icons.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using CnControls;

namespace MyTPS
{
    /// <summary>
    /// Game Manager regulates UI, player state, etc.
    /// </summary>
    public class GameManager : MonoBehaviour
    {
        /// <summary>
        /// Cleared in OnDestroy so the static reference does not outlive this manager.
        /// </summary>
        public static GameManager instance = null;
        [Header("AI Controller")]
        public VehicleCamera vehicleCamera;
        public CameraHandler playerCamera;
        public int maxVehicles = 8;
        public int maxHumans = 8;
        public int currentVehicles = 0;
        public int currentHumans = 0;
        [HideInInspector]
        public Transform player;

        [Space(10)]
        [Header("Drive Control")]
        public GameObject getInVehicle;
        public GameObject getInHelic;
        public GameObject getInTank;
        // Control vars for car
        public static float accelFwd;
        public static float accelBack;
        public static float steerAmount;
        public static bool shift;
        public static bool brake;
        // Control get in and get out
        public static bool driving;
        public static bool helicFlying;
        // Tank
        public static bool tank;
        /// <summary>
        /// Cooldown in seconds shared by all GetInOut requests; Update moves it toward 0.
        /// </summary>
        float drivingTimer;

        // Control vars for car
        public void VehicleAccelForward(float amount)
        {
            accelFwd = amount;
        }

        public void VehicleAccelBack(float amount)
        {
            accelBack = amount;
        }

        public void VehicleSteer(float amount)
        {
            steerAmount = amount;
        }

        public void VehicleHandBrake(bool HBrakeing)
        {
            brake = HBrakeing;
        }

        public void VehicleShift(bool Shifting)
        {
            shift = Shifting;
        }

        // Get in or out the vehicle
        public void GetInOut(int value)
        {
            // Codes: 0 enter car, 1 leave car, 2 start flying, 3 stop flying, 4 enter tank, 5
            // leave tank; other values do nothing. Any request while drivingTimer is above 0 is
            // dropped, e.g. leaving a car 2 s after entering it is ignored because the 3 s
            // cooldown still has 1 s left.
            switch(value)
            {
                case 0:
                    if (drivingTimer == 0)
                    {
                        driving = true;
                        drivingTimer = 3f;
                    }
                    break;
                case 1:
                    if (drivingTimer == 0)
                    {
                        driving = false;
                        drivingTimer = 3f;
                    }
                    break;
                case 2:
                    if (drivingTimer == 0)
                    {
                        helicFlying = true;
                        drivingTimer = 1f;
                    }
                    break;
                case 3:
                    if (drivingTimer == 0)
                    {
                        helicFlying = false;
                        drivingTimer = 1f;
                    }
                    break;
                case 4:
                    if (drivingTimer == 0)
                    {
                        tank = true;
                        drivingTimer = 1f;
                    }
                    break;
                case 5:
                    if (drivingTimer == 0)
                    {
                        tank = false;
                        drivingTimer = 1f;
                    }
                    break;
                default:
                    break;
            }
        }

        [Space(10)]
        [Header("Game UI")]
        // Game UI's
        public GameObject TPS_UI; // Personal UI
        public GameObject Car_UI; //Vehicle UI
        public GameObject Heli_UI; // Air vehicle UI
        public GameObject Tank_UI; // Tank UI
        public GameObject BorderMap;
        public GameObject HealthBar;
        public GameObject Stars;

        public SimpleJoystick jsk; // Joystick
        public SimpleJoystick jskFire; // JoystickFire

        public GameObject helpPanel; // Hint panel

        // Object touch indicator
        public RectTransform tipsTarget; 
        public RectTransform itemsTarget;

        // Tachometer
        public Image tachometerNeedle;
        public Text speedText;
        public Text gearText;
        AIVehicle AIVehicleComponent;
        int gear;
        private float thisAngle = -150;

        // Altimeter
        public Slider heightSlider;
        public Text heightText;
        public GameObject outHeli;
        public GameObject outVeh;
        HelicopterController heliCont;

        // Pause
        public GameObject stopPanel;

        void OnDestroy()
        {
            instance = null;
        }

        void Awake()
        {
            instance = this;
            // Requires an object tagged GG in the scene; Settings and PoliceManager must sit on
            // this same GameObject and are initialised here in Awake.
            player = GameObject.FindGameObjectWithTag("GG").transform;
            GetComponent<Settings>().Init();
            GetComponent<PoliceManager>().Init();
        }

        // System called every frame
        void Update()
        {
            // MoveTowards lands exactly on 0 instead of going below it, which lets GetInOut
            // compare drivingTimer == 0 directly.
            drivingTimer = Mathf.MoveTowards(drivingTimer, 0f, Time.deltaTime);
            if (Car_UI.activeInHierarchy)
                TachometerTick();
            if (Heli_UI.activeInHierarchy)
                HeliHeightTick();
        }

        // Take AIVehicle component
        public void TakeTargetVehicle()
        {
            // Must be called before Car_UI becomes active, since TachometerTick reads this
            // component every frame while that panel is shown.
            AIVehicleComponent = vehicleCamera.target.GetComponent<AIVehicle>();
        }

        // Working with the needle of the Tachometer
        void TachometerTick()
        {
            gear = AIVehicleComponent.currentGear;
            speedText.text = ((int)AIVehicleComponent.vehicleSpeed).ToString();
            // Automatic gearbox: a positive gear above speed 1 shows green digits, any other gear
            // above speed 1 shows a red R, and speed 1 or less shows a white N. Manual gearbox:
            // neutral shows N, any non-zero gear its number, gear 0 a red R.
            if(AIVehicleComponent.automaticGear)
            {
                if (gear > 0 && AIVehicleComponent.vehicleSpeed > 1)
                {
                    gearText.color = Color.green;
                    gearText.text = gear.ToString();
                }
                else if(AIVehicleComponent.vehicleSpeed > 1)
                {
                    gearText.color = Color.red;
                    gearText.text = "R";
                }
                else
                {
                    gearText.color = Color.white;
                    gearText.text = "N";
                }
            }
            else
            {
                if(AIVehicleComponent.neutralGear)
                {
                    gearText.color = Color.white;
                    gearText.text = "N";
                }
                else if(AIVehicleComponent.currentGear != 0)
                {
                    gearText.color = Color.green;
                    gearText.text = gear.ToString();
                }
                else
                {
                    gearText.color = Color.red;
                    gearText.text = "R";
                }
            }
            // Maps RPM to the needle angle: 3000 RPM gives 150 - 175 = -25, so the needle turns to
            // z = 25; 0 RPM gives -175 (z = 175); 6000 RPM gives 125, clamped to 90 (z = -90).
            thisAngle = AIVehicleComponent.motorRPM / 20f - 175;
            thisAngle = Mathf.Clamp(thisAngle, -180f, 90f);
            tachometerNeedle.rectTransform.rotation = Quaternion.Euler(0f, 0f, -thisAngle);
        }

        // Take Helicopter component
        public void TakeHeliCont(HelicopterController cont)
        {
            // Must be set before Heli_UI becomes active, since HeliHeightTick reads it every frame
            // while that panel is shown.
            heliCont = cont;
        }

        // Working with the slider of the Altimeter
        void HeliHeightTick()
        {
            // Height is world y minus 2: y = 12.7 shows 10.7 on the slider and "10" as text, and
            // the int cast truncates toward zero, so y = 1.5 shows "0".
            float h = heliCont.transform.position.y - 2f;
            heightSlider.value = h;
            heightText.text = ((int)h).ToString();
            // The leave-helicopter button is shown only while the helicopter reports IsOnGround.
            if (heliCont.IsOnGround)
                outHeli.SetActive(true);
            else
                outHeli.SetActive(false);
        }

        /// Off UI
        public void OffGUI()
        {
            TPS_UI.SetActive(false);
            Car_UI.SetActive(false);
            Heli_UI.SetActive(false);
            Tank_UI.SetActive(false);
            BorderMap.SetActive(false);
            HealthBar.SetActive(false);
            Stars.SetActive(false);
        }

        // On UI
        public void ReInit()
        {
            // Restores only the on-foot HUD; vehicle panels stay as OffGUI left them. Both
            // joysticks are released without firing events so no held input carries over.
            TPS_UI.SetActive(true);
            BorderMap.SetActive(true);
            HealthBar.SetActive(true);
            Stars.SetActive(true);
            jsk.PointerUpWithoutEvent();
            jskFire.PointerUpWithoutEvent();
        }

        // Teleportation player
        public void TeleportPlayer(string point)
        {
            // GameObject.Find returns only an active object with this exact name; the player and
            // camera both take its position and rotation, and the camera's LookAngle takes its yaw
            // so the view faces the point's forward direction.
            GameObject to = GameObject.Find(point);
            this.player.position = to.transform.position;
            playerCamera.transform.position = to.transform.position;
            this.player.rotation = to.transform.rotation;
            playerCamera.transform.rotation = to.transform.rotation;
            playerCamera.LookAngle = to.transform.eulerAngles.y;
        }

        public GameObject[] saves;
        public GameObject[] savePoints;

        public void TeleportPlayer(int saveID)
        {
            // saveID indexes savePoints directly, so it must lie within that array.
            this.player.position = savePoints[saveID].transform.position;
            playerCamera.transform.position = savePoints[saveID].transform.position;
            this.player.rotation = savePoints[saveID].transform.rotation;
            playerCamera.transform.rotation = savePoints[saveID].transform.rotation;
            playerCamera.LookAngle = savePoints[saveID].transform.eulerAngles.y;
        }

        public void TeleportPlayer(Transform point)
        {
            this.player.position = point.position;
            playerCamera.transform.position = point.position;
            this.player.rotation = point.rotation;
            playerCamera.transform.rotation = point.rotation;
            playerCamera.LookAngle = point.eulerAngles.y;
        }

        public MissionTimer[] missions;
        public GameObject[] points;
        [HideInInspector]
        public bool canCheckObstcl = true;

        public void OffSaves()
        {
            foreach (var save in saves)
            {
                Minimap.inst.RemoveObject(save.transform);
                save.SetActive(false);
            }              
        }

        public void OnMissions(RepeatMissions mission)
        {
            foreach (var msn in missions)
                msn.OnMission(mission);
        }

        public void OffMissions()
        {
            foreach (var msn in missions)
            {
                Minimap.inst.RemoveObject(msn.mission.transform);
                // InitTrig resets the mission trigger's done flag so it can fire again once
                // re-enabled; the mission object and its canvas are then hidden and taken off the
                // minimap.
                msn.mission.GetComponent<Mission>().InitTrig();
                msn.mission.SetActive(false);
                msn.canvas.SetActive(false);
            }
        }

        public Transform[] garages;
        public void OnOffGarage(bool on)
        {
            foreach (var garage in garages)
            {
                // Garages get minimap icon type 4 when on and lose their icon when off.
                if (on)
                    Minimap.inst.AddObject(garage, 4);
                else
                    Minimap.inst.RemoveObject(garage);
            }
        }

        public void OffPoints()
        {
            foreach (var pt in points)
            {
                Minimap.inst.RemoveObject(pt.transform);
                pt.GetComponent<Mission>().InitTrig();
                pt.SetActive(false);
            }
        }

        // Show help
        public void StartHelpPanel()
        {
            StartCoroutine(HelpPanel());
        }

        public IEnumerator HelpPanel()
        {
            // Scaled wait, so the panel appears 2 game seconds later and is held back while
            // Time.timeScale is 0.
            yield return new WaitForSeconds(2f);
            helpPanel.SetActive(true);
        }

        // Set Icon from canvas
        public void CurrentIcon(bool tips, Transform tr)
        {
            if(tips)
            {
                // Reparents the indicator under tr and zeroes both offsets so its edges sit on its
                // anchors inside the new parent; scale is reset because setting Transform.parent
                // keeps the world scale.
                tipsTarget.transform.parent = tr;
                tipsTarget.offsetMax = Vector2.zero;
                tipsTarget.offsetMin = Vector2.zero;
                tipsTarget.localScale = Vector3.one;
            }
            else
            {
                itemsTarget.transform.parent = tr;
                itemsTarget.offsetMax = Vector2.zero;
                itemsTarget.offsetMin = Vector2.zero;
                itemsTarget.localScale = Vector3.one;
            }
        }
    }
}
