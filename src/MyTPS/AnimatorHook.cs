/*
 * Init has to run before Tick, because Tick reads both the pivot and the StatesManager that Init
 * sets.
 */
using UnityEngine;

namespace MyTPS
{
    /// <summary>
    /// On a character's model: keeps the aim pivot turned toward the aim point, and the held
    /// weapon with its recoil kick, which eases back to rest.
    /// </summary>
    public class AnimatorHook : MonoBehaviour
    {
        public Transform aimPivot;
        public float kickAngle = 10f;
        StatesManager states;
        RuntimeWeapon weapon;
        float recoil;

        public void Init(StatesManager st)
        {
            states = st;
            // Init creates a new pivot at 1.4 units above the model's origin and replaces any
            // aimPivot already assigned.
            aimPivot = new GameObject("aimPivot").transform;
            aimPivot.parent = transform;
            aimPivot.localPosition = new Vector3(0, 1.4f, 0);
            aimPivot.localEulerAngles = Vector3.zero;
        }

        public void Tick()
        {
            Vector3 dir = states.inp.aimPosition - aimPivot.position;
            // A zero direction gets no LookRotation, which happens when the aim point lies exactly
            // on the pivot.
            if (dir != Vector3.zero)
            {
                aimPivot.rotation = Quaternion.LookRotation(dir);
            }
            if (recoil > 0 && weapon != null)
            {
                // Recoil falls by 5 per unit of delta, so a kick of 1 is back at 0 after 0.2. Over
                // that time the weapon's tilt goes from -10 degrees to 0.
                recoil = Mathf.MoveTowards(recoil, 0, states.delta * 5);
                weapon.m_instance.transform.localEulerAngles = new Vector3(-kickAngle * recoil, 0, 0);
            }
        }

        public void EquipWeapon(RuntimeWeapon rw)
        {
            if (weapon != null)
            {
                // The previous weapon is set back to rest before the switch, so it is not left
                // tilted mid-kick.
                weapon.m_instance.transform.localEulerAngles = Vector3.zero;
            }
            weapon = rw;
            recoil = 0;
        }

        public void RecoilAnim()
        {
            recoil = 1;
        }
    }
}
