/*
 * Builds the Game scene in code. Build makes one GameScene, and Make calls its steps in a fixed
 * order; each step creates objects and fills the public fields of the game's components. The
 * private fields carry what one step makes to the later steps that wire it, so the order matters.
 * Assets fills the weapons and resource sets before any character exists, and Hud makes the canvas
 * and HUD roots. Managers creates the GameManager before Messages, which makes the PlayerManager
 * that Weapons, ProgressAndMissions, Menu and World then use. Static helpers make the repeated
 * pieces, and button handlers are lambdas that read these fields only when pressed.
 */
using System;
using System.Collections.Generic;
using CnControls;
using EZCameraShake;
using UmbraEvolution;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using MyTPS;
using MyTPS.Events;
using MyTPS.Missions;
using static Host.Kit;

namespace Host
{
    /// <summary>
    /// Scene 0, "Game": the city with every object the game needs, wired as the inspector would.
    /// Objects are made in the order their Awake and Start run: the player first, whose
    /// InputHandler.Start starts the game.
    /// </summary>
    public class GameScene
    {
        /// <summary>
        /// These layers are passed to Tag for the player, for NPCs, and for vehicles and the ATM
        /// respectively.
        /// </summary>
        public const int PlayerLayer = 10, NpcLayer = 9, VehicleLayer = 14;
        static readonly Vector3 Up = Vector3.up;
        /// <summary>
        /// Both resource sets are filled by Assets and passed to Character, the NPC set through
        /// Npc.
        /// </summary>
        ResourcesManager playerRes, npcRes;
        /// <summary>
        /// These are set by Assets. Their ids are handed to characters as start weapons and used to
        /// find the range mission's weapon buttons.
        /// </summary>
        Weapon fists, pistol, ak, grenade, flame, sniper, rpg, minigun;
        /// <summary>
        /// ourCar is set in Messages and the rest in ProgressAndMissions. Pools reuses citizen, and
        /// World gives moneyDrop to the ATM.
        /// </summary>
        GameObject ourCar, missionCar, repeatCar, rangeCar, moneyDrop, citizen;
        /// <summary>
        /// canvas and hud are set by Hud and used as UI parents by every later step.
        /// </summary>
        Transform canvas, hud;
        /// <summary>
        /// The GameManager is set in Managers, the PlayerManager in Messages, and Progress in
        /// ProgressAndMissions. player is set in Make before all three.
        /// </summary>
        GameManager gm;
        PlayerManager pm;
        Progress pr;
        StatesManager player;

        public static void Build()
        {
            // Each Build starts from a new instance, so the fields hold only this one build's
            // objects.
            new GameScene().Make();
        }

        void Make()
        {
            // This must come first, because the player is made with playerRes and fists.id.
            Assets();
            Go("Services", null, default, typeof(AdsManager), typeof(SocialInstance), typeof(CameraShaker));
            GameObject city = Go("City");
            // The ground sits at y -0.5 with a box one unit tall, so its top is level with y 0,
            // where everything else is placed.
            Go("Ground", city.transform, new Vector3(0, -0.5f, 0)).Box(new Vector3(5000, 1, 5000), default, true);
            for (int i = 0; i < 3; i++)
            {
                // The three buildings stand at x -30, -50 and -70 along z -30. Each is 20 high
                // with its box centred 10 up, so it rests on the ground.
                Go("Building_" + i, city.transform, new Vector3(-30 - 20 * i, 0, -30), typeof(MeshRenderer)).Box(new Vector3(10, 20, 10), Up * 10, true);
            }
            // The TrashBag is made under the Trash object created in the same expression.
            Go("TrashBag", Go("Trash", null, new Vector3(-25, 0, 5), typeof(MeshInTrash)).transform, default, typeof(MeshCollider));
            // The player starts at (3, 0, -3) holding fists.
            player = Character("Player", new Vector3(3, 0, -3), true, playerRes, fists.id);
            player.gameObject.Add<InputHandler>();
            player.gameObject.Add<DriveVehicle>();
            BloodScreen blood = player.gameObject.Add<BloodScreen>();
            CameraHandler cam = Go("CameraRig", null, default, typeof(CameraHandler)).GetComponent<CameraHandler>();
            // The main camera is a child of the rig, 1.5 up and 4 behind it.
            cam.mainCamera = Go("MainCamera", cam.transform, new Vector3(0, 1.5f, -4), typeof(Camera)).GetComponent<Camera>();
            PerLayerCulling culling = cam.mainCamera.gameObject.Add<PerLayerCulling>();
            // Default and Buildings are culled at 500, Back at 3000.
            culling.layerCullInfos = new[] { Cull("Default", 500), Cull("Buildings", 500), Cull("Back", 3000) };
            // The arrow rides 2.5 above the player and starts hidden. Managers hands it to
            // NavigationArrow.
            Transform arrow = Go("NavArrow", player.transform, Up * 2.5f).Hidden().transform;
            VehicleCamera vcam = Go("VehicleCameraRig", null, default, typeof(VehicleCamera)).GetComponent<VehicleCamera>();
            // The vehicle camera script and its Camera both start switched off.
            vcam.enabled = false;
            Go("VehicleCam", vcam.transform, new Vector3(0, 3, -8), typeof(Camera)).GetComponent<Camera>().enabled = false;
            Animator cinema = Go("Cinema", null, new Vector3(0, 20, 0), typeof(Animator), typeof(Camera)).Hidden().GetComponent<Animator>();
            // Hud must come before Managers, which parents its UI under the canvas and hud that
            // Hud sets. World runs last because it reads what Managers' steps fill.
            Hud(blood);
            Managers(cam, vcam, city, culling, arrow, cinema);
            World();
        }

        /// <summary>
        /// Places a bare marker at ground level, (x, 0, z), with no parent, and returns its
        /// transform.
        /// </summary>
        static Transform At(string name, float x, float z)
        {
            return Go(name, null, new Vector3(x, 0, z)).transform;
        }

        static PerLayerCulling.LayerCullInfo Cull(string layer, float d)
        {
            return new PerLayerCulling.LayerCullInfo { layerName = layer, cullDistance = d };
        }

        void Assets()
        {
            // The arguments follow Weap's parameter list: id, name, type, fire rate, magazine, max
            // ammo, damage and range. Fists get a zero magazine and a range of 2.
            fists = Weap(0, "Fists", WeaponType.melee, 0.5f, 0, 0, 15, 2);
            pistol = Weap(1, "Pistol", WeaponType.pistol, 0.3f, 12, 60, 20, 100);
            ak = Weap(11, "AK47", WeaponType.rifle, 0.1f, 30, 120, 25, 150);
            grenade = Weap(10, "Grenade", WeaponType.heavy, 1f, 1, 4, 0, 30);
            grenade.useGren = true;
            flame = Weap(13, "Flamethrower", WeaponType.flame, 0.1f, 100, 200, 8, 12);
            // The flamethrower's nozzle is its model prefab itself, which gets the particles and
            // FlameDamage.
            GameObject nozzle = flame.modelPrefab;
            nozzle.Add<ParticleSystem>();
            nozzle.Add<FlameDamage>();
            sniper = Weap(15, "Sniper", WeaponType.rifle, 1f, 5, 20, 100, 300);
            sniper.scope = true;
            // The sniper model gets a Scope child as well as the scope flag.
            Go("Scope", sniper.modelPrefab.transform);
            rpg = Weap(18, "RPG", WeaponType.rocket, 1.5f, 1, 4, 500, 200);
            minigun = Weap(20, "Minigun", WeaponType.heavy, 0.05f, 100, 300, 15, 150);
            // This overrides the spread of 10 that Weap gives every weapon.
            minigun.spread = 30;
            playerRes = Asset<ResourcesManager>("PlayerResources");
            // The player's set holds all eight weapons. The NPC set holds only fists, pistol and
            // AK, and every NPC below is given one of those three ids.
            playerRes.all_weapons = new[] { fists, pistol, ak, grenade, flame, sniper, rpg, minigun };
            npcRes = Asset<ResourcesManager>("NpcResources");
            npcRes.all_weapons = new[] { fists, pistol, ak };
        }

        static Weapon Weap(int id, string name, WeaponType type, float rate, int mag, int max, float damage, float range)
        {
            // Each weapon is an asset named after it, so the names must stay distinct.
            Weapon w = Asset<Weapon>(name);
            w.id = id;
            w.weaponType = type;
            w.fireRate = rate;
            w.magazineAmmo = mag;
            w.maxAmmo = max;
            w.damage = damage;
            // Random damage is a tenth of the base damage: the pistol's 20 gives 2, and the RPG's
            // 500 gives 50.
            w.randomDamage = damage / 10;
            w.range = range;
            w.spread = 10;
            // Each weapon gets its own model prefab, named name + "Model", with an AudioSource and
            // a WeaponHook.
            w.modelPrefab = Prefab(name + "Model", typeof(AudioSource), typeof(WeaponHook));
            w.audio.shot = Clip(name + "Shot", 0.3f);
            w.audio.reload = Clip(name + "Reload", 1.5f);
            // Every weapon gets a clip made with the same name, "EmptyClick".
            w.audio.empty = Clip("EmptyClick", 0.2f);
            return w;
        }

        /// <summary>The player or an NPC: collider, body, sounds and Animator (with the punch clips'
        /// receivers) on the root; child 0 the model (fists, ragdoll), child 1 the right hand that
        /// the weapons hang under, then the burning effect.</summary>
        static StatesManager Character(string name, Vector3 pos, bool isPlayer, ResourcesManager res, int weapon)
        {
            int layer = isPlayer ? PlayerLayer : NpcLayer;
            // The player is tagged "GG" and NPCs "Untagged". The model below takes the same layer
            // as the root.
            GameObject g = Go(name, null, pos).Tag(isPlayer ? "GG" : "Untagged", layer);
            Rigidbody rb = g.Add<Rigidbody>();
            CapsuleCollider cap = g.Add<CapsuleCollider>();
            cap.radius = 0.4f;
            StatesManager sm = g.Add<StatesManager>();
            sm.source = g.Add<AudioSource>();
            GameObject model = Go("Model", g.transform).Tag("Untagged", layer);
            // The Animator sits on the root, not on the model, next to the MeleeFight and
            // PunchClip added after it.
            sm.anim = g.Add<Animator>();
            sm.activeModel = model;
            model.Add<SkinnedMeshRenderer>();
            MeleeFight fight = g.Add<MeleeFight>();
            g.Add<PunchClip>();
            // RightHand must be created right after Model to stay the root's second child, as the
            // summary describes. Burning is made last.
            Go("RightHand", g.transform, new Vector3(0.3f, 1.3f, 0.6f));
            // Both fists hang under the model, the left at x -0.25 and the right at +0.25.
            // MeleeFight gets them as its limbs in that order.
            fight.limbs = new[] { Fist("LeftFist", model, -0.25f), Fist("RightFist", model, 0.25f) };
            GameObject hips = Go("Hips", model.transform, Up);
            // The hips get a kinematic body and a box under the model.
            hips.Add<Rigidbody>().isKinematic = true;
            hips.Box(new Vector3(0.4f, 0.5f, 0.3f), default, true);
            sm.flameParticle = Go("Burning", g.transform, Up, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
            sm.rigid = rb;
            sm.controllerCollider = cap;
            sm.r_manager = res;
            sm.startWeaponID = weapon;
            // The step and hit sets have two clips each; the scream, death and burn sets have one.
            sm.footstepAudio = Clips("Step", 2, 0.3f);
            sm.hitAudio = Clips("Hit", 2, 0.5f);
            sm.screamAudio = Clips("Scream", 1);
            sm.deathAudio = Clips("Death", 1);
            sm.flameAudio = Clips("Burn", 1);
            return sm;
        }

        static PunchHit Fist(string name, GameObject model, float x)
        {
            // The fists sit 1.3 up and 0.9 ahead of the model, either side of its centre.
            GameObject f = Go(name, model.transform, new Vector3(x, 1.3f, 0.9f));
            SphereCollider c = f.Add<SphereCollider>();
            c.radius = 0.25f;
            c.isTrigger = true;
            // Each fist is a trigger that starts disabled.
            c.enabled = false;
            return f.Add<PunchHit>();
        }

        /// <summary>An NPC prefab: a character with AIManager, pooled or destroyed when far.</summary>
        GameObject Npc(string name, int weapon, bool pooled, params Type[] extra)
        {
            // NPCs are built at the origin with the NPC resource set, then marked as prefabs.
            StatesManager sm = Character(name, Vector3.zero, false, npcRes, weapon);
            GameObject g = sm.gameObject;
            // Unlike vehicles and pickups, an NPC is always a prefab, whatever its position.
            g.prefab = true;
            g.Add<AIManager>();
            DestroyGameObject d = g.Add<DestroyGameObject>();
            d.human = true;
            d.myRoot = g;
            d.myBody = sm.activeModel.GetComponent<SkinnedMeshRenderer>();
            // A pooled NPC keeps its object (destroyObject false); others are set to be destroyed.
            d.destroyObject = !pooled;
            // The mission scripts given in extra are passed to With only after AIManager and
            // DestroyGameObject exist.
            return g.With(extra);
        }

        /// <summary>A car (two seats) or bike: tag "Vehicle", AIVehicle, VehicleHit, a body to see.</summary>
        static GameObject Vehicle(string name, Vector3 pos, bool bike, bool pooled, params Type[] extra)
        {
            GameObject g = Go(name, null, pos).Tag("Vehicle", VehicleLayer);
            // Whether it is a prefab depends only on the position. Callers pass default for
            // prefabs, so a scene vehicle placed exactly at the origin would count as one too.
            g.prefab = pos == default;
            g.Add<Rigidbody>();
            // Each box's centre sits at half its height, 0.6 for a bike and 0.8 for a car, so the
            // box rests on the root.
            g.Box(bike ? new Vector3(0.8f, 1.2f, 2) : new Vector3(2, 1.6f, 4.5f), Up * (bike ? 0.6f : 0.8f), true);
            g.Add<AIVehicle>();
            if (bike)
            {
                g.Add<BikeComponents>().sitPoint = Go("Seat", g.transform, Up * 0.8f).transform;
            }
            else
            {
                // A car has two seats, 0.5 either side of centre; a bike has one Seat.
                g.Add<CarComponents>().sitPoint = new[] { Go("Seat_0", g.transform, new Vector3(-0.5f, 0.5f, 0.3f)).transform, Go("Seat_1", g.transform, new Vector3(0.5f, 0.5f, 0.3f)).transform };
            }
            g.Add<VehicleHit>();
            g.Add<AudioSource>();
            DestroyGameObject d = g.Add<DestroyGameObject>();
            d.vehicle = true;
            d.myRoot = g;
            d.myBody = Go("Body", g.transform, default, typeof(MeshRenderer)).GetComponent<MeshRenderer>();
            // Pooled vehicles are not destroyed; the others, including the scene's cars, are.
            d.destroyObject = !pooled;
            return g.With(extra);
        }

        static GameObject Helicopter(string name, Vector3 pos)
        {
            GameObject g = Go(name, null, pos, typeof(AudioSource)).Tag("Vehicle", VehicleLayer);
            // As with Vehicle, default gives a prefab, so the mission helicopter is one and the
            // scene's is not.
            g.prefab = pos == default;
            g.Add<Rigidbody>().isKinematic = true;
            // The box is centred 0.75 below the root. At the scene helicopter's height of 2, its
            // 2.5-high box spans 0 to 2.5, on the ground.
            g.Box(new Vector3(3, 2.5f, 8), Up * -0.75f, true);
            g.Add<HelicopterController>().sitPoint = Go("HeliSeat", g.transform, new Vector3(0, 1, 1)).transform;
            g.Add<VehicleHit>();
            Go("Body", g.transform, default, typeof(MeshRenderer));
            return g;
        }

        /// <summary>A pickup: a trigger that turns, with what it gives.</summary>
        static GameObject Pickup(string name, Vector3 pos, Items kind, int value, Weapon w = null)
        {
            GameObject g = Go(name, null, pos, typeof(MeshRenderer));
            // MoneyDrop and Mis7Armor pass default and become prefabs; the World pickups do not.
            g.prefab = pos == default;
            // The pickup's box is a 1.5 cube centred 0.75 up, resting on the ground.
            g.Box(new Vector3(1.5f, 1.5f, 1.5f), Up * 0.75f);
            Item it = g.Add<Item>();
            it.item = kind;
            it.valueEffect = value;
            it.weapon = w;
            it.clip = Clip("Pickup", 0.5f);
            Rotate r = g.Add<Rotate>();
            r.rotateAxe = RotateAxe.Y;
            // The pickup turns about Y at speed 5.
            r.speed = 5;
            return g;
        }

        /// <summary>A pooled effect that plays and switches itself off after its lifetime.</summary>
        static GameObject Effect(string name, float life, params Type[] extra)
        {
            // Every effect prefab gets a ParticleSystem and a Deactivating with the given
            // lifetime; With receives any extra types after them.
            GameObject g = Prefab(name, typeof(ParticleSystem), typeof(Deactivating));
            g.GetComponent<Deactivating>().lifetime = life;
            return g.With(extra);
        }

        void Hud(BloodScreen blood)
        {
            canvas = Panel("Canvas", null).transform;
            hud = Panel("HUD", canvas).transform;
            blood.overlay = Ui<CanvasGroup>("BloodOverlay", canvas);
            // The blood overlay starts fully transparent.
            blood.overlay.alpha = 0;
        }

        void Managers(CameraHandler cam, VehicleCamera vcam, GameObject city, PerLayerCulling culling, Transform arrow, Animator cinema)
        {
            Transform tps = Panel("TPS_UI", hud).transform;
            // The car, helicopter and tank panels are created under the HUD, each passed false.
            GameObject car = Panel("Car_UI", hud, false), heli = Panel("Heli_UI", hud, false), tank = Panel("Tank_UI", hud, false);
            // The GameManager's object also carries Settings, PoliceManager and TankController;
            // Settings is taken back from it below.
            GameObject g = Go("GameManager", null, default, typeof(Settings), typeof(PoliceManager), typeof(TankController));
            gm = g.Add<GameManager>();
            gm.playerCamera = cam;
            gm.vehicleCamera = vcam;
            gm.TPS_UI = tps.gameObject;
            gm.Car_UI = car;
            gm.Heli_UI = heli;
            gm.Tank_UI = tank;
            gm.BorderMap = Panel("BorderMap", hud);
            gm.HealthBar = Panel("HealthBar", hud);
            gm.Stars = Panel("Stars", hud);
            // The stars are Star_1 to Star_5 under the Stars panel, each passed false.
            for (int i = 1; i <= 5; i++)
            {
                Panel("Star_" + i, gm.Stars.transform, false);
            }
            gm.jsk = Ui<SimpleJoystick>("Joystick", tps);
            gm.jskFire = Ui<SimpleJoystick>("FireStick", tps);
            // The fire stick reports on "Mouse X" and "Mouse Y", names the host's axis command can
            // set despite the space.
            gm.jskFire.HorizontalAxisName = "Mouse X";
            gm.jskFire.VerticalAxisName = "Mouse Y";
            // Each enter or exit button passes its own code to GetInOut: vehicle 0 and 1,
            // helicopter 2 and 3, tank 4 and 5.
            gm.getInVehicle = Btn("GetInVehicle", tps, () => gm.GetInOut(0)).gameObject.Hidden();
            gm.getInHelic = Btn("GetInHelic", tps, () => gm.GetInOut(2)).gameObject.Hidden();
            gm.getInTank = Btn("GetInTank", tps, () => gm.GetInOut(4)).gameObject.Hidden();
            gm.tachometerNeedle = Ui<Image>("TachoNeedle", car.transform);
            gm.speedText = Txt("SpeedText", car.transform, "0");
            gm.gearText = Txt("GearText", car.transform, "N");
            gm.outVeh = Btn("OutVeh", car.transform, () => gm.GetInOut(1)).gameObject;
            gm.heightSlider = Slide("HeightSlider", heli.transform, 0, 150, 0);
            gm.heightText = Txt("HeightText", heli.transform, "0");
            gm.outHeli = Btn("OutHeli", heli.transform, () => gm.GetInOut(3)).gameObject;
            Btn("OutTank", tank.transform, () => gm.GetInOut(5));
            gm.helpPanel = Panel("HelpPanel", canvas, false);
            // The help panel gets a Deactivating with a lifetime of 6.
            gm.helpPanel.Add<Deactivating>().lifetime = 6;
            gm.stopPanel = Panel("StopPanel", canvas, false);

            Settings st = g.GetComponent<Settings>();
            Transform sp = Panel("SettingsPanel", canvas, false).transform;
            st.settings = sp.gameObject;
            st.camHandler = cam;
            // The mixer is made here, named "Mixer", rather than loaded.
            st.mixer = new AudioMixer { name = "Mixer" };
            st.sun = Go("Sun", null, Up * 100, typeof(Light)).GetComponent<Light>();
            st.cam = culling;
            st.city = city;
            // Each settings control is given the matching Settings method as its handler.
            st.graph = Drop("GraphDropdown", sp, st.GraphLevelBtn);
            st.sens = Slide("SensSlider", sp, 0.001f, 0.1f, 0.01f, st.TouchSensitivity);
            st.music = Slide("MusicSlider", sp, -80, 0, -5, st.MusicVolume);
            st.SFX = Slide("SFXSlider", sp, -80, 0, -5, st.SFXVolume);
            st.vehTraf = Slide("VehTrafSlider", sp, 0, 20, 7, st.TrafficVehicleBtn);
            st.humTraf = Slide("HumTrafSlider", sp, 0, 40, 20, st.TrafficPeopleBtn);
            st.rend = Slide("RendSlider", sp, 100, 1000, 500, st.RenderDistanceBtn);
            Btn("SaveSettings", sp, st.SaveChange);
            Btn("CancelSettings", sp, st.Cancel);

            // Messages must run before Weapons, which adds to the PlayerManager's weapon list.
            // ProgressAndMissions must run after Weapons, because it looks up buttons in that
            // list, and before Pools, which reuses its citizen.
            Messages(cinema);
            Weapons(tps);
            ProgressAndMissions(cinema);
            Dialogue();
            Audio();
            Pools();

            // NavigationArrow takes the arrow made under the player in Make.
            NavigationArrow nav = Go("NavigationArrow").Add<NavigationArrow>();
            nav.arrow = arrow;
            nav.meter = Txt("NavMeter", hud).gameObject.Hidden();
            GameObject mm = Go("Minimap");
            Minimap map = mm.Add<Minimap>();
            string[] kinds = { "Enemy", "Mission", "Save", "Checkpoint", "Garage", "ATM" };
            // There is one icon prefab per kind, in the order of kinds: Enemy, Mission, Save,
            // Checkpoint, Garage, ATM.
            map.icons = Array.ConvertAll(kinds, k => Prefab("Icon_" + k, typeof(MeshRenderer)));

            MissionController mc = Go("MissionController").Add<MissionController>();
            // The cargo job hangs under MissionController. Menu comes last because it uses the
            // PlayerManager's ad panel.
            Cargo(mc.transform);
            Menu();
        }

        /// <summary>The weapon menu (AnimationWeapon), one button a weapon, ammo and sprint bars.</summary>
        void Weapons(Transform tps)
        {
            AnimationWeapon aw = Ui<Image>("WeaponMenu", tps).gameObject.Add<AnimationWeapon>();
            aw.fist = Spr("FistIcon");
            aw.animator = Go("WeaponPanel", aw.transform, default, typeof(Animator)).GetComponent<Animator>();
            Button open = aw.gameObject.Add<Button>();
            // Pressing the menu image itself calls WeaponType(true).
            open.onClick.AddPersistent(() => aw.WeaponType(true));
            Btn("Btn_Melee", aw.animator.transform, aw.Melee);
            Btn("Btn_Pistols", aw.animator.transform, aw.Pistols);
            Btn("Btn_Light", aw.animator.transform, aw.Light);
            Btn("Btn_Heavy", aw.animator.transform, aw.Heavy);
            foreach (Weapon w in playerRes.all_weapons)
            {
                Sprite icon = Spr(w.name + "Icon");
                // id and icon are read here once, so each button's handlers use this weapon's own
                // values.
                int id = w.id;
                // A weapon button equips the weapon on the player, shows its icon, calls
                // WeaponType(false) and plays the weapon click.
                Button b = Btn("Weap_" + w.name, aw.animator.transform, () => player.EquipRuntimeWeapon(id), () => aw.SpriteWeapon(icon), () => aw.WeaponType(false), () => AudioManager.inst.WeaponClick());
                // Fists get a button but no UIWeapon entry, so Button() cannot find them.
                if (w != fists)
                {
                    pm.weapons.Add(new UIWeapon { weapUI = b.gameObject, ID = id });
                }
            }
        }

        void Messages(Animator cinema)
        {
            GameObject g = Go("PlayerManager");
            pm = g.Add<PlayerManager>();
            pm.player = player;
            // The InputHandler comes from the player, which Make gave one before Managers ran.
            pm.ih = player.GetComponent<InputHandler>();
            pm.smr = player.GetComponentInChildren<SkinnedMeshRenderer>();
            // There are three cloth materials, Cloth_0 to Cloth_2.
            pm.skines = new[] { new Material("Cloth_0"), new Material("Cloth_1"), new Material("Cloth_2") };
            pm.healthBar = Ui<Image>("HealthFill", gm.HealthBar.transform);
            pm.armorBar = Ui<Image>("ArmorFill", gm.HealthBar.transform);
            pm.ammoText = Txt("AmmoText", gm.TPS_UI.transform);
            AmmoMelee am = pm.ammoText.gameObject.Add<AmmoMelee>();
            am.states = player;
            am.curAmmo = pm.ammoText;
            am.curCar = Txt("AmmoLabel", gm.TPS_UI.transform, "ammo");
            pm.moneyText = Txt("MoneyText", hud, "0");
            // The message, massive and reward texts each start hidden and get an Animator.
            pm.message = Txt("Message", canvas).gameObject.Hidden();
            pm.message.Add<Animator>();
            pm.massiveText = Txt("MassiveText", canvas).gameObject.Hidden();
            pm.massiveText.Add<Animator>();
            pm.rewardText = Txt("RewardText", canvas).gameObject.Hidden();
            pm.rewardText.Add<Animator>();
            pm.blackPanel = Ui<Image>("BlackPanel", canvas);
            pm.blackPanel.gameObject.Hidden();
            pm.sprintUI.canvasSp = Ui<CanvasGroup>("SprintBar", gm.TPS_UI.transform);
            pm.sprintUI.canvasSp.gameObject.Hidden();
            pm.sprintUI.sliderSp = Slide("SprintSlider", pm.sprintUI.canvasSp.transform, 0, 1, 1);
            Transform brief = Panel("MissionBrief", canvas, false).transform;
            pm.missionText = Txt("MissionText", brief);
            pm.missionTitle = Txt("MissionTitle", brief);
            // pr is read when the button is pressed, not now; ProgressAndMissions sets it later in
            // this build.
            Btn("MissionStart", brief, () => brief.gameObject.SetActive(false), () => pr.StartMission());
            // MissionButton calls NewMissionBrif and then shows the brief. Its label text is made
            // as the button's child and kept as missionBtn.
            pm.missionBtn = Txt("MissionLabel", Btn("MissionButton", hud, pm.NewMissionBrif, () => brief.gameObject.SetActive(true)).transform);
            pm.panelAD = Panel("PanelAD", canvas, false);
            pm.clipMessage = Clip("Message");
            pm.clipWin = Clip("Win", 2);
            pm.clipLose = Clip("Lose", 2);
            pm.clipMoney = Clip("Money");
            pm.carClip = Clip("CarArrives", 3);
            pm.groupUI = hud.gameObject;
            pm.cinema = cinema;
            // The respawn marker for our car is at (6, 0, 4). The car itself is a non-pooled
            // vehicle prefab.
            pm.respOurCar = At("RespOurCar", 6, 4);
            pm.ourCar = ourCar = Vehicle("OurCar", default, false, false);
            Crosshair ch = Ui<RectTransform>("Crosshair", gm.TPS_UI.transform).gameObject.Add<Crosshair>();
            ch.cross = ch.GetComponent<RectTransform>();
            // The crosshair and the player's InputHandler share one TargetSpread asset.
            ch.targetSpread = player.GetComponent<InputHandler>().targetSpread = Asset<Vector2Variable>("TargetSpread");
            ch.defaultSpread = new Vector2(20, 20);
            Arrow help = Ui<Arrow>("HelpArrow", hud);
            help.upRT = Ui<RectTransform>("HelpArrowUp", hud);
            // The arrow's up part sits 20 above it.
            help.upRT.localPosition = Up * 20;
        }

        void ProgressAndMissions(Animator cinema)
        {
            pr = Go("Progress").Add<Progress>();
            pr.groupUI = hud.gameObject;
            pr.cinema = cinema;
            // The three mission cars are non-pooled prefabs; only the range car carries
            // Mis1DestrVeh.
            missionCar = Vehicle("MissionCar", default, false, false);
            repeatCar = Vehicle("RepeatCar", default, false, false);
            rangeCar = Vehicle("RangeCar", default, false, false, typeof(Mis1DestrVeh));
            moneyDrop = Pickup("MoneyDrop", default, Items.money, 50);
            // The money drop is marked destroy; World hands it to the ATM.
            moneyDrop.GetComponent<Item>().destroy = true;
            // The citizen is a pooled NPC that Pools later uses for the humans pool.
            citizen = Npc("Citizen", fists.id, true);

            // The two repeat missions each get their own end event with their own mission value.
            EndDialoge_2 cp1 = Ev<EndDialoge_2>(), cp2 = Ev<EndDialoge_2>();
            cp1.mis = RepeatMissions.CarPoints_1;
            cp2.mis = RepeatMissions.CarPoints_2;
            Mis_4 m4 = Ev<Mis_4>();
            m4.punch = true;
            Mis_5[] m5 = { Ev<Mis_5>(), Ev<Mis_5>(), Ev<Mis_5>() };
            // Each of the three Mis_5 events gets a different one of the three point flags set.
            m5[0].point_1 = m5[1].point_2 = m5[2].point_3 = true;
            // Only the first dialogue is given true as its third argument.
            pr.firstDialoge = Dial("FirstDialoge", Ev<EndDialoge_0>(), true);
            pr.inTire = new[] { Dial("RangeStart", Ev<EndDialoge_3>()), Dial("RangeEnd", Ev<EndDialoge_4>()) };
            pr.dMis3 = Dial("Mis3Dialoge", Ev<EndDialoge_3>());
            // Points 0-12: (dialogue end event, reached in a car, in the helicopter with no dialogue).
            (EventSystem end, bool inCar, bool heli)[] pts =
            {
                (Ev<EndDialoge_1>(), false, false), (Ev<Mis_2>(), false, false), (Ev<Mis_3>(), true, false), (Ev<EndMis_3>(), true, false),
                (m4, false, false), (Ev<EndMis_4>(), true, false), (Ev<EndMis_5>(), true, false), (m5[0], false, false), (m5[1], false, false),
                (m5[2], false, false), (Ev<EndMis_6>(), true, false), (Ev<Mis_7>(), false, true), (Ev<EndMis_7>(), false, false)
            };
            // There are 13 points, indices 0 to 12.
            gm.points = new GameObject[pts.Length];
            for (int i = 0; i < pts.Length; i++)
            {
                // Points run along x -40 from z 20, 12 apart, so point 12 is at z 164. Point 0 is
                // named Mission_0_End. Point 11, the helicopter one, gets no dialogue.
                Mission m = Point(i == 0 ? "Mission_0_End" : "Point_" + i, new Vector3(-40, 0, 20 + 12 * i), pts[i].heli ? null : Dial("Point" + i + "Dialoge", pts[i].end), pts[i].end);
                m.inCar = pts[i].inCar;
                // outCar is false only for point 2.
                m.outCar = i != 2;
                m.inHeli = pts[i].heli;
                // Mission 7 ends here right after the cop's kill has brought a star.
                m.withStars = i == 12;
                // Every point starts hidden and is stored by index in the GameManager.
                gm.points[i] = m.gameObject.Hidden();
            }

            // Mission 0: the intro, the car and the first dialogue.
            pr.veh_mis_0 = missionCar;
            pr.pos_veh_mis_0 = At("Mis0CarPos", 14, -30);
            pr.mis1Obj = Go("Mis0Intro").Hidden();
            pr.airlaner = Clip("Airliner", 5);
            // NewGamePos, Resp_TireIn, Resp_Tomas and PlayerPos8 are placed but not kept in any
            // field here.
            At("NewGamePos", 10, -30);
            // Mission 1: the shooting range.
            At("Resp_TireIn", 0, 300);
            GameObject target = Prefab("RangeTarget", typeof(MeshRenderer), typeof(TargetAI));
            // The target's collider is 1 by 2 by 0.2, centred 1 up.
            target.Add<MeshCollider>().size = new Vector3(1, 2, 0.2f);
            target.GetComponent<MeshCollider>().center = Up;
            target.Add<AudioSource>().clip = Clip("TargetHit", 0.5f);
            // The hit sound does not play on awake.
            target.GetComponent<AudioSource>().playOnAwake = false;
            pr.targetTire = target;
            for (int i = 0; i < 13; i++)
            {
                // x cycles -0.4, 0, 0.4 through i % 3. z is 315, except spawns 6 and 7, which sit
                // 25 farther at 340, and spawn 12, also at 340.
                pr.tireSpawns.Add(Go("RangeSpawn_" + i, null, new Vector3((i % 3 - 1) * 0.4f, 0, i < 12 ? 315 + (i >= 6 && i < 8 ? 25 : 0) : 340)).transform);
                // Each spawn is turned 180° about Y, so it faces -z back toward Resp_TireIn at z
                // 300.
                pr.tireSpawns[i].rotation = Quaternion.Euler(0, 180, 0);
            }
            // The groups take consecutive ids: pistol 0 to 2, AK 3 to 5, sniper 6 and 7, minigun 8
            // to 11.
            Targets(pr.pistolTargets, 0, 3);
            Targets(pr.AKTargets, 3, 3);
            Targets(pr.snipTargets, 6, 2);
            Targets(pr.vulcanTargets, 8, 4);
            pr.targetVeh = rangeCar;
            // The range reuses the weapon menu's buttons, found by weapon id in the
            // PlayerManager's list.
            pr.pistUI = Button(pistol.id);
            pr.akUI = Button(ak.id);
            pr.snipUI = Button(sniper.id);
            pr.vulkUI = Button(minigun.id);
            // Mission 2: kill the target.
            At("Resp_Tomas", -60, -40);
            pr.targetKill = Npc("Mis2Target", pistol.id, false, typeof(Mis2KillTar));
            pr.propsMis2 = Props("Mis2Props");
            pr.targetPos = At("Mis2TargetPos", -60, 0);
            // Mission 3: the goods run and the ambush.
            GameObject enemy3 = Npc("Mis3Enemy", ak.id, false, typeof(Mis3Trgts));
            // The car comes first, then the same enemy prefab three times.
            pr.targetsMis3 = new[] { Vehicle("Mis3Car", default, false, false, typeof(Mis3Veh)), enemy3, enemy3, enemy3 };
            pr.propsMis3 = Props("Mis3Props");
            // There are seven spots from x -80, 4 apart, at z -40.
            pr.targetsPosMis3 = Spots("Mis3Pos_", new Vector3(-80, 0, -40), 7);
            // Mission 4: the brawl or the shoot-out, and the car.
            pr.targetsMis4 = new[] { Vehicle("Mis4Car", default, false, false, typeof(Mis4Veh)), Npc("Mis4Enemy", pistol.id, false, typeof(Mis4Trgts)) };
            pr.targetsPosMis4 = Spots("Mis4Pos_", new Vector3(-40, 0, 60), 3);
            // Mission cars carry no clean-up script: a wreck is destroyed, which their scripts count
            // (the RPG step) or fail the mission on; a death's clean-up leaves them.
            foreach (GameObject car in new[] { rangeCar, pr.targetsMis3[0], pr.targetsMis4[0] })
            {
                UnityEngine.Object.Destroy(car.GetComponent<DestroyGameObject>());
            }
            // Missions 5 and 6: the item and the ambush.
            GameObject props6 = Props("Mis6Props");
            Mis6Trig t6 = Go("Mis6Ambush", props6.transform, new Vector3(-120, 0, 0)).Add<Mis6Trig>();
            t6.gameObject.Box(new Vector3(10, 4, 10), Up * 2);
            GameObject enemy6 = Npc("Mis6Enemy", ak.id, false);
            // Mission 6's enemy gets fear set on its AIManager.
            enemy6.GetComponent<AIManager>().fear = true;
            // Both ambush entries use the same enemy prefab, with points 0 and 1.
            t6.enemies.Add(new Mis6Trig.PointSettnigs { prefabTarg = enemy6, reactDistance = 30, idPoint = 0 });
            t6.enemies.Add(new Mis6Trig.PointSettnigs { prefabTarg = enemy6, reactDistance = 30, idPoint = 1 });
            pr.propsMis6 = props6;
            pr.itemPrefabMis6 = Prefab("Mis6Item", typeof(MeshRenderer), typeof(Mis6Item));
            pr.itemPrefabMis6.Box(new Vector3(1.5f, 1.5f, 1.5f), Up * 0.75f);
            pr.itemPrefabMis6.GetComponent<Mis6Item>().clip = Clip("Pickup", 0.5f);
            pr.spawnPointsMis6 = Spots("Mis6Spawn_", new Vector3(-130, 0, 10), 2);
            pr.itemPointMis6 = At("Mis6ItemPos", -140, 0);
            pr.vehPosMis6 = At("Mis6CarPos", -140, 8);
            // Mission 7: the helicopter, the roof and the cop.
            pr.propsMis7 = Props("Mis7Props");
            Go("Mis7Escape", pr.propsMis7.transform, new Vector3(-34, 0, 118), typeof(Mis7Trig)).Box(new Vector3(4, 4, 4));
            pr.heliPref = Helicopter("Mis7Heli", default);
            GameObject thug = Npc("Mis7Thug", pistol.id, false);
            // Index 2 is the cop, flagged below; the thug prefab fills the first two slots.
            pr.trgtPrefMis7 = new[] { thug, thug, Npc("Mis7Cop", pistol.id, false, typeof(Mis7Trgt)), Npc("Mis7Guard", ak.id, false, typeof(Mis7Trgt)), Npc("Mis7Guard2", ak.id, false, typeof(Mis7Trgt)) };
            pr.trgtPrefMis7[2].GetComponent<Mis7Trgt>().trgt = true;
            // Near the roof (point 11), so the cop is there when the helicopter lands.
            pr.spawnPointMis7 = Spots("Mis7Spawn_", new Vector3(-50, 0, 130), 7);
            pr.itemMis7 = Pickup("Mis7Armor", default, Items.armor, 50);
            // Mission 8: the rescue, the cut-scene and the final panel.
            pr.propsMis8 = Props("Mis8Props");
            // The final trigger is a 6 by 4 by 6 box centred 2 up.
            Go("Mis8Final", pr.propsMis8.transform, new Vector3(-200, 0, 0), typeof(Mis8Final)).Box(new Vector3(6, 4, 6), Up * 2);
            Go("Andy", pr.propsMis8.transform, new Vector3(-202, 0, 0), typeof(Mis8Andy));
            Mis8Trig t8 = Go("Mis8Ambush", pr.propsMis8.transform, new Vector3(-150, 0, 0)).Add<Mis8Trig>();
            t8.gameObject.Box(new Vector3(10, 4, 10), Up * 2);
            // Here the prefab lives on the trigger, and the enemy entries carry only distance and
            // point.
            t8.prefabTarg = new[] { Npc("Mis8Enemy", ak.id, false) };
            t8.prefabTarg[0].GetComponent<AIManager>().fear = true;
            t8.enemies.Add(new Mis8Trig.PointSettnigs { reactDistance = 30, idPoint = 0 });
            t8.enemies.Add(new Mis8Trig.PointSettnigs { reactDistance = 30, idPoint = 1 });
            pr.spawnPointsMis8 = Spots("Mis8Spawn_", new Vector3(-160, 0, 10), 2);
            pr.finalPanel = Panel("FinalPanel", canvas, false);
            Text final = Txt("FinalText", pr.finalPanel.transform);
            // FinalPanel is given the same Text it sits on.
            final.gameObject.Add<FinalPanel>().text = final;
            pr.stopSecondIsland = At("StopSecondIsland", -180, 0).gameObject;
            // The marker becomes a wall 2 wide, 10 high and 100 long at x -180.
            pr.stopSecondIsland.Box(new Vector3(2, 10, 100), Up * 5, true);
            At("PlayerPos8", -100, -100);

            // Repeat car-point missions: their points with a cooldown, the cars and checkpoints.
            RepeatMissionManager rm = Go("RepeatMissionManager").Add<RepeatMissionManager>();
            // Both repeat missions share one car prefab.
            rm.carpoints_1_car = rm.carpoints_2_car = repeatCar;
            rm.carpoints_1_car_pos = At("CP1CarPos", 30, 40);
            rm.carpoints_1_player_pos = At("CP1PlayerPos", 30, 22);
            // The two checkpoint rows are at x 100 and x -100.
            rm.carpoints_1_points = CheckPoints(1, RepeatMissions.CarPoints_1, 100);
            rm.carpoints_2_car_pos = At("CP2CarPos", 45, 40);
            rm.carpoints_2_player_pos = At("CP2PlayerPos", 45, 22);
            rm.carpoints_2_points = CheckPoints(2, RepeatMissions.CarPoints_2, -100);
            // The repeat points sit at (30, 0, 30) and (45, 0, 30).
            gm.missions = new[] { Timer(1, cp1, RepeatMissions.CarPoints_1, 30), Timer(2, cp2, RepeatMissions.CarPoints_2, 45) };
        }

        GameObject Button(int id)
        {
            // Find returns null for an unknown id, and reading weapUI then throws. Only non-fist
            // ids are passed here.
            return pm.weapons.Find(w => w.ID == id).weapUI;
        }

        static GameObject Props(string name)
        {
            // Every props prefab holds one crate, 3 along x and z from its root.
            GameObject g = Prefab(name);
            Go(name + "Crate", g.transform, new Vector3(3, 0, 3), typeof(MeshRenderer)).Box(Vector3.one, Up * 0.5f, true);
            return g;
        }

        static Transform[] Spots(string name, Vector3 at, int n)
        {
            Transform[] a = new Transform[n];
            for (int i = 0; i < n; i++)
            {
                // Spots lie 4 apart along x from the given start; e.g. three from -40 give -40,
                // -36 and -32.
                a[i] = Go(name + i, null, at + new Vector3(4 * i, 0, 0)).transform;
            }
            return a;
        }

        /// <summary>Range targets: the first few stand, the others slide sideways.</summary>
        static void Targets(List<TargetCreate> list, int first, int n)
        {
            for (int i = 0; i < n; i++)
            {
                // Ids run from first. Only the last target of each group has move set; all get the
                // same speeds, direction and lifetime.
                list.Add(new TargetCreate { ID = first + i, speedUp = 3, speedMove = 2, move = i == n - 1, direction = 3, lifeTime = 3 });
            }
        }

        static Mission Point(string name, Vector3 pos, Dialoge d, EventSystem end)
        {
            GameObject g = Go(name, null, pos);
            // Narrow enough that a player put out of a car stopped on it stands outside.
            g.Box(new Vector3(3, 3, 3), Up * 1.5f);
            Mission m = g.Add<Mission>();
            m.dialoge = d;
            m.endDial = end;
            // Every mission point is given this text, shown for 3.
            m.textMes = "Lose your police tail first";
            m.timeMes = 3;
            return m;
        }

        static GameObject[] CheckPoints(int n, RepeatMissions mis, float x)
        {
            // There are three checkpoints per row, at z 100, 140 and 180, with pointIDs 0 to 2.
            GameObject[] a = new GameObject[3];
            for (int i = 0; i < 3; i++)
            {
                a[i] = Go("CP" + n + "_" + i, null, new Vector3(x, 0, 100 + 40 * i)).Hidden();
                a[i].Box(new Vector3(8, 4, 8), Up * 2);
                CarPoint c = a[i].Add<CarPoint>();
                c.mis = mis;
                c.pointID = i;
            }
            return a;
        }

        MissionTimer Timer(int n, EndDialoge_2 end, RepeatMissions mis, float x)
        {
            MissionTimer t = Go("RepeatMission_" + n).Add<MissionTimer>();
            t.missionName = mis;
            Mission m = Point("RepeatPoint_" + n, new Vector3(x, 0, 30), Dial("RepeatDialoge_" + n, end), end);
            // A repeat point is set to be reached in a car.
            m.inCar = true;
            t.mission = m.gameObject.Hidden();
            t.canvas = Panel("RepeatCanvas_" + n, canvas, false);
            t.textTimer = Txt("RepeatTimer_" + n, t.canvas.transform);
            return t;
        }

        void Dialogue()
        {
            DialogeSystem ds = Go("DialogeSystem").Add<DialogeSystem>();
            GameObject panel = Panel("DialogePanel", canvas, false);
            ds.dialogeUI = panel.Add<Animator>();
            ds.nameNPS = Txt("DialogeName", panel.transform);
            ds.textDialoge = Txt("DialogeText", panel.transform);
            ds.portrait = Ui<Image>("Portrait", panel.transform);
            ds.arrow = Panel("DialogeArrow", panel.transform, false);
            ds.ringPhone = Clip("RingPhone", 0.4f);
            // A touch on the dialogue panel calls TouchScreen.
            Btn("DialogeTouch", panel.transform, ds.TouchScreen);
        }

        void Audio()
        {
            AudioManager am = Go("AudioManager").Add<AudioManager>();
            // Each source is a child of the AudioManager and does not play on awake.
            AudioSource Src(string name, AudioClip clip, bool loop)
            {
                AudioSource s = Go(name, am.transform).Add<AudioSource>();
                s.clip = clip;
                s.loop = loop;
                s.playOnAwake = false;
                return s;
            }
            am.source = Src("OneShotSource", null, false);
            // The one-shot source alone is switched to play on awake after Src has cleared that.
            am.source.playOnAwake = true;
            am.action = Src("ActionSource", null, false);
            am.music = Src("Music", null, false);
            // The menu theme is stored as am.menu and used as the menu music's clip in one
            // expression.
            am.menuMus = Src("MenuMusic", am.menu = Clip("MenuTheme", 60), true);
            am.text = Src("TextSound", Clip("Typing", 1), true);
            am.policeSiren = Src("Siren", Clip("Siren", 2), true);
            am.policeRadio = Clips("PoliceRadio", 2, 2);
            am.musicClips = Clips("Track", 3, 90);
            // The plain click comes first, then the weapon click.
            am.clicks = new[] { Clip("Click", 0.1f), Clip("WeaponClick", 0.1f) };
        }

        void Pools()
        {
            ObjectPooler op = Go("ObjectPooler").Add<ObjectPooler>();
            op.poolTransform = op.transform;
            GameObject gren = Prefab("Grenade", typeof(Bullet));
            gren.Add<Rigidbody>();
            gren.Add<SphereCollider>().radius = 0.1f;
            BulletObject bo = Asset<BulletObject>("GrenadeBullet");
            // The grenade bullet has a blast radius of 6, 120 damage at the centre, gravity 9.8
            // and a destroy time of 2.5.
            bo.explosionRadius = 6;
            bo.centerDamage = 120;
            bo.gravity = 9.8f;
            bo.destroyTime = 2.5f;
            gren.GetComponent<Bullet>().bullet = bo;
            GameObject rocket = Prefab("TankRocket", typeof(MoverBullet), typeof(Deactivating));
            rocket.Add<Rigidbody>();
            rocket.Add<SphereCollider>().radius = 0.2f;
            // A tank rocket lasts 5 with a damage radius of 10.
            rocket.GetComponent<Deactivating>().lifetime = 5;
            rocket.GetComponent<MoverBullet>().DamageRadius = 10;
            (string tag, GameObject prefab, int n)[] pools =
            {
                ("Expl", Effect("Explosion", 2), 5), ("Blood", Effect("Blood", 1), 5), ("Hit", Effect("Hit", 1), 5), ("Muzzle", Effect("Muzzle", 0.5f), 4),
                ("Light", Effect("Sparks", 2), 2), ("Box", Effect("Debris", 2), 3), ("Grenade", gren, 3), ("TankRocket", rocket, 4)
            };
            // Each tag gets its prefab and starting size, e.g. five explosions.
            foreach (var p in pools)
            {
                op.pools.Add(new Pool { tag = p.tag, prefab = p.prefab, exampleSize = p.n });
            }

            PoolerForAI ai = Go("PoolerForAI").Add<PoolerForAI>();
            // Traffic cars and bikes are pooled, so they are not destroyed.
            GameObject traffic = Vehicle("TrafficCar", default, false, true), bike = Vehicle("TrafficBike", default, true, true);
            GameObject cop = Npc("Police", pistol.id, true), swat = Npc("Swat", ak.id, true), soldier = Npc("Soldier", ak.id, true);
            GameObject copCar = Vehicle("PoliceCar", default, false, true);
            (PoolObjs kind, GameObject[] prefabs, int n)[] ais =
            {
                (PoolObjs.humans, new[] { citizen }, 8), (PoolObjs.vehicles, new[] { traffic, bike }, 2), (PoolObjs.polices, new[] { cop }, 6),
                (PoolObjs.swats, new[] { swat }, 4), (PoolObjs.soldiers, new[] { soldier }, 4), (PoolObjs.polVeh, new[] { copCar }, 2),
                (PoolObjs.swatVeh, new[] { copCar }, 1), (PoolObjs.soldVeh, new[] { copCar }, 1)
            };
            foreach (var p in ais)
            {
                ai.pools.Add(new PoolerForAI.AIPool { kind = p.kind, prefabs = p.prefabs, count = p.n });
            }
            Go("CreateAI").Add<CreateAI>();
        }

        /// <summary>The cargo job under MissionController: off until switched on.</summary>
        void Cargo(Transform mc)
        {
            // The cargo object starts hidden.
            MissionCargo c = Go("MissionCargo", mc).Hidden().Add<MissionCargo>();
            c.containerCarGetPoints = Go("CargoGetPoints", c.transform).transform;
            Go("GetPoint_0", c.containerCarGetPoints, new Vector3(25, 0, 50)).Box(new Vector3(6, 1, 6));
            c.containerCarSetPoints = Go("CargoSetPoints", c.transform).transform;
            Go("SetPoint_0", c.containerCarSetPoints, new Vector3(120, 0, 50)).Box(new Vector3(6, 1, 6));
            c.passengerGetPoint = Go("CargoPickup", c.transform, new Vector3(20, 0, 50)).transform;
            c.stopPlace = Go("CargoMarker", c.transform, default, typeof(MeshRenderer));
            GameObject box = Prefab("CargoBox", typeof(MeshRenderer), typeof(Box));
            box.Add<Rigidbody>();
            box.Box(Vector3.one, Up * 0.5f, true);
            box.GetComponent<Box>().crash = Clip("Crash", 1);
            c.cargoPrefabs = new[] { box };
            // CargoAction calls the cargo job's OnBtnAction.
            Btn("CargoAction", c.transform, c.OnBtnAction);
        }

        /// <summary>The pause/map menu and its panels, the shop's money and the daily gifts.</summary>
        void Menu()
        {
            GameMenu menu = Go("GameMenu", canvas).Add<GameMenu>();
            // The menu panel is stored on the GameMenu and then used as the parent of its buttons.
            Transform m = (menu.menu_UI = Panel("MenuPanel", canvas, false)).transform;
            menu.bigCam = Go("BigMapCamera", null, Up * 300, typeof(Camera)).Hidden();
            Btn("ResumeButton", m, menu.MenuDown);
            // Refuse calls RefuseMission through PlayerManager.inst, then closes the menu.
            menu.refuseButton = Btn("RefuseButton", m, () => PlayerManager.inst.RefuseMission(), menu.MenuDown).gameObject;
            // The shop button is given no handler here.
            menu.shopButton = Btn("ShopButton", m).gameObject;
            menu.shopIcon = Panel("ShopIcon", hud);
            Button map = Btn("MapButton", hud, menu.MenuUp);
            ButtonScale pulse = map.gameObject.Add<ButtonScale>();
            pulse.spark = Ui<RectTransform>("Spark", map.transform);
            pulse.speedScale = 0.5f;
            pulse.speedSpark = 60;
            Btn("FreeMoneyButton", m, menu.CheckVideo);
            // Settings is looked up when the button is pressed.
            Btn("SettingsButton", m, () => UnityEngine.Object.FindObjectOfType<Settings>().OpenSettings());
            Btn("AchievementsButton", m, menu.OpenAchiv);
            Btn("LeaderboardButton", m, menu.OpenLeadBoard);
            Btn("ExitButton", m, () => menu.OpenExitMenu(true));
            Btn("MainMenuButton", m, () => menu.OpenExitMenu(false));
            Transform free = (menu.panelADFree = Panel("PanelADFree", canvas, false)).transform;
            menu.textAD = Txt("ADText", free);
            menu.watchBtn = Btn("WatchButton", free, menu.FreeMoney).gameObject;
            Btn("CloseFreeButton", free, menu.CloseFreePanel);
            Btn("WatchAD", pm.panelAD.transform, menu.WatchAD);
            Btn("CloseAD", pm.panelAD.transform, menu.CloseAD);
            Transform exit = (menu.exitPanel = Panel("ExitPanel", canvas, false)).transform;
            menu.textExit = Txt("ExitText", exit);
            menu.exitBtn = Btn("ExitYes", exit, menu.Exit).gameObject;
            menu.menuBtn = Btn("MenuYes", exit, menu.MainMenu).gameObject;
            Btn("ExitNo", exit, () => menu.exitPanel.SetActive(false));
            GunShop shop = Go("GunShop", canvas).Add<GunShop>();
            shop.money = Txt("ShopMoney", shop.transform, "0");

            DailyGifts dg = Go("DailyGifts", canvas).Add<DailyGifts>();
            dg.panelGifts = Panel("PanelGifts", canvas, false);
            // Day d gets money[d - 1], so day 1 gives 100 and day 5 gives 1000.
            int[] money = { 100, 200, 300, 500, 1000 };
            for (int d = 1; d <= 5; d++)
            {
                Button big = Ui<Button>("Day" + d, dg.panelGifts.transform);
                dg.dayGifts.Add(new DailyGifts.DayGift
                {
                    day = d,
                    money = money[d - 1],
                    btnBig = big,
                    imageReceived = Panel("Day" + d + "_Received", big.transform, false),
                    btnTake = Btn("Day" + d + "_Take", big.transform, dg.GiftBtn).gameObject.Hidden(),
                    receivedText = Txt("Day" + d + "_ReceivedText", big.transform, "Received").gameObject.Hidden()
                });
            }
        }

        /// <summary>One of each kind of world object.</summary>
        void World()
        {
            gm.savePoints = new[] { Go("Resp_0"), Go("Resp_1", null, new Vector3(150, 0, 0)) };
            // Each save pickup sits 6 units in -x from its respawn point: -6 beside Resp_0, 144
            // beside Resp_1 at 150.
            gm.saves = new[] { Pickup("Save_0", new Vector3(-6, 0, 0), Items.save, 0), Pickup("Save_1", new Vector3(144, 0, 0), Items.save, 1) };
            pm.respawnPoints.AddRange(Array.ConvertAll(gm.savePoints, s => s.transform));
            // The pickups stand in a row at z 15, 4 apart from x -12 to 4. The ammo pickup carries
            // the AK.
            Pickup("Item_Ammo", new Vector3(-12, 0, 15), Items.ammo, 0, ak);
            Pickup("Item_Armor", new Vector3(-8, 0, 15), Items.armor, 25);
            Pickup("Item_Health", new Vector3(-4, 0, 15), Items.health, 25);
            Pickup("Item_Star", new Vector3(0, 0, 15), Items.star, 1);
            Pickup("Item_Money", new Vector3(4, 0, 15), Items.money, 100);

            // The ATM uses the vehicle layer but no Vehicle tag, and carries a VehicleHit.
            GameObject atm = Go("ATM_0", null, new Vector3(-12, 0, 8), typeof(AudioSource), typeof(VehicleHit)).Tag("Untagged", VehicleLayer);
            atm.Box(new Vector3(1, 2, 1), Up, true);
            ATM a = atm.Add<ATM>();
            a.hp = 100;
            a.atm = Go("ATMBody", atm.transform, default, typeof(MeshRenderer));
            // The broken body starts hidden.
            a.brokenATM = Go("ATMBroken", atm.transform, default, typeof(MeshRenderer)).Hidden();
            a.pos_1 = Go("ATMDrop_1", atm.transform, new Vector3(1.5f, 0, 2.5f)).transform;
            a.pos_2 = Go("ATMDrop_2", atm.transform, new Vector3(-1.5f, 0, 2.5f)).transform;
            a.crash = Clip("ATMCrash");
            a.electro = Clip("Electro");
            a.item = moneyDrop;
            Go("ATMTrigger", atm.transform, new Vector3(0, 0, 1.2f), typeof(ATMTrigger)).Box(new Vector3(1.5f, 2, 1), Up);

            GameObject water = Go("Water", null, new Vector3(0, 2, -300), typeof(Water)); // beyond where traffic is cleared
            water.Box(new Vector3(40, 6, 40), new Vector3(0, -3, 0));
            // The X border gets X set; the Z border keeps its default.
            Go("MapBorder_X", null, new Vector3(1510, 0, 0), typeof(MapBlock)).Box(new Vector3(20, 50, 4000)).GetComponent<MapBlock>().X = true;
            Go("MapBorder_Z", null, new Vector3(0, 0, 660), typeof(MapBlock)).Box(new Vector3(4000, 50, 20));

            // These are placed away from the origin, so none of them is a prefab.
            Vehicle("Car_1", new Vector3(0, 0, -12), false, false);
            Vehicle("Bike_1", new Vector3(8, 0, -12), true, false);
            Helicopter("Helicopter", new Vector3(20, 2, -16));
            Tank();
            GameObject prop = Go("Hydrant", null, new Vector3(-3, 0, -20), typeof(MeshRenderer), typeof(DestrObj));
            prop.Add<Rigidbody>().isKinematic = true;
            prop.Add<SphereCollider>().isTrigger = true;
            // "Box" is one of the ObjectPooler tags set in Pools.
            prop.GetComponent<DestrObj>().obj = "Box";
            DestroyGameObject pd = prop.Add<DestroyGameObject>();
            // The hydrant's DestroyGameObject starts disabled, marked as wreckage.
            pd.enabled = false;
            pd.wreckage = true;
            pd.myBody = prop.GetComponent<MeshRenderer>();

            TheftTimer tt = Go("Garage", null, new Vector3(60, 0, 0)).Add<TheftTimer>();
            gm.garages = new[] { tt.transform };
            tt.door = Go("GarageDoor", tt.transform, new Vector3(0, 0, 6), typeof(Animator)).GetComponent<Animator>();
            tt.boxGate = Go("GateBox", tt.transform, new Vector3(0, 0, 6));
            tt.boxGate.Box(new Vector3(6, 4, 0.5f), Up * 2, true);
            tt.triggerGate = Go("SellTrigger", tt.transform, new Vector3(0, 0, 12), typeof(TriggerSellCar));
            tt.triggerGate.Box(new Vector3(5, 3, 5), Up * 1.5f);
            tt.triggerGate.GetComponent<TriggerSellCar>().tt = tt;
            // Both the sell and the theft triggers get the same TheftTimer.
            Go("TheftTrigger", tt.transform, default, typeof(TriggerTheftCar)).Box(new Vector3(6, 3, 6), Up * 1.5f).GetComponent<TriggerTheftCar>().tt = tt;
            tt.playerPos = Go("GaragePlayerPos", tt.transform, new Vector3(-8, 0, 12)).transform;
            tt.canvas = Panel("TheftCanvas", canvas, false);
            tt.textTimer = Txt("TheftTimerText", tt.canvas.transform);

            // The walker prefab is not pooled.
            Go("NPC_Spawner", null, new Vector3(10, 0, 10)).Add<IKExample>().pref = Npc("Walker", fists.id, false);
            ShitInAir sky = Go("Sky").Add<ShitInAir>();
            for (int i = 0; i < 6; i++)
            {
                double r = i * Math.PI / 3;
                // Six points 60° apart on a circle of radius 200 at height 80; e.g. i = 1 gives
                // about (100, 80, 173.2).
                sky.points.Add(Go("SkyPoint_" + i, sky.transform, new Vector3(200 * (float)Math.Cos(r), 80, 200 * (float)Math.Sin(r))).transform);
            }
            sky.objs.Add(new ShitInAir.FlyObject { obj = Go("Plane", sky.transform).Hidden(), speed = 0.5f, rotate = true });
            // Only the plane has rotate set.
            sky.objs.Add(new ShitInAir.FlyObject { obj = Go("Birds", sky.transform).Hidden(), speed = 0.1f });
        }

        static void Tank()
        {
            // The tank has a kinematic body and a 3 by 2 by 5 box centred 1 up.
            GameObject g = Go("Tank", null, new Vector3(35, 0, -16), typeof(AudioSource)).Tag("Vehicle", VehicleLayer);
            g.Add<Rigidbody>().isKinematic = true;
            g.Box(new Vector3(3, 2, 5), Up, true);
            Tank t = g.Add<Tank>();
            g.Add<VehicleHit>();
            t.Turret = Go("Turret", g.transform, Up * 2);
            t.MainGun = Go("MainGun", t.Turret.transform, new Vector3(0, 0.3f, 1));
            t.WeaponLists = new WeaponLauncher[2];
            for (int i = 0; i < 2; i++)
            {
                // The two launchers sit 0.4 either side of the gun's axis, 3.5 ahead.
                WeaponLauncher w = Go("Launcher_" + i, t.MainGun.transform, new Vector3(i == 0 ? -0.4f : 0.4f, 0, 3.5f), typeof(AudioSource)).Add<WeaponLauncher>();
                w.SoundGun = Clips("TankShot", 2);
                w.shake = true;
                w.FireRate = 0.5f;
                // Only the first launcher starts active.
                w.OnActive = i == 0;
                t.WeaponLists[i] = w;
            }
            t.smokeParticle = Go("TankSmoke", g.transform, Up * 2, typeof(ParticleSystem)).Hidden();
            // The wreck starts hidden and has its own kinematic body and box.
            t.destrBody = Go("TankWreck", g.transform, default, typeof(MeshRenderer)).Hidden();
            t.destrBody.Add<Rigidbody>().isKinematic = true;
            t.destrBody.Box(new Vector3(3, 2, 5), Up, true);
            t.sitPoint = Go("TankSeat", g.transform, Up * 1.5f).transform;
            t.exitPoint = Go("TankExit", g.transform, new Vector3(-3, 0, 0)).transform;
            Go("Body", g.transform, default, typeof(MeshRenderer));
        }
    }
}
