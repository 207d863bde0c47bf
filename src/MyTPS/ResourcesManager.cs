/*
 * ScriptableObject asset holding the arrays of every weapon and item definition.
 */
using UnityEngine;

namespace MyTPS
{
	[CreateAssetMenu(menuName = "Single Instances/Resources")]
	public class ResourcesManager : ScriptableObject
	{
		public Weapon[] all_weapons;

		public Item[] all_items;
	}
}
