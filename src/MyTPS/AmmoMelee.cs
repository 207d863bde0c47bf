using UnityEngine;
using UnityEngine.UI;

namespace MyTPS {
    public class AmmoMelee : MonoBehaviour {
        public StatesManager states;
        //Отсылка к status для того чтобы быть в курсе о количество патрон в текущем магазине и количину патрон для перезарядки
        public Text curAmmo;
        public Text curCar;

        void Update() {
            // The counters are hidden by turning their text colour transparent, and this is
            // checked every frame. curWeapon must have w_actual set, or this throws.
            if(states.curWeapon.w_actual.weaponType==WeaponType.melee) {
                curAmmo.color = Color.clear;
                curCar.color = Color.clear;
            } else {
                curAmmo.color = Color.white;
                curCar.color = Color.white;
            }
        }
    }
}
