/*
 * Runs a drivable tank. It moves and turns the hull by setting the transform directly, rotates a
 * turret and a clamped gun barrel, and cycles and fires a list of launchers. It tracks damage
 * until it swaps itself for a detached wreck. A controller feeds Move, Aim and FireWeapon every
 * frame and SwitchWeapon on each press, and damage arrives through HitVehicle.
 */
using UnityEngine;

namespace MyTPS
{
	public class Tank : MonoBehaviour
    {
		public float health = 10000;
		// store the rotation angle around the Y axis
		float rotationX;

		// save both turret and main gun eulerAngles at start
		Vector3 turrentEulerAngle;
		Vector3 maingunEulerAngle;

		// this is another way to keep track of which axis to use
		public Vector3 TurretBaseAxis = new Vector3(0, 1, 0);
		public Vector3 MainGunBaseAxis = new Vector3(1, 0, 0);

		// public accessible variables for setting turret and main gun rotation speed
		public float TurretSpeed = 20.0f;
		public float TankSpeed = 5.0f;
		public float TurnSpeed = 20.0f;

		// just an example of min and max clamp for the rotation
		public float MaingunMinTurnX = -10;
		public float MaingunMaxTurnX = 45;

		// reference to turret and main gun GmegaObjects
		public GameObject Turret = null;
		public GameObject MainGun = null;

		private AudioSource audioSource;
		private Vector3 positionTemp;

		[HideInInspector]
		public float AimingAngle;
		public GameObject Effect;

		public GameObject destrBody;
		private float mHealth;
		public DriveVehicle DriveVehicle;
		public Transform sitPoint;
		public Transform exitPoint;

		/// <summary>
		/// Minimum dot product between the hull's up and world up that still allows driving; 0.7
		/// blocks movement once the hull tilts past roughly 45 degrees.
		/// </summary>
		public float FlipRatio = 0.7f;
		private void Awake()
		{
			audioSource = GetComponent<AudioSource>();
		}

		void Start()
		{
			mHealth = health;
			// we take the current euler of the turret, and store it at start
			if (Turret != null)
				turrentEulerAngle = Turret.transform.localEulerAngles;

			// we take the current euler of the main gun, and store it at start
			if (MainGun != null)
				maingunEulerAngle = MainGun.transform.localEulerAngles;
		}

		public WeaponLauncher[] WeaponLists;
		public int CurrentWeapon = 0;

		public void FireWeapon()
		{
			// Fires whichever index is selected, without checking the launcher's OnActive flag.
			if(CurrentWeapon < WeaponLists.Length && WeaponLists[CurrentWeapon] != null)
			{
				WeaponLists[CurrentWeapon].Shoot();
			}
		}
		public void SwitchWeapon()
		{
			// Wraps back to 0, so with three launchers the index runs 0, 1, 2, 0. An empty array
			// leaves it at 0, and the loop below then does nothing.
			CurrentWeapon++;
			if (CurrentWeapon >= WeaponLists.Length)
			{
				CurrentWeapon = 0;
			}
			//check current weapon, switch off all other
			for (int i = 0; i < WeaponLists.Length; i++)
			{
				if (CurrentWeapon == i)
				{
					WeaponLists[i].OnActive = true;
				}
				else
				{
					WeaponLists[i].OnActive = false;
				}
			}
		}

		public void Move(Vector2 moveVector)
		{
			if (Vector3.Dot(transform.up, Vector3.up) < FlipRatio) return;
			positionTemp = transform.position;

			transform.Rotate(new Vector3(0, moveVector.x * TurnSpeed * Time.deltaTime, 0));
			transform.position +=
				transform.forward * moveVector.y * TankSpeed * Time.deltaTime;

			if (audioSource)
			{
				// Engine pitch follows the distance moved this frame times 100, clamped to 1–2. At
				// TankSpeed 5, full input and a 0.02 s frame the hull moves 0.1, giving 10, so
				// pitch caps at 2; standing still gives 1.
				audioSource.pitch = Mathf.Clamp((transform.position - positionTemp).magnitude * 100, 1f, 2f);
				audioSource.spatialBlend = 1;
			}
		}

		public void Aim(Vector2 aimVector)
		{
			if (Turret != null)
			{
				float rotationSpeed = aimVector.x * (TurretSpeed) * Time.deltaTime;
				// The new angle is always read from the local Y angle. TurretBaseAxis then chooses
				// which components receive it, while the others keep their start values.
				float currentAngle = Turret.transform.localEulerAngles.y + rotationSpeed;

				Turret.transform.localEulerAngles = new Vector3(TurretBaseAxis.x * currentAngle + (1 - TurretBaseAxis.x) * turrentEulerAngle.x,
																			   TurretBaseAxis.y * currentAngle + (1 - TurretBaseAxis.y) * turrentEulerAngle.y,
																			   TurretBaseAxis.z * currentAngle + (1 - TurretBaseAxis.z) * turrentEulerAngle.z);
			}

			if (MainGun != null)
			{
				// Pitch accumulates in rotationX and is clamped, so at the 45 limit the barrel
				// sits at its start angle minus 45 on the chosen axis.
				rotationX -= aimVector.y * TurretSpeed * Time.deltaTime;

				//if you want to limit how much vertical turn happened
				rotationX = Mathf.Clamp(rotationX, MaingunMinTurnX, MaingunMaxTurnX);

				MainGun.transform.localEulerAngles = new Vector3(MainGunBaseAxis.x * (-rotationX) + maingunEulerAngle.x,
																			   MainGunBaseAxis.y * (-rotationX) + maingunEulerAngle.y,
																			   MainGunBaseAxis.z * (-rotationX) + maingunEulerAngle.z);
			}
		}
		private bool smoke;
		public GameObject smokeParticle;
		public void HitVehicle(float damage)
		{
			mHealth -= damage;
			// Smoke turns on once the remaining mHealth drops to a third of health, which is
			// 3333.3 when health is 10000.
			if (mHealth <= health / 3f && !smoke)
			{
				smokeParticle.SetActive(true);
			}
			if (mHealth <= 0)
			{
				DestroyVehicle();
			}
		}

		void DestroyVehicle()
		{
			if (DriveVehicle != null)
			{
				// Assumes the seated character is sitPoint's first child whenever DriveVehicle is
				// set. It is moved onto the wreck before this object is destroyed.
				var pl = sitPoint.GetChild(0);
				pl.parent = destrBody.transform;
				pl.GetComponent<StatesManager>().DeathInVehicle(false);
			}
			// The wreck and the smoke are detached from the tank first, so the Destroy below does
			// not take them with it.
			destrBody.transform.parent = null;
			smokeParticle.transform.parent = destrBody.transform;
			destrBody.SetActive(true);
			destrBody.GetComponent<Rigidbody>().AddForce(Vector3.up * 15000);

			GameManager.instance.vehicleCamera.enabled = false;
			GameManager.instance.playerCamera.enabled = true;

			Destroy(gameObject);
		}
	}
}
