using UnityEngine;
using CnControls;

namespace MyTPS
{
    /// <summary>
    /// Player input on foot: turns the touch controls into the StatesManager's input and state
    /// flags, and drives its Tick and FixedTick. Its Start is the game's start for the player.
    /// </summary>
    public class InputHandler : MonoBehaviour
    {
        public float Vertical;
        public float Horizontal;
        // False during scripted walks: the script writes states.inp itself.
        public bool canInput = true;
        // The crosshair's spread: each round fired opens it by the weapon's spread.
        public Vector2Variable targetSpread;

        // Stamina a second of sprinting takes from the sprint slider.
        const float SprintCost = 0.2f;
        // How far the camera's aim ray reaches.
        const float AimRange = 100f;

        StatesManager states;
        PlayerManager pm;

        void Start()
        {
            states = GetComponent<StatesManager>();
            pm = FindObjectOfType<PlayerManager>();
            GetComponent<DriveVehicle>().Init();
            states.Init();
            pm.Init(true);
        }

        void Update()
        {
            if (states.states.isDead)
            {
                return;
            }
            if (states.curState != CharState.normal)
            {
                Clear();
            }
            else if (!canInput)
            {
                Horizontal = 0;
                Vertical = 0;
                states.states.isRunning = false;
                states.states.isAiming = false;
            }
            else if (Time.timeScale != 0)
            {
                GetInput();
            }
            states.Tick(Time.deltaTime);
        }

        void FixedUpdate()
        {
            if (!states.states.isDead)
            {
                states.FixedTick(Time.fixedDeltaTime);
            }
        }

        /// <summary>
        /// Moves relative to the camera's yaw, aims where the camera looks, uses the weapon while
        /// Fire is held and sprints while Sprint is held and stamina allows.
        /// </summary>
        void GetInput()
        {
            StatesManager.InputVariables inp = states.inp;
            Horizontal = CnInputManager.GetAxis("Horizontal");
            Vertical = CnInputManager.GetAxis("Vertical");
            Transform cam = GameManager.instance.playerCamera.transform;
            Vector3 move = cam.forward * Vertical + cam.right * Horizontal;
            if (move.magnitude > 1f)
            {
                move = move.normalized;
            }
            inp.horizontal = Horizontal;
            inp.vertical = Vertical;
            inp.moveDirection = move;
            inp.moveAmount = move.magnitude;
            inp.aimPosition = AimPoint();

            bool fire = CnInputManager.GetButton("Fire");
            states.states.isAiming = fire;
            Sprint sp = pm.sprintUI;
            states.states.isRunning = !fire && sp.canSp && inp.moveAmount > 0.05f && CnInputManager.GetButton("Sprint");
            if (states.states.isRunning)
            {
                sp.canvasSp.gameObject.SetActive(true);
                sp.sliderSp.value -= Time.deltaTime * SprintCost;
            }
            if (fire)
            {
                // Aiming turns the player toward the aim point instead of the move direction.
                inp.rotateDirection = inp.aimPosition - transform.position;
                if (!states.states.isInteracting)
                {
                    UseWeapon();
                }
            }
        }

        void UseWeapon()
        {
            float t = Time.time;
            switch (states.curWeapon.w_actual.weaponType)
            {
                case WeaponType.melee:
                    states.Punch(t);
                    break;
                case WeaponType.flame:
                    states.ShootFlame(t);
                    break;
                default:
                    if (states.ShootWeapon(t))
                    {
                        targetSpread.value += Vector2.one * states.curWeapon.w_actual.spread;
                    }
                    break;
            }
        }

        /// <summary>
        /// Where the camera's forward ray meets a collider, else a point far along it: only the
        /// direction matters, the weapon's own range is applied from the aim pivot.
        /// </summary>
        Vector3 AimPoint()
        {
            Transform cam = GameManager.instance.playerCamera.mainCamera.transform;
            RaycastHit hit;
            if (Physics.Raycast(cam.position, cam.forward, out hit, AimRange, states.ignoreLayers, QueryTriggerInteraction.Ignore))
            {
                return hit.point;
            }
            return cam.position + cam.forward * AimRange;
        }

        /// <summary>
        /// Clears the input and flags and gives input back (after respawn or a refused mission).
        /// </summary>
        public void ReInit()
        {
            Clear();
            canInput = true;
        }

        void Clear()
        {
            Horizontal = 0;
            Vertical = 0;
            states.inp.horizontal = 0;
            states.inp.vertical = 0;
            states.inp.moveAmount = 0;
            states.inp.moveDirection = Vector3.zero;
            states.states.isRunning = false;
            states.states.isAiming = false;
        }
    }
}
