using UnityEngine;

namespace MyTPS
{
    /// <summary>
    /// Parent of the job missions (such as MissionCargo), one of which runs while it is active.
    /// It pays a finished job by its distance and ends a failed one; after a failure the next job
    /// may start only once the given wait is over.
    /// </summary>
    public class MissionController : MonoBehaviour
    {
        public static MissionController inst;
        public bool missionInProgress;

        // Reward for each unit of delivery distance.
        const float MoneyPerUnit = 2f;

        float nextStart;

        void Awake()
        {
            inst = this;
        }

        void OnDestroy()
        {
            inst = null;
        }

        void Update()
        {
            missionInProgress = false;
            foreach (Transform job in transform)
            {
                if (job.gameObject.activeInHierarchy)
                {
                    // A job switched on before the wait after a failure is over is ended again.
                    if (Time.time < nextStart)
                    {
                        End(job);
                    }
                    else
                    {
                        missionInProgress = true;
                    }
                }
            }
        }

        /// <summary>
        /// The ground point below position, or position itself when there is none.
        /// </summary>
        public static Vector3 CheckGround(Vector3 position)
        {
            RaycastHit hit;
            if (Physics.Raycast(position + Vector3.up, -Vector3.up, out hit, 100f, ~0, QueryTriggerInteraction.Ignore))
            {
                return hit.point;
            }
            return position;
        }

        /// <summary>
        /// Sent by a job on delivery: pays by distance, saves and ends the job.
        /// </summary>
        public void MissionComplete(float distance)
        {
            PlayerManager.inst.TakeMoney(Mathf.RoundToInt(distance * MoneyPerUnit));
            PlayerManager.inst.Save(false);
            EndAll();
        }

        /// <summary>
        /// Ends the running job; the next may start after the given seconds.
        /// </summary>
        public void MissionFailed(float seconds)
        {
            EndAll();
            nextStart = Time.time + seconds;
        }

        void EndAll()
        {
            foreach (Transform job in transform)
            {
                if (job.gameObject.activeInHierarchy)
                {
                    End(job);
                }
            }
            missionInProgress = false;
        }

        void End(Transform job)
        {
            job.SendMessage("Deactivate");
            job.gameObject.SetActive(false);
        }
    }
}
