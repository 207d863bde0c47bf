/*
 * Turns weapon definitions into RuntimeWeapon entries with their own ammo counts and an instance
 * held in the character's right hand. Init empties the list before a new set of weapons is built.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MyTPS
{
	public class RuntimeReferences
	{
		public List<RuntimeWeapon> runtime_weapons = new List<RuntimeWeapon>();

		public void Init()
		{
			runtime_weapons.Clear();
		}

		/// <summary>
		/// Each new entry starts with a full magazine (magazineAmmo) and the full carried stock
		/// (maxAmmo); its WeaponHook is taken from the instance.
		/// </summary>
		public void WeaponToRuntimeWeapon(Weapon w, GameObject go, Animator anim)
		{
			RuntimeWeapon runtimeWeapon = new RuntimeWeapon
			{
				w_actual = w,
				curAmmo = w.magazineAmmo,
				curCarrying = w.maxAmmo,
				m_instance = go,
				w_hook = go.GetComponent<WeaponHook>()
			};
			// The instance starts hidden and is reset to zero position and rotation and unit
			// scale, so it sits exactly on the hand bone.
			go.SetActive(false);
			Transform boneTransform = anim.GetBoneTransform(HumanBodyBones.RightHand);
			go.transform.parent = boneTransform;
			go.transform.localPosition = Vector3.zero;
			go.transform.localEulerAngles = Vector3.zero;
			go.transform.localScale = Vector3.one;
			// For scoped weapons, only the children of the first child go to layer 11; that child
			// itself keeps its layer.
			if (w.scope)
			{
				Transform child = go.transform.GetChild(0);
				for (int i = 0; i < child.childCount; i++)
				{
					child.GetChild(i).gameObject.layer = 11;
				}
			}
			runtimeWeapon.w_hook.Init();
			runtime_weapons.Add(runtimeWeapon);
		}
	}
}
