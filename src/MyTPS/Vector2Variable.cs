/*
 * A Vector2 kept in an asset made from the Variables/Vector2 menu.
 */
using UnityEngine;

namespace MyTPS
{
    [CreateAssetMenu(menuName = "Variables/Vector2")]
    public class Vector2Variable : ScriptableObject
    {
        public Vector2 value;
    }
}
