/*
 * When the vehicle the player is driving enters, it asks TheftTimer to sell it: at the car price
 * if its root has CarComponents, at the lower price if BikeComponents.
 */
using UnityEngine;

namespace MyTPS
{
	public class TriggerSellCar : MonoBehaviour
	{
		public TheftTimer tt;

		private void OnTriggerEnter(Collider other)
		{
			if (other.transform.root.CompareTag("Vehicle") && other.transform.root.GetComponent<AIVehicle>() && other.transform.root.GetComponent<AIVehicle>().vehicleStatus == VehicleStatus.Player)
			{
				if (other.transform.root.GetComponent<CarComponents>())
				{
					tt.SellCar(true, other.transform.root.gameObject);
				}
				if (other.transform.root.GetComponent<BikeComponents>())
				{
					tt.SellCar(false, other.transform.root.gameObject);
				}
			}
		}
	}
}
