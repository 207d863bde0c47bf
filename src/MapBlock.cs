/*
 * While anything stays in this trigger, its root is clamped each physics step. The clamp is on X
 * to -2000..1500 when X is set, otherwise on Z to -1500..650, so a root at x 1600 is put back at
 * 1500.
 */
using UnityEngine;

public class MapBlock : MonoBehaviour
{
    public bool X;

    private void OnTriggerStay(Collider other)
    {
        if (X)
            other.transform.root.position = new Vector3(Mathf.Clamp(other.transform.root.position.x, -2000, 1500), other.transform.root.position.y, other.transform.root.position.z);
        else
            other.transform.root.position = new Vector3(other.transform.root.position.x, other.transform.root.position.y, Mathf.Clamp(other.transform.root.position.z, -1500, 650));
    }
}
