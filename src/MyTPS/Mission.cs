using UnityEngine;
using MyTPS.Events;

namespace MyTPS
{
    public class Mission : MonoBehaviour
    {
        public Dialoge dialoge;
        public EventSystem endDial;
        // with stars if you break the law you can still complete the mission
        public bool withStars;
        // mission did not start
        public string textMes;
        public float timeMes;
        // walk through check point or enter vehicle
        public bool inCar; // trigger with vehicle
        public bool inHeli; // trigger with heli (for heli)
        public bool outCar = true; // exit vehicle
        public bool fastOut = true; // exit vehicle with animation
        public bool save = true;
        // for script
        public bool checkScript;
        public bool cantTake;

        private Rigidbody rb;
        private bool done;

        public void InitTrig()
        {
            done = false;
        }

        /// <summary>
        /// A vehicle entering an inHeli trigger pauses time and runs endDial. A collider tagged
        /// "GG" then goes through the star check.
        /// </summary>
        void OnTriggerEnter(Collider other)
        {
            if (cantTake) return;
            if (inHeli && other.transform.root.CompareTag("Vehicle")) // script and start dialoge for heli
            {
                Time.timeScale = 0f;
                endDial.Execute();
            }
            if (other.CompareTag("GG"))
            {
                if (withStars) // if you can complete the mission with stars
                {
                    DialogeSystem.inst.StartDialoge(dialoge);
                    // withStars missions skip both the mission save and the script path, and
                    // always need a dialoge.
                    Time.timeScale = 0f;
                }
                else if (PoliceManager.inst.stars == 0)
                {
                    if(save) PlayerManager.inst.MissionSave();
                    // if script, else dialogue
                    if(dialoge)
                        DialogeSystem.inst.StartDialoge(dialoge);
                    else endDial.Execute();
                    Time.timeScale = 0f;                 
                }
                else // if cant
                    PlayerManager.inst.TextMessage(timeMes, textMes, true);
            }
        }

        void OnTriggerStay(Collider other)
        {
            if (cantTake) return;
            // Fires at most once per InitTrig. It needs a vehicle with an AIVehicle component that
            // the player is driving.
            if (inCar && !done && other.transform.root.CompareTag("Vehicle") && other.transform.root.GetComponent<AIVehicle>() && other.transform.root.GetComponent<AIVehicle>().vehicleStatus == VehicleStatus.Player)
            {
                if (PoliceManager.inst.stars == 0)
                {
                    // The first frame only stores the rigidbody; later frames check its speed.
                    // sqrMagnitude below 10 means slower than about 3.16 units per second.
                    if (rb && rb == other.transform.root.GetComponent<Rigidbody>())
                    {
                        if (rb.velocity.sqrMagnitude < 10)
                        {
                            done = true;
                            Time.timeScale = 0f;
                            if (outCar) // if need to get out
                            {
                                if(fastOut) GameManager.instance.player.GetComponent<DriveVehicle>().FastOut();
                                else GameManager.instance.GetInOut(1);
                            }
                            if (save) PlayerManager.inst.MissionSave();
                            if (dialoge)
                                DialogeSystem.inst.StartDialoge(dialoge);
                            else endDial.Execute();
                        }
                    }
                    else rb = other.transform.root.GetComponent<Rigidbody>();
                }
                else // cant continue
                    PlayerManager.inst.TextMessage(timeMes, textMes, false);
            }
        }
    }
}
