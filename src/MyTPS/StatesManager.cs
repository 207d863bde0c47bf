using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

namespace MyTPS {
    /// <summary>
    /// Drives one character, player or AI, from outside calls to Tick and FixedTick rather than its
    /// own Update. The curState value picks which movement and animation steps run each frame.
    /// </summary>
    public class StatesManager : MonoBehaviour {

        public ResourcesManager r_manager;//Менеджер контроллера персонажа
        public ControllerStats stats;//Класс для хранения скоростей передвидения персонажа
        public ControllerStates states;//Состояния контоллера
        public InputVariables inp;
        [HideInInspector]
        public HashContainer hashAnim;
        [HideInInspector]
        public RuntimeReferences runtime;//Менеджер для визуального отображения текущего оружия и для установки нулевых значений для его полей
        //Event for being able to shoot to this character
        public ShootDelegate shootEvent;
        public DeathDelegate deathEvent;
        public HitDelegate hitEvent;
        //Character model and required information
        public Animator anim;
        public GameObject activeModel;
        [HideInInspector]
        public AnimatorHook a_hook;
        //physics and logit
        [HideInInspector]
        public Rigidbody rigid;//Управляемый Rigidbody
        [HideInInspector]
        public Collider controllerCollider;//Управляемый коллайдер
        /// <summary>
        /// ragdollColliders and ragdollRigids are parallel lists, so index i in one belongs to
        /// index i in the other. EnableRagdoolActual relies on both having the same length.
        /// </summary>
        List<Collider> ragdollColliders = new List<Collider>();//список всех коллайдеров модели для ее последующего выключения и ативации при смерти
        List<Rigidbody> ragdollRigids = new List<Rigidbody>();//список всех ригидбоди модели для их последующего выключения и ативации при смерти
        [HideInInspector]
        public AIManager aiManager;
        [HideInInspector]
        public AudioSource source;
        [HideInInspector]
        public ParticleSystem flameParticle;
        //Combat system
        [HideInInspector]
        public LayerMask ignoreLayers;
        [HideInInspector]
        public LayerMask ignorePlayerLayers;//Layer для которых игнорируются raycast'ы для стрельбы для игрока
        [HideInInspector]
        public LayerMask ignoreEnemiesLayers;//Layer для которых игнорируются raycast'ы для стрельбы для солдат NPC
        [HideInInspector]
        public LayerMask ignoreForGround;//Layer для которых игнорируются raycast'ы для определения столкновений для управляемого Rigidbody
        [HideInInspector]
        public Transform referencesParent;
        public int maxHealth = 100;//Кол-во жизней у нового созданного солдата
        public int maxArmor = 50;
        [HideInInspector]
        public Transform mTransform;//transform родителя

        public CharState curState;//Текущее состояние обьекта StateManager

        public float delta;//dT время между кадрами

        public RuntimeWeapon curWeapon;//текущее экипированое оружее
        public int startWeaponID;//id первого выдаваемого оружия
        //Жизни и защита
        public int curHealth;
        public int curArmor;
        //Состояния
        public bool isAI;
        public bool godMod;
        bool crouch;//доп.состояние присяди для выставления Capsule Collider
        BloodScreen blood;//Кровь на коже
        //Аудио
        [Space(10)]
        [Header("Audio")]
        public AudioClip[] footstepAudio;//массив всех аудио для шагов
        public AudioClip[] hitAudio;//массив всех аудио для пуль
        public AudioClip[] screamAudio;//массив всех аудио для Крика
        public AudioClip[] deathAudio;//массив всех аудио для смерти
        public AudioClip[] flameAudio;//массив всех аудио для огня 

        float interactionTime;//Сколько уже длится текущее взаимодействие
        [HideInInspector]
        public float timeInteraction;//Для других / дополнительных анимаций для перезаряд / удар / взаимодействие таймер
        float punchTimer;//Для анимаций выстрела при ударе
        float emptyClickTimer;//Для анимаций перезарядки при пустом магазине

        bool flame;//Горит или нет
        int flameHits;//кол-во попаданий огнем
        bool isFalling;
        float fallPos;
        float lastFoot;
        public void Init() {
            flameHits = 0;
            flame = false;
            states.isDead = false;
            states.isAiming = false;

            // Only AI characters get health and armour reset here. A player keeps whatever
            // curHealth and curArmor already hold.
            if (isAI) {
                curHealth = maxHealth;
                curArmor = 0;
            }

            crouch = false;
            isFalling = false;
            if (runtime == null) {
                runtime = new RuntimeReferences();
                runtime.Init();//Create reference for runtimeWeapons
            }

            mTransform = this.transform;
            SetupAnimator();
            //Rigidbody and collider
            if (rigid == null) {
                rigid = GetComponent<Rigidbody>();
            }
            rigid.isKinematic = false;
            rigid.angularDrag = 999;
            rigid.constraints = RigidbodyConstraints.FreezeRotation;
            CapsuleCollider capsule = GetComponent<CapsuleCollider>();
            capsule.center = new Vector3(0, 0.9f, 0);//Выставление новых координат у центра коллайдера
            capsule.height = 1.8f;//Выставление новой высоты коллайдера
            if (controllerCollider == null) {
                controllerCollider = GetComponent<Collider>();
            }
            controllerCollider.enabled = true;

            if (source == null) {
                source = GetComponent<AudioSource>();
            }
            if (flameParticle == null) {
                flameParticle = GetComponentInChildren<ParticleSystem>();
            }

            SetupRagdoll();

            //Combat
            ignorePlayerLayers = ~(1 << 8 | 1 << 10 | 1 << 12 | 1 << 15 | 1 << 17 | 1 << 19 | 1 << 20);
            ignoreEnemiesLayers = ~(1 << 8 | 1 << 9 | 1 << 12 | 1 << 15 | 1 << 17 | 1 << 19 | 1 << 20);

            if (isAI) {
                ignoreLayers = ignoreEnemiesLayers;
            }
            else {
                ignoreLayers = ignorePlayerLayers;
                blood = GetComponent<BloodScreen>();
            }
            //Setup AnimHook
            if (a_hook == null) {
                a_hook = activeModel.AddComponent<AnimatorHook>();
                a_hook.Init(this);
            }
            else {
                a_hook.enabled = true;
            }

            Init_WeaponManager();//Configure weapons

            if (isAI) {
                if (aiManager == null) {
                    aiManager = GetComponent<AIManager>();
                }
            }

            // Child index 1 is treated as the weapon holder. The death paths switch it off again,
            // so the hierarchy order of this object's children matters.
            transform.GetChild(1).gameObject.SetActive(true);

        }
        #region Normal + Aiming State Controller
        /// <summary>
        /// Поиск аниматора и активной модели, если они не назначены
        /// </summary>
        void SetupAnimator() {
            if (activeModel == null) {
                anim = GetComponentInChildren<Animator>();
                activeModel = anim.gameObject;
            }

            if (anim == null) {
                anim = activeModel.GetComponent<Animator>();
            }

            anim.enabled = true;
            anim.applyRootMotion = false;
        }
        /// <summary>
        /// Сохранение всех ragdoll обьектов и добавление их в листвиз компонента StateManager
        /// Не ставьте их глубже по иерархии active model
        /// </summary>
        void SetupRagdoll() {
            // Every Rigidbody under the model except the controller's own is taken as a ragdoll
            // part. Each one must carry a Collider, or c.enabled throws.
            Rigidbody[] rigids = activeModel.GetComponentsInChildren<Rigidbody>();
            foreach (Rigidbody r in rigids) {//Saving the rigids and colliders
                if (r == rigid) {
                    continue;//Игнорируем текущий rigid
                }

                Collider c = r.GetComponent<Collider>();
                c.enabled = false;//Выключаем collider
                c.isTrigger = true;//Переводим collider на triger

                ragdollRigids.Add(r);
                ragdollColliders.Add(c);

                // Parts stay kinematic with their colliders off until death, so they do not fight
                // the controller capsule. Layer 12 is also excluded by both shooting masks.
                r.isKinematic = true;
                r.drag = 2;
                r.gameObject.layer = 12;//игнорирование ragdoll
            }
        }
        /// <summary>
        /// Обработка физики движения по состоянию
        /// </summary>
        /// <param name="d"></param>
        public void FixedTick(float d) {
            delta = d;//Время между кадрами Rigidbody
            //Switch для обработки движение по состоянию.
            switch (curState) {
                case CharState.normal:
                    if (states.isAiming) MovementAiming();//Если сами смундил, то это состояние для движения прицел
                    else MovementNormal();//Если нет, то это состояние для обычного режима
                    RotationNormal();//Обработка поворота
                    break;
                case CharState.car: break;
                case CharState.death: break;
                default: break;
            }
        }
        /// <summary>
        /// Атрибуты движения в обычном режиме. Изменяя скорость.
        /// </summary>
        void MovementNormal() {
            if (inp.moveAmount > 0.05f) {//Если есть движение
                rigid.drag = 0;
                Footstep();
            }
            else {//Если нет движения вообще
                rigid.drag = 0;
            }

            float speed = stats.moveSpeed;
            if (states.isRunning) {
                speed = stats.sprintSpeed;
            }
            if (states.isCrouching) {
                speed = stats.crounhSpeed;
            }
            // Speed is chosen by priority: crouch overrides sprint, which overrides walk. The
            // existing vertical velocity is kept so gravity still works.
            Vector3 v = mTransform.forward * (speed * inp.moveAmount);
            rigid.velocity = new Vector3(v.x, rigid.velocity.y, v.z);

        }
        /// <summary>
        /// Поворот персонажа относительно вектора движения.
        /// </summary>
        void RotationNormal() {
            if (!states.isAiming)
                inp.rotateDirection = inp.moveDirection;

            Vector3 targetDir = inp.rotateDirection;
            targetDir.y = 0;
            // LookRotation with a zero vector gives a warning and identity, so the current forward
            // is used to hold the facing.
            if (targetDir == Vector3.zero)
                targetDir = mTransform.forward;
            Quaternion lookDir = Quaternion.LookRotation(targetDir);
            // rotateSpeed * delta is the Slerp fraction per step; a value of 1 or more snaps
            // straight to the target.
            Quaternion targetRot = Quaternion.Slerp(mTransform.rotation, lookDir, stats.rotateSpeed * delta);
            mTransform.rotation = targetRot;
        }
        /// <summary>
        /// Атрибуты движения в режиме прицела. Дополнительные атрибуты.
        /// </summary>
        void MovementAiming() {
            if (inp.moveAmount > 0.05f) {
                rigid.drag = 0;
                Footstep();
            }
            else {
                rigid.drag = 2;
            }
            float speed = stats.aimSpeed;

            // Unlike normal movement, aiming moves along moveDirection without turning first,
            // which allows strafing.
            Vector3 targetVelocity = inp.moveDirection * speed;
            rigid.velocity = new Vector3(targetVelocity.x, rigid.velocity.y, targetVelocity.z);

        }

        #endregion
        /// <summary>
        /// Каждый кадр запускается из Гейм-Менеджера. Мы обрабатываем анимации по состоянию.
        /// </summary>
        /// <param name="d">Время между кадрами</param>
        public void Tick(float d) {
            delta = d;
            switch (curState) {
                case CharState.normal:
                    a_hook.enabled = true;//включение скриптов анимаций че-ка
                    HandleAnimationsAll();//Tick method
                    a_hook.Tick();//Обновление анимаций
                    if (!isAI) {
                        //Проверка позиции rigidbody для анимации падения
                        CheckGround();
                    }
                    // crouch always holds the opposite of the last applied collider shape. The
                    // block runs only when states.isCrouching matches it, meaning the shape is
                    // stale, and then flips crouch. It starts false, so the first Tick applies the
                    // standing shape.
                    if (crouch == states.isCrouching) {
                        CapsuleCollider capsule = GetComponent<CapsuleCollider>();
                        if (states.isCrouching) {//Если присел, то высота меньше
                            capsule.center = new Vector3(0, 0.6f, 0);//Выставление новых координат у центра коллайдера
                            capsule.height = 1.2f;//Выставление новой высоты коллайдера
                        }
                        else {//Иначе высота весь рост
                            capsule.center = new Vector3(0, 0.9f, 0);
                            capsule.height = 1.8f;
                        }
                        crouch = !crouch;
                    }
                    //Взаимодействие с оружием
                    if (states.isInteracting) {
                        // interactionTime counts how long the current interaction has lasted. isInteracting
                        // clears once it passes timeInteraction, for example 0.3 s after a weapon
                        // switch or 1.5 s after a reload.
                        interactionTime += delta;
                        if (interactionTime > timeInteraction) {//Если время взаимодействия закончилось, то выключить
                            states.isInteracting = false;
                            interactionTime = 0;
                        }
                    }
                    break;
                case CharState.car:
                    a_hook.enabled = false;
                    break;
                case CharState.death: break;
                default: break;
            }
        }
        //Методы анимации для обработки аниматора Чаров.
        void HandleAnimationsAll() {
            //Установка значений для аниматора
            anim.SetBool(hashAnim.sprint, states.isRunning);
            anim.SetBool(hashAnim.aiming, states.isAiming);
            anim.SetBool(hashAnim.crouch, states.isCrouching);

            //Обработка анимаций в зависимости от состояния Aiming-State
            if (states.isAiming)
                HandleAnimationsAiming();
            else {
                HandleAnimationsNormal();
                anim.SetBool(hashAnim.punch, false);
            }
        }
        void HandleAnimationsNormal() {
            float v = inp.moveAmount;//полученное кол-во np на передвижение
            anim.SetFloat(hashAnim.vertical, v, 0.15f, delta);//установка анимации на обычную, если кол - во np = 0, Idle
        }
        void HandleAnimationsAiming() {
            //Получение необходимых для анимации значений
            float v = inp.vertical;
            float h = inp.horizontal;
            //Установка значений аниматору
            anim.SetFloat(hashAnim.horizontal, h, 0.2f, delta);
            anim.SetFloat(hashAnim.vertical, v, 0.2f, delta);
        }
        #region Weapon Manager
        /// <summary>
        /// Создание оружия при необходимости и экипировка стартового
        /// </summary>
        public void Init_WeaponManager() {
            // Weapons are instantiated only once. Later Init calls just re-equip the start weapon.
            if (curWeapon.m_instance == null) {
                CreateRuntimeWeapon();
                EquipRuntimeWeapon(startWeaponID);
            }
            else {
                EquipRuntimeWeapon(startWeaponID);
            }
        }
        /// <summary>
        /// Создание моделей для игроков через ResourceManager
        /// </summary>
        public void CreateRuntimeWeapon() {
            foreach (Weapon w in r_manager.all_weapons) {//Access to all weapons
                GameObject go = Instantiate(w.modelPrefab);//Instantiate model
                runtime.WeaponToRuntimeWeapon(w, go, this.anim);
            }
        }
        public void EquipRuntimeWeapon(int w_id) {
            // Re-equipping the weapon already held only re-shows it and restores the animator
            // weapon type. No switch delay is started.
            if(curWeapon.w_actual != null) {
                if (curWeapon.w_actual.id == w_id) {
                    anim.SetInteger(hashAnim.weaponType, (int)curWeapon.w_actual.weaponType);
                    curWeapon.m_instance.SetActive(true);
                    return;
                }
            }
            states.isInteracting = true;
            timeInteraction = 0.3f;
            // If no runtime weapon has w_id, nothing is equipped, but isInteracting is still set
            // for 0.3 s.
            foreach(RuntimeWeapon r in runtime.runtime_weapons) {
                if(r.w_actual.id == w_id) {
                    if (curWeapon.w_actual != null)
                        UnEquipWeapon(curWeapon); //Выключить оружие
                    r.m_instance.SetActive(true);//Включить следующее оружие
                    a_hook.EquipWeapon(r);
                    anim.SetInteger(hashAnim.weaponType, (int)r.w_actual.weaponType);
                    curWeapon = r;
                }
            }
        }
        public void EquipNextRuntimeWeapon() {
            states.isInteracting = true;
            timeInteraction = 0.3f;
            int curWeaponIndex = runtime.runtime_weapons.IndexOf(curWeapon);
            UnEquipWeapon(curWeapon); //Выключить оружие
            // Cycling wraps from the last weapon back to index 0.
            if (curWeaponIndex == runtime.runtime_weapons.Count - 1) {  //Если это последнее оружие
                runtime.runtime_weapons[0].m_instance.SetActive(true);//Включить первое оружие
                a_hook.EquipWeapon(runtime.runtime_weapons[0]);
                anim.SetInteger(hashAnim.weaponType, (int)runtime.runtime_weapons[0].w_actual.weaponType);
                curWeapon = runtime.runtime_weapons[0];
            }
            else {//Иначе
                runtime.runtime_weapons[curWeaponIndex + 1].m_instance.SetActive(true);//Включить следующее оружие
                a_hook.EquipWeapon(runtime.runtime_weapons[curWeaponIndex + 1]);
                anim.SetInteger(hashAnim.weaponType, (int)runtime.runtime_weapons[curWeaponIndex + 1].w_actual.weaponType);
                curWeapon = runtime.runtime_weapons[curWeaponIndex + 1];

            }
        }
        public void UnEquipWeapon(RuntimeWeapon rw) {
            rw.m_instance.SetActive(false);
            anim.SetInteger(hashAnim.weaponType, 0);
        }
        #endregion
        #region //Combat
        /// <summary>
        /// Бить и параметры ударв
        /// </summary>
        public void Punch(float t) {
            RuntimeWeapon c = curWeapon;
            //Совпадай c fireRate параметрами c weapon
            if (t - c.lastFired > c.w_actual.fireRate) {
                c.lastFired = t;
                int random = Random.Range(0, 5);//кол-во анимаций для удара
                anim.SetFloat(hashAnim.punchRandom, random);//Нужные id
                anim.SetBool(hashAnim.punch, true);
                punchTimer = 0;
            }
            else {//Если fireRate не прошло время c ToSec, 
                  if (punchTimer > 0.1f) {//После 0.1 сек отключаем анимацию 
                      anim.SetBool(hashAnim.punch, false);
                  }
                  else {//Таймер
                       punchTimer += Time.deltaTime;
                }
            }
        }
        public void PunchSound() {
            curWeapon.PlayAudio();
        }
        /// <summary>
        /// Стрельба из огнемета.
        /// </summary>
        /// <param name="t">Время</param>
        /// <returns></returns>
        public bool ShootFlame(float t) {
            bool shoot = false;

            RuntimeWeapon c = curWeapon;

            // Each accepted shot uses one unit of fuel. An empty tank triggers Reload instead of
            // firing.
            if (c.curAmmo > 0) {
                //Совпадай c fireRate параметрами
                if (t - c.lastFired > c.w_actual.fireRate) {
                    c.lastFired = t;
                    c.curAmmo--;
                    //Вызов события для агрессии
                    if (shootEvent != null) {
                        shootEvent.Invoke(this.transform, null, true, false);
                    }
                    shoot = true;//Метод выстрела огнем
                    c.PlayAudio();//Аудио воспроизведение огня
                }
            }
            else {//если нет топлива - перезаряд
                Reload();
            }


            return shoot;
        }
        //Метод стрельба
        public bool ShootWeapon(float t) {
            bool shoot = false;

            if (curWeapon.curAmmo > 0) {
                //Совпадай c fireRate параметрами
                if (t - curWeapon.lastFired > curWeapon.w_actual.fireRate) {
                    curWeapon.lastFired = t;
                    //Call event on AI to aggro
                    if (shootEvent != null) {
                        shootEvent.Invoke(this.transform, null, true, false);
                    }
                    shoot = true;
                    curWeapon.ShootWeapon();
                    a_hook.RecoilAnim();
                    //Proceed to general shooting logic
                    if (!curWeapon.w_actual.useGren) {
                        HandleShootingLogic(curWeapon);
                    }
                }
            }
            else {
                Reload();
            }
            return shoot;
        }
        /// <summary>
        /// Метод реализации перезарядки
        /// </summary>
        public void Reload() {
            // Three cases, with a magazine of 30 and 10 loaded: with 50 carried it takes 20,
            // leaving 30; with 25 carried it fills to 30, leaving 5; with 5 carried it loads 15,
            // leaving 0.
            if (curWeapon.curAmmo < curWeapon.w_actual.magazineAmmo) {
                if (curWeapon.curCarrying != 0) {
                    int r = 0;
                    if (curWeapon.w_actual.magazineAmmo <= curWeapon.curCarrying) {
                        r = curWeapon.w_actual.magazineAmmo - curWeapon.curAmmo;
                        curWeapon.curCarrying -= r;
                        curWeapon.curAmmo = curWeapon.w_actual.magazineAmmo;
                    }
                    else if ((curWeapon.curAmmo + curWeapon.curCarrying) > curWeapon.w_actual.magazineAmmo) {
                        curWeapon.curCarrying = (curWeapon.curAmmo + curWeapon.curCarrying) - curWeapon.w_actual.magazineAmmo;
                        curWeapon.curAmmo = curWeapon.w_actual.magazineAmmo;
                    }
                    else {
                        curWeapon.curAmmo += curWeapon.curCarrying;
                        curWeapon.curCarrying = 0;
                    }
                    //Animation for reloading
                    if (curWeapon.w_actual.weaponType == WeaponType.rocket) {
                        anim.CrossFade("RPG_Reload", 0.2f);
                    }
                    else {
                        anim.CrossFade("Rifle Reload", 0.2f);
                    }
                    //Если есть аудио для перезарядки, то вовзпроизведи его
                    if (curWeapon.w_actual.audio.reload != null) {
                        curWeapon.w_hook.PlayAudio(curWeapon.w_actual.audio.reload, 1);
                    }
                    timeInteraction = 1.5f;
                    states.isInteracting = true;
                }
                else {//Если нет патронов и магазин пуст
                    // With no spare ammo, the empty click plays at most once per 0.8 s of
                    // accumulated delta while Reload keeps being called.
                    emptyClickTimer += delta;
                    //Раз в 0.8 сек воспроизводим аудио пустого магазина
                    if (emptyClickTimer > 0.8f) {
                        curWeapon.w_hook.PlayAudio(curWeapon.w_actual.audio.empty, 1f);
                        emptyClickTimer = 0;
                    }
                }
            }
        }
        /// <summary>
        /// This method is called when you shoot (if the weapon does not use grenades)
        /// Shooting starts from the aim pivot, raycasts are sent with spread
        /// </summary>
        /// <param name="c"></param>
        void HandleShootingLogic(RuntimeWeapon c) {
            Vector3 p = a_hook.aimPivot.position;
            // Rays start 0.5 units ahead of the aim pivot, along its forward direction.
            p += a_hook.aimPivot.forward * 0.5f;
            // Each pellet of bulletAmount gets its own random offset and raycast.
            for (int i = 0; i < c.w_actual.bulletAmount; i++) {
                //the direction is from the actual weapon to the point of shooting
                Vector3 ve = inp.aimPosition;
                Vector3 spread = Vector3.one;

                float s = c.w_actual.spread;
                s *= 0.03f;

                // A targetSpread below 0.1 is treated as 1.0, so spread never drops to almost
                // nothing.
                if (inp.targetSpread < 0.1f) {
                    inp.targetSpread = 1.0f;
                }

                // dis scales the offset by how far the aim point is as a fraction of weapon range.
                // With spread 10 and targetSpread 1, s is 0.3, and at half range each axis moves
                // by up to ±0.15.
                float dis = (ve - p).magnitude / c.w_actual.range;

                s *= inp.targetSpread;
                //The spread to the shooting points
                spread.x *= UnityEngine.Random.Range(-s, s);
                spread.y *= UnityEngine.Random.Range(-s, s);
                spread.z *= UnityEngine.Random.Range(-s, s);
                ve += spread * dis;
                //далее вычисляем направление выстрела ве - p
                Vector3 dir = ve - p;
                bool didHit = false;
                RaycastHit hit = Ballistics.RaycastShoot(p, dir, c.w_actual.range, ref didHit, ignoreLayers);
                if (didHit) {
                    HandleDamage(hit, c, dir);//Функция, нанесения урона, создание спец-эффектов
                }
            }
        }
        /// <summary>
        /// All cases of the hit for: blood / bot killing / getting hit
        /// </summary>
        void HandleDamage(RaycastHit h, RuntimeWeapon c, Vector3 d) {
            //Куда попала модель
            if (h.transform.GetComponent<StatesManager>() != null) {
                ObjectPooler.instance.SpawnFromPool(
                    "Blood",
                    h.point,
                    Quaternion.LookRotation(h.normal, Vector3.up)).GetComponent<ParticleSystem>().Play();
                //Кровь
                StatesManager targetM = h.transform.GetComponent<StatesManager>();
                // Direct hits on characters always report shooter id 1 to the target's death
                // analytics.
                targetM.GetHit(c, !isAI, 1);
                //Реакция ИИ на попадание
                if (targetM.GetComponent<AIManager>() != null) {
                    targetM.GetComponent<AIManager>().Reaction(transform, null, true, true);
                }
            }
            //Попадание по машине
            else if (h.transform.root.GetComponent<VehicleHit>() != null) {
                h.transform.root.GetComponent<VehicleHit>().HitVehicle(c.w_actual.damage, transform, !isAI);
                ObjectPooler.instance.SpawnFromPool(
                    "Hit",
                    h.point,
                    Quaternion.LookRotation(h.normal, Vector3.up)).GetComponent<ParticleSystem>().Play();
            }
            //Атрибут попадания по цели для тренировки стрельбы
            else if (h.transform.GetComponent<TargetAI>() != null) {
                h.transform.GetComponent<TargetAI>().Hit();
                ObjectPooler.instance.SpawnFromPool(
                    "Hit",
                    h.point,
                    Quaternion.LookRotation(h.normal, Vector3.up)).GetComponent<ParticleSystem>().Play();
            }
            //Если не попали по кровь / модель / спец. моделям - Создаем спец. эффект
            else {
                ObjectPooler.instance.SpawnFromPool(
                    "Hit",
                    h.point,
                    Quaternion.LookRotation(h.normal, Vector3.up)).GetComponent<ParticleSystem>().Play();
            }
        }
        /// <summary>
        /// Вычитается здоровье.
        /// Воспроизведение анимации боли.
        /// Проверка, жив или мертв.
        /// </summary>
        public void GetHit(RuntimeWeapon c, bool fromGG, int idShooter) {
            if (godMod) {
                return;
            }
            // Damage after death is ignored, so the death handling in CheckDeath runs only once.
            if (!states.isDead) {//Если мертв, то не надо
                float dam = c.w_actual.damage;
                // Damage is the base value ± randomDamage, rounded. Armour absorbs it first: with
                // armour 50, a 30 hit leaves armour 20 and health unchanged, and a 70 hit takes 20
                // health and empties the armour.
                dam += Random.Range(-c.w_actual.randomDamage,
                    c.w_actual.randomDamage);
                int fDam = Mathf.RoundToInt(dam);
                //Защита
                if (curArmor != 0) {
                    //Вычитание здоровье
                    if (curArmor >= fDam) {
                        curArmor -= fDam;
                        fDam = 0;
                    }
                    else {
                        fDam -= curArmor;
                        curArmor = 0;
                    }
                }
                curHealth -= fDam;
                if (hitEvent != null) {
                    hitEvent.Invoke(c.w_actual.id);
                }
                //Проверка на 0 жизней и смерть
                if (CheckDeath(fromGG, idShooter)) {
                    return;
                }
                if (!isAI) {//кровь на экране
                    blood.Blood();
                }
                //Рандомный крик, если попали пулей
                if (Random.Range(0, 5) > 2) {
                    PlayAudioShot(hitAudio);
                }
                //Play animation
                int rand = Random.Range(0, 3);
                anim.SetFloat(hashAnim.damageRandom, rand);
                anim.SetTrigger(hashAnim.damage);
            }
        }
        /// <summary>
        /// Попал в область взрыва
        /// </summary>
        /// <param name="damage"></param>
        public void ExplosionHit(float damage, bool fromGG, bool realExpl = true) {
            // When realExpl is false, as it is for fall damage, godMod does not protect the
            // character.
            if (godMod && realExpl) {
                return;
            }
            // As in GetHit, a dead character takes no more damage.
            if (states.isDead) {
                return;
            }
            int fDam = Mathf.RoundToInt(damage);
            if (curArmor != 0) {
                //Firstly take from armor
                if (curArmor >= fDam) {
                    curArmor -= fDam;
                    fDam = 0;
                }
                else {
                    fDam -= curArmor;
                    curArmor = 0;
                }
            }
            curHealth -= fDam;
            if (hitEvent != null) {
                // The hit event always reports the player's current weapon id, whoever the victim
                // is.
                hitEvent.Invoke(PlayerManager.inst.player.curWeapon.w_actual.id);
            }

            // Explosion and fall deaths both report id 2.
            if (CheckDeath(fromGG, 2)) {
                return;
            }
            //Blood on screen
            if (!isAI) {
                blood.Blood();
            }
            //Play animation
            if (Random.Range(0, 5) > 2) {
                PlayAudioShot(hitAudio);
            }
            int rand = Random.Range(0, 3);
            anim.SetFloat(hashAnim.damageRandom, rand);
            anim.SetTrigger(hashAnim.damage);
        }
        /// <summary>
        /// Попал в огонь
        /// </summary>
        public void FlameHit() {
            if (godMod) {
                return;
            }
            // flameHits counts pending burn ticks. Hits during a burn add ticks to the running coroutine
            // instead of starting another.
            flameHits++;//Всего попадали в огонь
            if (!flame) {//Если не горет - огонь
                StartCoroutine(Flame());
                PlayAudioShot(flameAudio);
            }
        }
        //Метод корутины - Воспроизведение анимации огня - Взаимодействие с горящим объектом
        IEnumerator Flame() {
            flame = true; //он горит
            flameParticle.Play();//эффект огня
            // Each pending hit costs 8 health and 0.2 s of burning. For example, 3 hits burn for
            // about 0.6 s and deal 24 damage.
            while (flameHits !=0) {//Пока есть необработанные попадания огнем
                if (!states.isDead) {
                    curHealth -= 8;//вычитаем здоровье
                    CheckDeath(true, 2);
                }
                if (isAI) {
                    aiManager.ChangeAIState(AIStates.onFire);
                }
                states.isInteracting = true;
                timeInteraction = 0.2f;//Время огня
                anim.SetBool(hashAnim.flame, true);//Воспроизведение анимации огня
                flameHits--;

                yield return new WaitForSeconds(0.2f);
            }
            flameParticle.Stop();//выключение огня
            if (isAI) {
                aiManager.Run();
            }
            anim.SetBool(hashAnim.flame, false);//Возвращение к стандатному положению
            flame = false;//Выключения состояния горения
        }
        /// <summary>
        /// Смерть в машине либо - подбили машину
        /// </summary>
        /// <param name="fromGG"></param>
        public void DeathInVehicle(bool fromGG) {
            curHealth = 0;
            states.isDead = true;
            anim.enabled = false;//отключение анимации
            a_hook.enabled = false;
            controllerCollider.enabled = false;//отключение коллайдера
            transform.GetChild(1).gameObject.SetActive(false);//Выключения оружия
            EnableRagdoolActual();//Включение трупов
            if (isAI) {
                aiManager.AIDeath(fromGG);
            }
            else {
                if (deathEvent != null) {
                    deathEvent.Invoke();
                }
                Analytics.CustomEvent("death_in_car");
                // The player is moved one unit to its left before the ragdoll settles.
                transform.position -= transform.right;//Смещение в сторону от машины
                FindObjectOfType<CameraHandler>().DeathCamera(6f);
                GameManager.instance.OffGUI();//disable GUI
                CreateAI.inst.CreateObjects(false);
                GetComponent<DriveVehicle>().DeathInCar();
                PlayerManager.inst.Death();//Смерть

            }
        }
        /// <summary>
        /// смерть в машине / пешим ходом.
        /// </summary>
        bool CheckDeath(bool fromGG, int idDeath) {
            // Runs only on the first time health reaches 0 or less, because isDead is set further
            // down.
            if (curHealth <= 0 && !states.isDead) {//если жизни закончилось, то проигрывание анимации смерти.
                if (curState == CharState.car) {
                    if (isAI) {
                        aiManager.DeathInCar();//Вызов функции смерти в машине
                    }
                    else {
                        GameManager.instance.playerCamera.enabled = true;//включение камер от модели игрока
                        GameManager.instance.vehicleCamera.enabled = false;//выключение камер от машины 
                        GetComponent<DriveVehicle>().DeathInCar();//Вызов функции смерти в машине
                        transform.parent = null;//состояние вышения из машины
                        transform.position -= transform.right;//смещение в сторону от машины
                    }
                }
                else {
                    if (!isAI) {
                        // The analytics ids are 0, 1 and 2; any other value still kills, but sends
                        // no cause event.
                        switch (idDeath) {
                            case 0:
                                Analytics.CustomEvent("death_from_police");
                                break;
                            case 1:
                                Analytics.CustomEvent("death_from_people");
                                break;
                            case 2:
                                Analytics.CustomEvent("death_from_explosion");
                                break;
                            default:
                                break;
                        }
                    }
                }

                PlayAudioShot(deathAudio);
                states.isDead = true;
                a_hook.enabled = false;
                controllerCollider.enabled = false;
                anim.enabled = false;//отключение анимации

                //Ragdoll
                transform.GetChild(1).gameObject.SetActive(false);//отключение оружия
                EnableRagdoolActual();//включение трупов
                if (isAI) {//запрос на возрождение ИИ
                    aiManager.AIDeath(fromGG);
                    if (deathEvent != null) {
                        deathEvent.Invoke();
                    }
                }
                else {
                    if (deathEvent != null) {
                        deathEvent.Invoke();
                    }
                    Analytics.CustomEvent("death_without_mis");
                    FindObjectOfType<CameraHandler>().DeathCamera(3.2f);
                    PlayerManager.inst.Death();//Смерть
                }
                return true;
            }
            return false;
        }

        #endregion
        /// <summary>
        /// Проверка, от куда упал персонаж
        /// </summary>
        void CheckGround() {
            if (!isFalling) {
                // A fall starts once vertical speed goes below -4, and its start height is
                // recorded.
                if (rigid.velocity.y < -4) {
                    isFalling = true;
                    fallPos = transform.position.y;
                }
            }
            else {
                // A fall ends when vertical speed rises above -0.1.
                if (rigid.velocity.y > -0.1f) {
                    isFalling = false;
                    //Посчитать урон от падения
                    if ((fallPos - transform.position.y) > 2) {
                        ExplosionHit((33 * (fallPos - transform.position.y)) - 66, false, false);
                    }
                }
            }
        }
        /// <summary>
        /// Включения Ragdoll
        /// </summary>
        void EnableRagdoolActual() {
            controllerCollider.enabled = false;
            rigid.isKinematic = true;
            // The controller body turns kinematic and its collider turns off, so the ragdoll parts
            // alone carry the body.
            for (int i = 0; i < ragdollColliders.Count; i++) {
                ragdollColliders[i].enabled = true;
                ragdollColliders[i].isTrigger = false;
                ragdollRigids[i].isKinematic = false;

            }
        }
        /// <summary>
        /// Воспроизведение случайного аудио из массива.
        /// </summary>
        public void PlayAudioShot(AudioClip[] clips) {
            // Pitch varies by ±10% per clip. An empty array makes the index call throw.
            source.pitch = UnityEngine.Random.Range(0.9f, 1.1f);
            source.PlayOneShot(clips[UnityEngine.Random.Range(0, clips.Length)]);
        }
        /// <summary>
        /// Воспроизведение аудио для шагов.
        /// </summary>
        void Footstep() {
            var stateInfo = anim.GetCurrentAnimatorStateInfo(0);
            // Steps play at most twice per animation cycle: once as the normalised phase passes
            // 0.1 and once as it passes 0.6. lastFoot prevents repeats within each half.
            var phase = Mathf.Repeat(stateInfo.normalizedTime, 1);
            if (phase > 0.6f) {
                if (lastFoot != 1) {
                    lastFoot = 1;
                    PlayAudioShot(footstepAudio);
                }
            }
            else  if (phase > 0.1f) {
                if (lastFoot != 0) {
                    lastFoot = 0;
                    PlayAudioShot(footstepAudio);
                }
            }
        }
        /// <summary>
        /// Добавление брони.
        /// </summary>
        public void TakeArmor(int value) {
            // Armour is capped at maxArmor. Negative values are not clamped at 0.
            curArmor += value;
            if (curArmor > maxArmor) {
                curArmor = maxArmor;
            }
        }
        /// <summary>
        /// Добавление жизней.
        /// </summary>
        public void TakeHeal(int value) {
            // Health is capped at maxHealth.
            curHealth += value;
            if (curHealth > maxHealth) {
                curHealth = maxHealth;
            }
        }
        /// <summary>
        /// Запуск проверки для ИИ Tick. 
        /// </summary>
        public void AITick(float d) {
            // AI runs the frame step and the physics step back to back with the same delta.
            delta = d;

            Tick(delta);
            FixedTick(delta);
        }

        [System.Serializable]
        public class InputVariables {
            public float horizontal;
            public float vertical;
            public float moveAmount;

            public Vector3 moveDirection;
            public Vector3 aimPosition;//Куда летит пуля
            public Vector3 rotateDirection;
            public float targetSpread;
        }
        [System.Serializable]
        public class ControllerStates {
            public bool isAiming;
            public bool isCrouching;
            public bool isRunning;
            public bool isInteracting;
            public bool isDead;
        }
        public delegate void DeathDelegate();
        public delegate void HitDelegate(int weapID);
        public delegate void ShootDelegate(Transform target, Transform point,
            bool shoot, bool getHit);
        [System.Serializable]
        public class HashContainer {//Скрипт для анимаций
            public int vertical = Animator.StringToHash("vertical");
            public int horizontal = Animator.StringToHash("horizontal");
            public int crouch = Animator.StringToHash("crouch");
            public int aiming = Animator.StringToHash("aiming");
            public int sprint = Animator.StringToHash("sprint");
            public int weaponType = Animator.StringToHash("weaponType");
            public int damageRandom = Animator.StringToHash("damageRandom");
            public int damage = Animator.StringToHash("damage");
            public int deathRandom = Animator.StringToHash("deathRandom");
            public int death = Animator.StringToHash("death");
            public int punch = Animator.StringToHash("punch");
            public int punchRandom = Animator.StringToHash("punchRandom");
            public int flame = Animator.StringToHash("Flame");
        }
    }
}
