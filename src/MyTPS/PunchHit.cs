using UnityEngine;

namespace MyTPS
{
    /// <summary>
    /// A limb's trigger: while armed, the first other living character it touches takes a hit
    /// from its owner's current weapon, and the limb disarms.
    /// </summary>
    public class PunchHit : MonoBehaviour
    {
        StatesManager owner;
        bool armed;

        void Start()
        {
            owner = GetComponentInParent<StatesManager>();
        }

        public void HitTrue()
        {
            armed = true;
        }

        public void HitFalse()
        {
            armed = false;
        }

        void OnTriggerEnter(Collider other)
        {
            Hit(other);
        }

        void OnTriggerStay(Collider other)
        {
            Hit(other);
        }

        void Hit(Collider other)
        {
            if (!armed)
            {
                return;
            }
            StatesManager target = other.GetComponentInParent<StatesManager>();
            if (target == null || target == owner || target.states.isDead)
            {
                return;
            }
            armed = false;
            target.GetHit(owner.curWeapon, !owner.isAI, 1);
            if (target.GetComponent<AIManager>() != null)
            {
                target.GetComponent<AIManager>().Reaction(owner.transform, null, true, true);
            }
        }
    }
}
