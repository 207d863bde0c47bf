/*
 * Animates a shooting-range target. Init lays it flat (Z rotation 90) and records its start
 * position, then Update swings it upright. It then either slides toward an offset or waits out a
 * time limit, and finally tips over and is destroyed. Hit, called when the target is shot, plays
 * its sound, adds one to Progress.inst.hits and goes straight to the fall. Init must be called
 * before any Update, because it fetches the collider and audio source used later.
 */
using UnityEngine;

namespace MyTPS
{
    public class TargetAI : MonoBehaviour
    {
        bool up;

        Vector3 offset;
        bool hit;
        bool move;
        Vector3 dir;
        float speedUp;
        float speedMove;
        float time;
        MeshCollider mc;
        AudioSource source;

        public void Init(float speedUp, float speedMove, bool move, Vector3 dir, float time)
        {
            mc = GetComponent<MeshCollider>();
            source = GetComponent<AudioSource>();
            transform.rotation = Quaternion.Euler(transform.eulerAngles.x, transform.eulerAngles.y, 90);
            offset = transform.position;
            up = true;
            hit = false;

            this.speedUp = speedUp;
            this.speedMove = speedMove;
            this.move = move;
            // dir is relative to the start position: starting at (10,0,5) with dir (0,0,3), the
            // target slides to (10,0,8).
            this.dir = dir + offset;
            this.time = time;
        }

        void Update()
        {
            if (hit)
            {
                // It falls back to 90 degrees at twice the rise speed and is destroyed once the
                // angle passes 89.
                transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(transform.eulerAngles.x, transform.eulerAngles.y, 90), Time.deltaTime * speedUp * 2);
                if (transform.eulerAngles.z > 89)
                    Destroy(gameObject);
            }
            else
            {
                if (up)
                {
                    transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(transform.eulerAngles.x, transform.eulerAngles.y, 0), Time.deltaTime * speedUp);
                    // Lerp only approaches 0, so the rotation snaps to 0 once it is within 1
                    // degree.
                    if(transform.eulerAngles.z < 1)
                    {
                        transform.rotation = Quaternion.Euler(transform.eulerAngles.x, transform.eulerAngles.y, 0);
                        up = false;
                    }
                }
                else if (move)
                {
                    transform.position = Vector3.MoveTowards(transform.position, dir, Time.deltaTime * speedMove);
                    // Arriving within 0.1 units (squared distance 0.01) ends the run, so a moving
                    // target falls on arrival without using time.
                    if ((transform.position - dir).sqrMagnitude < 0.01f)
                    {
                        move = false;
                        hit = true;
                        mc.enabled = false;
                    }
                }
                else
                {
                    // A stationary target stays up for time seconds before falling on its own.
                    if (time < 0)
                    {
                        hit = true;
                        mc.enabled = false;
                    }
                    else
                        time -= Time.deltaTime;
                }
            }
        }

        public void Hit()
        {
            source.Play();
            Progress.inst.hits++;
            hit = true;
            // With its collider disabled, the falling target is not hit by further shots.
            mc.enabled = false;
        }
    }
}
