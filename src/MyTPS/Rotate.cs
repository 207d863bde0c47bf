/*
 * Spins an object about its own X, Y or Z axis, as chosen by rotateAxe. The rate is speed × 10
 * degrees per second, so a speed of 9 turns 90 degrees per second, and a negative speed turns the
 * other way.
 */
using UnityEngine;

namespace MyTPS
{
    public enum RotateAxe { X, Y, Z};

    public class Rotate : MonoBehaviour
    {
        public RotateAxe rotateAxe;
        public float speed;
        // Update is called once per frame
        void Update()
        {
            switch (rotateAxe)
            {
                case RotateAxe.X:
                    transform.Rotate(Vector3.right * speed * 10 * Time.deltaTime);
                    break;
                case RotateAxe.Y:
                    transform.Rotate(Vector3.up * speed * 10 * Time.deltaTime);
                    break;
                case RotateAxe.Z:
                    transform.Rotate(Vector3.forward * speed * 10 * Time.deltaTime);
                    break;
                default:
                    break;
            }
        }
    }
}
