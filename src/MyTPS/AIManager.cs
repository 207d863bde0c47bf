using UnityEngine;

namespace MyTPS
{
    /// <summary>
    /// The brain of an NPC, beside its StatesManager. Once InitMission has started it, each frame
    /// it sets the character's inputs for aiState and runs StatesManager.AITick.
    /// </summary>
    public class AIManager : MonoBehaviour
    {
        public StatesManager states;
        public Transform target; // whom shoot and fight go after
        public AIStates aiState;
        public float reactionDistance = 20f; // a shot closer than this gets a reaction
        public bool fear; // shoots back when shot at, as police do
        public bool policeReaction; // the same, set by mission 4
        public bool policeAI;
        public int hashPolice; // 1 police, 2 SWAT, 3 soldiers: the pool it goes back to
        public float shootDistance = 20f; // a shooter closes in to this distance
        public float punchDistance = 1.5f;

        bool started;
        bool mission;
        bool running;
        StatesManager heard; // the player, whose shots this NPC hears
        float turnTime;
        Vector3 wander;

        void Awake()
        {
            states = GetComponent<StatesManager>();
        }

        /// <summary>
        /// Starts a spawned NPC. mission: a story-mission NPC that its mission script moves (it
        /// stands); false: a street NPC that walks about. attack: a target to shoot at once.
        /// </summary>
        public void InitMission(bool mission = true, Transform attack = null)
        {
            this.mission = mission;
            states.isAI = true;
            states.curState = CharState.normal;
            states.Init();
            started = true;
            target = attack;
            ChangeAIState(attack ? AIStates.shoot : mission ? AIStates.stay : AIStates.walk);
            Listen(true);
        }

        void OnDisable()
        {
            Listen(false);
        }

        // Hears the player's shots through the player's shootEvent.
        void Listen(bool on)
        {
            if (heard != null)
                heard.shootEvent -= Reaction;
            heard = null;
            if (on && GameManager.instance != null)
            {
                heard = GameManager.instance.player.GetComponent<StatesManager>();
                heard.shootEvent += Reaction;
            }
        }

        void Update()
        {
            if (!started || states.states.isDead)
                return;
            if (states.curState == CharState.normal)
                Think();
            else if (states.curState == CharState.car && policeAI && target && Flat(target.position).sqrMagnitude < shootDistance * shootDistance)
                GetOut();
            states.AITick(Time.deltaTime);
        }

        void Think()
        {
            Transform player = GameManager.instance.player;
            // Street police hunt the player while there are stars and leave when there are none.
            if (policeAI && !mission)
            {
                bool wanted = PoliceManager.inst.stars > 0;
                if (wanted && aiState != AIStates.shoot && aiState != AIStates.onFire)
                {
                    target = player;
                    ChangeAIState(AIStates.shoot);
                }
                else if (!wanted && aiState == AIStates.shoot)
                    ChangeAIState(AIStates.walkAway);
            }
            if ((aiState == AIStates.shoot || aiState == AIStates.fight) && (!target || Dead(target)))
                ChangeAIState(mission ? AIStates.stay : AIStates.walk);

            switch (aiState)
            {
                case AIStates.walk:
                case AIStates.onFire:
                    // Wanders, a new heading every few seconds; on fire it runs.
                    turnTime -= Time.deltaTime;
                    if (turnTime <= 0)
                    {
                        turnTime = Random.Range(3f, 8f);
                        wander = new Vector3(Random.Range(-1f, 1f), 0, Random.Range(-1f, 1f)).normalized;
                    }
                    Move(wander, aiState == AIStates.onFire ? 1f : 0.5f);
                    break;
                case AIStates.walkAway:
                    Move((transform.position - player.position).normalized, running ? 1f : 0.5f);
                    break;
                case AIStates.stay:
                    if (target)
                        Aim(Flat(target.position));
                    break;
                case AIStates.shoot:
                    bool melee = states.curWeapon.w_actual.weaponType == WeaponType.melee;
                    Attack(melee ? punchDistance : shootDistance, !melee);
                    break;
                case AIStates.fight:
                    Attack(punchDistance, false);
                    break;
            }
        }

        /// <summary>
        /// Runs toward the target until within reach, then stands facing it and shoots (gun) or
        /// punches. Shots are spaced at three times the weapon's fireRate, as mission 7's are.
        /// </summary>
        void Attack(float reach, bool gun)
        {
            Vector3 d = Flat(target.position);
            bool near = d.sqrMagnitude < reach * reach;
            states.states.isAiming = near;
            if (!near)
            {
                Move(d.normalized, 1f);
                return;
            }
            Move(Vector3.zero, 0);
            Aim(d);
            RuntimeWeapon w = states.curWeapon;
            if (!gun)
                states.Punch(Time.time);
            else if (!states.states.isInteracting && Time.time - w.lastFired > w.w_actual.fireRate * 3f)
                states.ShootWeapon(Time.time);
        }

        void Move(Vector3 dir, float amount)
        {
            states.inp.moveDirection = dir;
            states.inp.moveAmount = amount;
            states.states.isRunning = amount >= 1f;
        }

        void Aim(Vector3 d)
        {
            states.inp.rotateDirection = d;
            states.inp.aimPosition = target.position + Vector3.up * 1.2f;
        }

        // From this NPC to p, level.
        Vector3 Flat(Vector3 p)
        {
            Vector3 d = p - transform.position;
            d.y = 0;
            return d;
        }

        static bool Dead(Transform t)
        {
            StatesManager sm = t.GetComponent<StatesManager>();
            return sm && sm.states.isDead;
        }

        // A police officer leaves the car beside it.
        void GetOut()
        {
            Transform car = transform.root;
            DriveVehicle.Place(states, null, car.position - car.right * 2f);
        }

        public void ChangeAIState(AIStates s)
        {
            aiState = s;
            running = false;
            states.states.isAiming = false;
            states.states.isRunning = false;
            states.inp.moveAmount = 0;
            states.inp.vertical = 0;
            states.inp.horizontal = 0;
            states.inp.moveDirection = Vector3.zero;
        }

        /// <summary>
        /// A hit, or a shot by `shooter` within reactionDistance: police and fear or policeReaction
        /// NPCs, and any that already has a target, shoot back; the rest run away, but for mission
        /// NPCs, which their mission script moves.
        /// </summary>
        public void Reaction(Transform shooter, Transform point, bool shoot, bool getHit)
        {
            if (!started || states.states.isDead || shooter == transform)
                return;
            if (!getHit && (shooter.position - transform.position).sqrMagnitude > reactionDistance * reactionDistance)
                return;
            AIManager other = shooter.GetComponent<AIManager>();
            if (policeAI && other && other.policeAI)
                return;
            if (policeAI || fear || policeReaction || target)
            {
                target = shooter;
                if (aiState != AIStates.shoot && aiState != AIStates.fight)
                    ChangeAIState(AIStates.shoot);
            }
            else if (!mission && (aiState != AIStates.walkAway || !running))
                Run();
        }

        /// <summary>
        /// Runs away from the player.
        /// </summary>
        public void Run()
        {
            ChangeAIState(AIStates.walkAway);
            running = true;
        }

        /// <summary>
        /// Stops the NPC; a kill by the player raises the wanted level unless a mission holds
        /// it (PoliceManager.canStars).
        /// </summary>
        public void AIDeath(bool fromGG)
        {
            Listen(false);
            target = null;
            ChangeAIState(aiState);
            if (fromGG && PoliceManager.inst.canStars)
                PoliceManager.inst.PlusStar(1);
        }

        /// <summary>
        /// Killed in a seat: the body leaves the vehicle beside it, as the player's does.
        /// </summary>
        public void DeathInCar()
        {
            transform.parent = null;
            transform.position -= transform.right;
        }
    }
}
