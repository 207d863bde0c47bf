/*
 * Adds this object to the minimap, with 1 as the second argument, for as long as it exists.
 */
using UnityEngine;

public class Mis8Andy : MonoBehaviour
{
	private void OnDestroy()
	{
		MyTPS.Minimap.inst.RemoveObject(transform);
	}

	private void Start()
	{
		MyTPS.Minimap.inst.AddObject(transform, 1);
	}
}
