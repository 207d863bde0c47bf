/*
 * Breaks a prop when a Vehicle-tagged collider enters its trigger. The body becomes non-kinematic,
 * the pool entry named by obj spawns (one unit higher when up is set), any sphere or capsule
 * collider is switched off, and the DestroyGameObject component is enabled.
 */
using MyTPS;
using UnityEngine;

public class DestrObj : MonoBehaviour
{
    public string obj;
    public bool up;

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Vehicle"))
        {
            GetComponent<Rigidbody>().isKinematic = false;
            ObjectPooler.instance.SpawnFromPool(obj, up ? transform.position + Vector3.up : transform.position, Quaternion.identity);
            if (GetComponent<SphereCollider>())
                GetComponent<SphereCollider>().enabled = false;
            if (GetComponent<CapsuleCollider>())
                GetComponent<CapsuleCollider>().enabled = false;
            GetComponent<DestroyGameObject>().enabled = true;
        }
    }
}
