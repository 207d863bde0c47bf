/*
 * At Awake, disables each MeshCollider found on active objects in this hierarchy.
 */
using UnityEngine;

public class MeshInTrash : MonoBehaviour
{
    void Awake()
    {
        MeshCollider[] meshColliders = GetComponentsInChildren<MeshCollider>();

        foreach (MeshCollider mc in meshColliders)
        {
            mc.enabled = false;
        }
    }
}
