using UnityEngine;

namespace MyTPS
{
    public static class GrenadePath
    {
        /// <summary>
        /// One step of a thrown grenade: velocity falls by gravity, then position moves by it.
        /// </summary>
        public static void Step(ref Vector3 position, ref Vector3 velocity, float delta, float gravity)
        {
            velocity.y -= gravity * delta;
            position += velocity * delta;
        }
    }
}
