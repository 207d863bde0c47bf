using UnityEngine;
using UnityEngine.UI;

namespace MyTPS
{
    /// <summary>
    /// The shop's own copy of the player's money and its label, pushed by PlayerManager.
    /// </summary>
    public class GunShop : MonoBehaviour
    {
        public int uiMoney;
        public Text money;
    }
}
