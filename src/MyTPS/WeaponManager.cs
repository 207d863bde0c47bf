/*
 * Stores one current RuntimeWeapon, readable through GetCurrent and replaced through SetCurrent,
 * alongside a public string mw_id.
 */
using UnityEngine;

namespace MyTPS {
    [System.Serializable]
    public class WeaponManager {//Хранение текущего оружия
        public string mw_id;
        RuntimeWeapon curWeapon;
        public RuntimeWeapon GetCurrent() {
            return curWeapon;
        }
        public void SetCurrent(RuntimeWeapon rw) {
            curWeapon = rw;
        }
    }
}
