/*
 * Plays the flame particles while Fire is held and applies flame hits to whatever the particles
 * collide with. Characters burn directly. Vehicle-tagged objects take 8 damage per collision
 * callback, and any rider seated on a bike burns as well.
 */
using System.Collections.Generic;
using UnityEngine;
namespace MyTPS
{
	public class FlameDamage : MonoBehaviour
	{
		private ParticleSystem ps;
		private List<ParticleCollisionEvent> coll;
		// Use this for initialization
		void Start()
		{
			ps = GetComponent<ParticleSystem>();
			coll = new List<ParticleCollisionEvent>();
		}

		// Update is called once per frame
		void Update()
		{

			if (CnControls.CnInputManager.GetButtonDown("Fire"))
			{ ps.Play(); }

			if (!CnControls.CnInputManager.GetButton("Fire"))
			{ ps.Stop(); }

		}
		void OnParticleCollision(GameObject other)
		{

			if (other.GetComponent<StatesManager>())
			{
				other.GetComponent<StatesManager>().FlameHit();
			}
			if (other.CompareTag("Vehicle"))
			{
				// Objects tagged Vehicle must have a VehicleHit among their parents.
				other.GetComponentInParent<VehicleHit>().HitVehicle(8, transform.root, true);
				if (other.GetComponentInParent<BikeComponents>() && other.GetComponentInParent<BikeComponents>().sitPoint.childCount != 0)
				{
					other.GetComponentInParent<BikeComponents>().sitPoint.GetComponentInChildren<StatesManager>().FlameHit();
				}
			}
		}

	}
}
