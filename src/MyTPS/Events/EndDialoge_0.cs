/*
 * Resumes normal time, spawns AI objects, shows map point 0 with a minimap marker and initialises
 * the daily gifts component found in the scene.
 */
using UnityEngine;
using MyTPS;

namespace MyTPS.Events
{
    [CreateAssetMenu(menuName = "Mission/DialogeEvents/End_D_0")]
    public class EndDialoge_0 : EventSystem
    {
        public override void Execute()
        {
            Time.timeScale = 1;
            CreateAI.inst.CreateObjects(true);
            GameManager.instance.points[0].SetActive(true);
            Minimap.inst.AddObject(GameManager.instance.points[0].transform, 1);
            FindObjectOfType<DailyGifts>().Init();
        }
    }
}
