using MyTPS;
using UnityEngine;

/// <summary>
/// Spawns one AI from the prefab and starts it outside any mission.
/// </summary>
public class IKExample : MonoBehaviour
{
    public GameObject pref;
    // Start is called before the first frame update
    void Start()
    {
        Instantiate(pref, transform.position, transform.rotation).GetComponent<AIManager>().InitMission(false, null);
    }
}
