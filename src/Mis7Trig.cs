/*
 * Kills the player when a collider whose own object has an AIManager enters, then removes itself
 * so this happens once.
 */
using UnityEngine;

public class Mis7Trig : MonoBehaviour
{
	private void OnTriggerEnter(Collider other)
	{
		if (other.GetComponent<MyTPS.AIManager>())
		{
			MyTPS.PlayerManager.inst.Death();
			Destroy(gameObject);
		}
	}
}
