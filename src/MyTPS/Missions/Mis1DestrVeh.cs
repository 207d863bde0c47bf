/*
 * Sets mission 1's destroyed-vehicle flag whenever this object is destroyed.
 */
using UnityEngine;

namespace MyTPS.Missions
{
	public class Mis1DestrVeh : MonoBehaviour
	{
		private void OnDestroy()
		{
			Progress.inst.destrVeh_1 = true;
		}
	}
}
