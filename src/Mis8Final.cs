/*
 * Each time a GG-tagged collider enters, it sets mission 8's point flag and turns the navigation
 * arrow off.
 */
using UnityEngine;
using MyTPS;

public class Mis8Final : MonoBehaviour
{
	private void OnTriggerEnter(Collider other)
	{
		if (other.CompareTag("GG"))
		{
			Progress.inst.mis_8_point = true;
			NavigationArrow.inst.RotateOnOff(null, false);
		}
	}
}
