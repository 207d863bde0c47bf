/*
 * When something whose root is tagged Vehicle hits this box, it plays a crash sound, spawns a
 * pooled "Box", fails the mission with 30 and destroys itself.
 */
using UnityEngine;
using MyTPS;

public class Box : MonoBehaviour
{
    public AudioClip crash;

    private void OnCollisionEnter(Collision collision)
    {
        if (collision.transform.root.CompareTag("Vehicle"))
        {
            AudioManager.inst.InstSource(crash, transform.position);
            ObjectPooler.instance.SpawnFromPool("Box", transform.position, Quaternion.identity);
            MissionController.inst.MissionFailed(30);
            Destroy(gameObject);
        }
    }
}
