/*
 * Pickup that reacts when a collider whose root is tagged GG enters its trigger: depending on item
 * it grants a weapon's ammo, armor or health, removes a police star, gives money, or saves the
 * game. A pickup the player cannot use at that moment stays in place; a used one plays its clip at
 * the item's position and destroys itself. Items flagged destroy expire after about 60 seconds,
 * and NeedDestroy lets a cleanup pass remove only ammo and money pickups.
 */
using UnityEngine;

namespace MyTPS
{
    public class Item : MonoBehaviour
    {
        public Items item;
        public Weapon weapon;
        public int valueEffect;
        public AudioClip clip;
        public bool destroy;
        private float t;
        // Destroy waits for the end of the frame; until then another collider of the player must
        // not pick the item up again.
        private bool taken;
        StatesManager sm;

        void OnTriggerEnter(Collider other)
        {
            if (!taken && other.transform.root.CompareTag("GG"))
            {
                switch(item)
                {
                    case Items.ammo:
                        PlayerManager.inst.TakeWeapon(weapon);
                        break;
                    case Items.armor:
                        sm = other.transform.root.GetComponent<StatesManager>();
                        // With armor already full the method returns before the sound and Destroy,
                        // so the pickup stays; health below works the same way.
                        if (sm.curArmor < sm.maxArmor)
                            sm.TakeArmor(valueEffect);
                        else
                            return;
                        break;
                    case Items.health:
                        sm = other.transform.root.GetComponent<StatesManager>();
                        if (sm.curHealth < sm.maxHealth)
                            sm.TakeHeal(valueEffect);
                        else
                            return;
                        break;
                    case Items.star:
                        if (PoliceManager.inst.stars > 0)
                            PoliceManager.inst.MinusStar(1, true);
                        else
                            return;
                        break;
                    case Items.money:
                        // Random.Range with ints excludes the upper bound, so valueEffect 50 pays
                        // 45 to 54.
                        int money = Random.Range(valueEffect - 5, valueEffect + 5);
                        PlayerManager.inst.TakeMoney(money);
                        break;
                    case Items.save:
                        // Saving is refused while police stars remain; either way the method
                        // returns, so a save point is not consumed.
                        if (PoliceManager.inst.stars == 0)
                        {
                            PlayerManager.inst.saveID = valueEffect;
                            PlayerManager.inst.Save(true);
                            PlayerManager.inst.BlackScreenTransform(PlayerManager.inst.respawnPoints[valueEffect]);
                        }
                        else
                            PlayerManager.inst.TextMessage(4f, "Lose your police tail to save", false);
                        return;
                    default:
                        break;
                }
                AudioManager.inst.InstSource(clip, transform.position);
                taken = true;
                Destroy(gameObject);
            }
        }

        void Update()
        {
            if (destroy)
            {
                // t counts scaled seconds while destroy is set; the check runs before the
                // increment, so removal happens on the first frame after t has passed 60.
                if (t > 60f)
                    Destroy(gameObject);
                t += Time.deltaTime;
            }
        }

        public void NeedDestroy()
        {
            if (item == Items.ammo || item == Items.money)
                Destroy(gameObject);
        }
    }
}
