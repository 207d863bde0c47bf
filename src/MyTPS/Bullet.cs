/*
 * Flies a pooled grenade along a path stepped by GrenadePath. It explodes on any contact or when
 * its timer runs out, damaging characters and vehicles and pushing rigidbodies, then deactivates
 * for reuse. Fly must be called after each spawn, because exploding clears the flying flag that
 * FixedUpdate needs.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MyTPS
{
	public class Bullet : MonoBehaviour
	{
		public BulletObject bullet;
		private bool _isFlying;
		private Vector3 _velocity;
		private Vector3 _offset;
		float t;
		public void Fly(Vector3 origin, Vector3 velocity)
		{
			_isFlying = true;
			_offset = transform.position - origin;
			// cannot be too high or too low off center as to not break 
			// too closely into the target
			if (_offset.magnitude > .5f)
			{
				_offset = _offset.normalized * .5f;
			}

			_velocity = velocity;
			// Restarts the fuse timer for a reused object.
			t = 0;
		}

		void OnCollisionEnter(Collision collision)
		{
			Explosion();
		}
		void OnCollisionStay(Collision collision)
		{
			Explosion();
		}
		void Explosion()
        {
			// The camera shakes only within 20 units of the player, compared as the squared
			// distance 400.
			if ((transform.position - GameManager.instance.player.transform.position).sqrMagnitude < 20 * 20)
			{
				EZCameraShake.CameraShaker.Instance.ShakeOnce(2.5f, 4f, 0.2f, 0.7f);
			}
			
			_isFlying = false;

			var explo = ObjectPooler.instance.SpawnFromPool("Expl", transform.position, Quaternion.identity);
			explo.GetComponent<ParticleSystem>().Play();
			var hitColliders = Physics.OverlapSphere(transform.position, bullet.explosionRadius, 1 << 14 | 1 << 10 | 1 << 9);
			// A vehicle is hit once, however many of its colliders are in range.
			var hitVehicles = new List<VehicleHit>();
			foreach (var hit in hitColliders)
			{
				//gg chars
				var health = hit.GetComponent<StatesManager>();
				if (health != null)
				{
					var dis = (transform.position - hit.transform.position).magnitude;
					// OverlapSphere can return colliders whose transform lies outside the radius;
					// those are skipped.
					if (dis < bullet.explosionRadius)
					{
						// Falls from centerDamage at the centre to half at the edge: centerDamage
						// 100, radius 5 and distance 2.5 give 75.
						var damage = bullet.centerDamage * (1 - dis / (bullet.explosionRadius * 2));
						health.ExplosionHit(damage, true, true);
					}
				}
				//gg vehicle
				var hitVeh = hit.transform.root.GetComponent<VehicleHit>();
				if (hitVeh != null && !hitVehicles.Contains(hitVeh))
				{
					hitVehicles.Add(hitVeh);
					hitVeh.HitVehicle(bullet.centerDamage * 10, GameManager.instance.player, true);
				}
			}

			//add physic
			var hitc = Physics.OverlapSphere(transform.position, bullet.explosionRadius, 1 << 12);
			foreach (var hit in hitc)
			{
				var rigi = hit.GetComponent<Rigidbody>();
				if (rigi != null && !rigi.isKinematic)
				{
					Vector3 dir = rigi.transform.position - transform.position;
					// The offset is not normalized, so a body 3 units away gets an impulse of 120
					// along it.
					rigi.AddForceAtPosition(dir * 40, transform.position, ForceMode.Impulse);
				}
			}

			gameObject.SetActive(false);
		}
		private void FixedUpdate()
		{
			if (_isFlying)
			{
				var pos = transform.position; // read position into local variable
				GrenadePath.Step(ref pos, ref _velocity, Time.fixedDeltaTime, bullet.gravity);
				// Movement toward the stepped position is capped at 0.5 units per physics step.
				transform.position = Vector3.MoveTowards(transform.position, pos, .5f);
			
				t += Time.fixedDeltaTime;
				if (t > bullet.destroyTime)
				{
					Explosion();
				}
			}

		}
	}
}
