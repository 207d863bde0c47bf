/*
 * Clears AI people, cars, bikes and wreckage that are no longer needed near the player, either
 * destroying them or handing them back to PoolerForAI and lowering the matching live counters on
 * GameManager or PoliceManager. Update runs its checks every frame once the one-second delay
 * started in OnEnable has passed, and clears an object only while its renderer is not visible.
 * Pooling does the same removal on demand, with no distance or visibility test. Both check in the
 * same order: a dead or walkAway person, then a police vehicle, then wreckage, people and vehicles
 * in general. A vehicle takes the people in its seats back to their pools along with it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace MyTPS
{
    /// <summary>
    /// One component per cleared object. The flags human, vehicle and wreckage pick the branch, and
    /// destroyObject turns each clear into Destroy instead of a pool return.
    /// </summary>
    public class DestroyGameObject : MonoBehaviour
    {
        //Отключение лишних обьектов и их возвращение в пуллер

        public float clearDistance = 150f; //Дистнация очистки отключенных обьектов

        /// <summary>
        /// Squared distance limit for police vehicles while stars is not 0. Update eases it toward
        /// dis while the car stays in range or in view.
        /// </summary>
        [HideInInspector]
        public float anotherDist; //Дистанция проверки полицейских тачек

        public GameObject myRoot; //Свой корневой обьект

        public Renderer myBody; //Свое тело (для проверки видемости)

        public bool human; //Является ли обьект человеком

        public bool vehicle; //Является ли обьект транспортом

        public bool wreckage; //Является ли обьект обломком

        public bool destroyObject; //Удалять ли данный обьект

        CarComponents cc; //Компоненты машины

        BikeComponents bc; //Компоненты мотоцикла

        StatesManager sm; //Менеджер состояния

        AIManager aim; //Менеджер ИИ

        AIVehicle aiv; //Менедер транспорта

        [HideInInspector]
        public float dis; //Квадрат дистанции очистки

        [HideInInspector]
        public bool wait;

        private float t;

        // Awake, not Start: a pooled object taken out and cleared again in the same frame (a
        // death or refusal right after a spawn) has not had its Start yet.
        void Awake()
        {
            // Cached once. Any of these may be null, and the branches below test the flags or null
            // before using them.
            cc = GetComponent<CarComponents>();
            bc = GetComponent<BikeComponents>();
            sm = GetComponent<StatesManager>();
            aim = GetComponent<AIManager>();
            aiv = GetComponent<AIVehicle>();
            // Changing clearDistance after Awake has no effect on dis until the object is created
            // again.
            dis = clearDistance * clearDistance;

            // Falls back to this object's own Renderer only when neither reference was set.
            if (myBody == null && myRoot == null)
                myBody = GetComponent<Renderer>();
        }

        void OnEnable()
        {
            // Reset on every enable, because pooled objects are switched off and on again rather
            // than created anew.
            wait = false;
            StartCoroutine(Wait());
        }

        IEnumerator Wait()
        {
            // Disabling the object stops this coroutine, so an object returned within the second
            // starts a fresh delay on its next enable.
            yield return new WaitForSeconds(1);
            wait = true;
        }

        // Update is called once per frame
        void Update()
        {
            // No clearing happens without a player to measure from, or during the grace second.
            if (!GameManager.instance.player || !wait)
                return;

            //Проверки отключения для людей
            if (sm)
                if (sm.states.isDead || aim.aiState == AIStates.walkAway)
                    if (!myBody.isVisible)
                    {
                        // Dead or walkAway people are cleared at any distance once they are out of
                        // view. If they are still visible, the code falls through to the later
                        // checks.
                        if (destroyObject)
                            Destroy(gameObject);
                        else
                        if (aim.policeAI)
                        {
                            // The kind number picks the pool: 1 polices, 2 swats, 3 soldiers. Any
                            // other value matches no pool.
                            var policeKind = aim.hashPolice;
                            if (policeKind == 1)
                                PoolerForAI.instance.ReturnInPool(PoolObjs.polices, myRoot);
                            if (policeKind == 2)
                                PoolerForAI.instance.ReturnInPool(PoolObjs.swats, myRoot);
                            if (policeKind == 3)
                                PoolerForAI.instance.ReturnInPool(PoolObjs.soldiers, myRoot);

                            // curPolice is lowered once for each police person cleared, whatever
                            // the kind.
                            PoliceManager.inst.curPolice -= 1;
                        }
                        else
                        {
                            GameManager.instance.currentHumans -= 1;
                            PoolerForAI.instance.ReturnInPool(PoolObjs.humans, myRoot);
                        }

                        return;
                    }

            //Проверки отключения для полицейских машин
            if (vehicle && aiv.policeAI && PoliceManager.inst.stars != 0)
            {
                // The car is cleared only when it is farther than anotherDist and unseen.
                // Otherwise, anotherDist moves toward dis by deltaTime/2 of the gap each frame.
                // For example, from 10000 toward 22500 at 60 fps, one frame adds about 104.
                if ((transform.position - GameManager.instance.player.transform.position).sqrMagnitude > anotherDist && !myBody.isVisible)
                {
                    if(destroyObject)
                        Destroy(gameObject);
                    else
                    {
                        // Each seat point holds at most the occupant at child 0. Every police
                        // occupant goes back to its own pool before the car does.
                        foreach (Transform item in cc.sitPoint)
                        {
                            if (item.childCount != 0)
                            {
                                // The kind is read from the occupant's own AIManager, not from
                                // this object's.
                                var policeKind = item.GetChild(0).GetComponent<AIManager>().hashPolice;
                                if (policeKind == 1)
                                    PoolerForAI.instance.ReturnInPool(PoolObjs.polices, item.GetChild(0).gameObject);
                                if (policeKind == 2)
                                    PoolerForAI.instance.ReturnInPool(PoolObjs.swats, item.GetChild(0).gameObject);
                                if (policeKind == 3)
                                    PoolerForAI.instance.ReturnInPool(PoolObjs.soldiers, item.GetChild(0).gameObject);

                                PoliceManager.inst.curPolice -= 1;
                            }
                        }

                        // The vehicle pool follows the same 1, 2, 3 scheme: polVeh, swatVeh,
                        // soldVeh.
                        var vehicleKind = aiv.hashPolVehicle;
                        if (vehicleKind == 1)
                            PoolerForAI.instance.ReturnInPool(PoolObjs.polVeh, myRoot);
                        if (vehicleKind == 2)
                            PoolerForAI.instance.ReturnInPool(PoolObjs.swatVeh, myRoot);
                        if (vehicleKind == 3)
                            PoolerForAI.instance.ReturnInPool(PoolObjs.soldVeh, myRoot);
                        // Cars marked notPol were never counted in curPoliceCars, so they are not
                        // subtracted.
                        if (!aiv.notPol)
                            PoliceManager.inst.curPoliceCars--;
                    }
                }
                else
                    anotherDist = Mathf.Lerp(anotherDist, dis, Time.deltaTime / 2);

                // While the player has stars, police cars return here whether or not they were
                // cleared, so they never reach the general distance check below.
                return;
            }

            //Пропроверки отключения для тачек, людей, обломков
            if ((transform.position - GameManager.instance.player.transform.position).sqrMagnitude > dis && !myBody.isVisible)
            {
                // Destroy takes effect at the end of the frame, so the checks below still run for
                // a wreckage object in this frame.
                if (wreckage)
                    Destroy(gameObject);

                // Uses the plain dis limit with no easing, unlike the police car branch.
                if (human)
                {
                    if (destroyObject)
                        Destroy(gameObject);
                    else
                    {
                        if (!aim.policeAI)
                        {
                            // A walking civilian with no wanted stars is handed to CreateAI
                            // through its transform instead of being pooled, and currentHumans is
                            // left unchanged.
                            if (aim.aiState == AIStates.walk && PoliceManager.inst.stars == 0)
                            {
                                CreateAI.inst.ChangeHumanTransorm(transform);
                            }
                            else
                            {
                                // Civilians in any other state, or while stars are up, go back to
                                // the humans pool.
                                GameManager.instance.currentHumans -= 1;
                                PoolerForAI.instance.ReturnInPool(PoolObjs.humans, myRoot);
                            }
                        }
                        else
                        {
                            var policeKind = aim.hashPolice;
                            if (policeKind == 1)
                                PoolerForAI.instance.ReturnInPool(PoolObjs.polices, myRoot);
                            if (policeKind == 2)
                                PoolerForAI.instance.ReturnInPool(PoolObjs.swats, myRoot);
                            if (policeKind == 3)
                                PoolerForAI.instance.ReturnInPool(PoolObjs.soldiers, myRoot);

                            PoliceManager.inst.curPolice--;
                        }

                        // Only the pool and relocation paths return here. When destroyObject is
                        // set, the vehicle check below still runs.
                        return;
                    }
                }

                if (vehicle)
                {
                    if (destroyObject)
                        Destroy(gameObject);
                    else
                    {
                        // A car that has not reacted, with no stars active, is restored to full
                        // health and handed to CreateAI for reuse, with no counters touched.
                        if (!aiv.react && PoliceManager.inst.stars == 0)
                        {
                            // Copies health into mHealth before the handover, so the reused car
                            // starts undamaged.
                            aiv.mHealth = aiv.health;
                            CreateAI.inst.ChangeVehicleTransform(transform);
                        }
                        else
                        {
                            if (cc)
                            {
                                // Occupants are sorted by the car's policeAI flag, not by their
                                // own: the police pools take police crew and humans takes everyone
                                // else.
                                foreach (Transform item in cc.sitPoint)
                                {
                                    if (item.childCount != 0)
                                    {
                                        if (aiv.policeAI)
                                        {
                                            var policeKind = item.GetChild(0).GetComponent<AIManager>().hashPolice;
                                            if (policeKind == 1)
                                                PoolerForAI.instance.ReturnInPool(PoolObjs.polices, item.GetChild(0).gameObject);
                                            if (policeKind == 2)
                                                PoolerForAI.instance.ReturnInPool(PoolObjs.swats, item.GetChild(0).gameObject);
                                            if (policeKind == 3)
                                                PoolerForAI.instance.ReturnInPool(PoolObjs.soldiers, item.GetChild(0).gameObject);

                                            PoliceManager.inst.curPolice -= 1;
                                        }
                                        else
                                        {
                                            PoolerForAI.instance.ReturnInPool(PoolObjs.humans, item.GetChild(0).gameObject);
                                            GameManager.instance.currentHumans -= 1;
                                        }
                                    }
                                }
                            }

                            // A bike has one seat point, so at most one rider is pooled, always to
                            // humans.
                            if (bc)
                                if (bc.sitPoint.childCount != 0)
                                {
                                    PoolerForAI.instance.ReturnInPool(PoolObjs.humans, bc.sitPoint.GetChild(0).gameObject);
                                    GameManager.instance.currentHumans -= 1;
                                }

                            // A police car is pooled without touching currentVehicles. A civilian
                            // car lowers currentVehicles before going to the vehicles pool.
                            if (aiv.policeAI)
                            {
                                var vehicleKind = aiv.hashPolVehicle;
                                if (vehicleKind == 1)
                                    PoolerForAI.instance.ReturnInPool(PoolObjs.polVeh, myRoot);
                                if (vehicleKind == 2)
                                    PoolerForAI.instance.ReturnInPool(PoolObjs.swatVeh, myRoot);
                                if (vehicleKind == 3)
                                    PoolerForAI.instance.ReturnInPool(PoolObjs.soldVeh, myRoot);
                                if (!aiv.notPol)
                                {
                                    PoliceManager.inst.curPoliceCars--;
                                    Debug.Log(4);
                                }
                            }
                            else
                            {
                                GameManager.instance.currentVehicles--;
                                PoolerForAI.instance.ReturnInPool(PoolObjs.vehicles, myRoot);
                            }
                        }
                    }
                }
            }
        }

        //Отключение обьекта
        public void Pooling()
        {
            // Forced removal, meant to be called from outside. There is no wait, distance or
            // visibility test here. Dead or walkAway people are handled first, as in Update.
            if (sm)
                if (sm.states.isDead || aim.aiState == AIStates.walkAway)
                {
                    if (destroyObject)
                        Destroy(gameObject);
                    else
                    if (aim.policeAI)
                    {
                        var policeKind = aim.hashPolice;
                        if (policeKind == 1)
                            PoolerForAI.instance.ReturnInPool(PoolObjs.polices, myRoot);
                        if (policeKind == 2)
                            PoolerForAI.instance.ReturnInPool(PoolObjs.swats, myRoot);
                        if (policeKind == 3)
                            PoolerForAI.instance.ReturnInPool(PoolObjs.soldiers, myRoot);

                        PoliceManager.inst.curPolice -= 1;
                    }
                    else
                    {
                        GameManager.instance.currentHumans -= 1;
                        PoolerForAI.instance.ReturnInPool(PoolObjs.humans, myRoot);
                    }

                    return;
                }

            // Police vehicles are cleared here whether or not any stars are active.
            if (vehicle && aiv.policeAI)
            {
                if (destroyObject)
                    Destroy(gameObject);
                else
                {
                    // Every occupied seat gives its police occupant back by kind and lowers
                    // curPolice once.
                    foreach (Transform item in cc.sitPoint)
                    {
                        if (item.childCount != 0)
                        {
                            var policeKind = item.GetChild(0).GetComponent<AIManager>().hashPolice;
                            if (policeKind == 1)
                                PoolerForAI.instance.ReturnInPool(PoolObjs.polices, item.GetChild(0).gameObject);
                            if (policeKind == 2)
                                PoolerForAI.instance.ReturnInPool(PoolObjs.swats, item.GetChild(0).gameObject);
                            if (policeKind == 3)
                                PoolerForAI.instance.ReturnInPool(PoolObjs.soldiers, item.GetChild(0).gameObject);

                            PoliceManager.inst.curPolice -= 1;
                        }
                    }

                    var vehicleKind = aiv.hashPolVehicle;
                    if (vehicleKind == 1)
                        PoolerForAI.instance.ReturnInPool(PoolObjs.polVeh, myRoot);
                    if (vehicleKind == 2)
                        PoolerForAI.instance.ReturnInPool(PoolObjs.swatVeh, myRoot);
                    if (vehicleKind == 3)
                        PoolerForAI.instance.ReturnInPool(PoolObjs.soldVeh, myRoot);
                    if (!aiv.notPol)
                        PoliceManager.inst.curPoliceCars -= 1;
                }

                // The getInVehicle object on GameManager is hidden after a police vehicle is
                // cleared, even when the vehicle was destroyed.
                GameManager.instance.getInVehicle.SetActive(false);
                return;
            }

            // As in Update, Destroy is deferred, so a wreckage object also runs the human and
            // vehicle checks below in this call.
            if (wreckage)
                Destroy(gameObject);

            // Unlike Update, civilians are always pooled here, never relocated through CreateAI.
            if (human)
            {
                if (destroyObject)
                    Destroy(gameObject);
                else
                if (!aim.policeAI)
                {
                    GameManager.instance.currentHumans -= 1;
                    PoolerForAI.instance.ReturnInPool(PoolObjs.humans, myRoot);
                }
                else
                {
                    var policeKind = aim.hashPolice;
                    if (policeKind == 1)
                        PoolerForAI.instance.ReturnInPool(PoolObjs.polices, myRoot);
                    if (policeKind == 2)
                        PoolerForAI.instance.ReturnInPool(PoolObjs.swats, myRoot);
                    if (policeKind == 3)
                        PoolerForAI.instance.ReturnInPool(PoolObjs.soldiers, myRoot);

                    PoliceManager.inst.curPolice -= 1;
                }
            }
            else
            if (vehicle)
            {
                if (destroyObject)
                    Destroy(gameObject);
                else
                {
                    if (cc)
                    {
                        foreach (Transform item in cc.sitPoint)
                        {
                            if (item.childCount != 0)
                            {
                                if (aiv.policeAI)
                                {
                                    var policeKind = item.GetChild(0).GetComponent<AIManager>().hashPolice;
                                    if (policeKind == 1)
                                        PoolerForAI.instance.ReturnInPool(PoolObjs.polices, item.GetChild(0).gameObject);
                                    if (policeKind == 2)
                                        PoolerForAI.instance.ReturnInPool(PoolObjs.swats, item.GetChild(0).gameObject);
                                    if (policeKind == 3)
                                        PoolerForAI.instance.ReturnInPool(PoolObjs.soldiers, item.GetChild(0).gameObject);

                                    PoliceManager.inst.curPolice -= 1;
                                }
                                else
                                {
                                    // An occupant tagged GG ends the whole method. Seats already
                                    // handled stay pooled, while the car and getInVehicle are left
                                    // as they are.
                                    if (item.GetChild(0).CompareTag("GG"))
                                        return;
                                    PoolerForAI.instance.ReturnInPool(PoolObjs.humans, item.GetChild(0).gameObject);
                                    GameManager.instance.currentHumans -= 1;
                                }
                            }
                        }
                    }

                    if (bc)
                        if (bc.sitPoint.childCount != 0)
                        {
                            // The same GG stop applies to a bike rider before the rider or the
                            // bike is pooled.
                            if (bc.sitPoint.GetChild(0).CompareTag("GG"))
                                return;

                            PoolerForAI.instance.ReturnInPool(PoolObjs.humans, bc.sitPoint.GetChild(0).gameObject);
                            GameManager.instance.currentHumans -= 1;
                        }

                    // Same vehicle return as in Update: a police vehicle goes back by kind, and a
                    // civilian car lowers currentVehicles.
                    if (aiv.policeAI)
                    {
                        var vehicleKind = aiv.hashPolVehicle;
                        if (vehicleKind == 1)
                            PoolerForAI.instance.ReturnInPool(PoolObjs.polVeh, myRoot);
                        if (vehicleKind == 2)
                            PoolerForAI.instance.ReturnInPool(PoolObjs.swatVeh, myRoot);
                        if (vehicleKind == 3)
                            PoolerForAI.instance.ReturnInPool(PoolObjs.soldVeh, myRoot);
                        if (!aiv.notPol)
                            PoliceManager.inst.curPoliceCars -= 1;
                    }
                    else
                    {
                        GameManager.instance.currentVehicles--;
                        PoolerForAI.instance.ReturnInPool(PoolObjs.vehicles, myRoot);
                    }
                }
                // Reached for any vehicle that did not stop on a GG occupant, whether destroyed or
                // pooled.
                GameManager.instance.getInVehicle.SetActive(false);
            }
        }
    }
}
