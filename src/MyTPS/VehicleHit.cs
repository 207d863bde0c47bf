/*
 * Routes incoming damage to the vehicle script on this object. An AIVehicle takes it together with
 * the shooter details. Otherwise a helicopter, a tank and a parent ATM each take the bare amount.
 */
using UnityEngine;

namespace MyTPS
{
public class VehicleHit : MonoBehaviour {
    private ATM atm;

    private HelicopterController hc;
    private Tank tank;
    private AIVehicle v;

    void Start()
    {
        hc = GetComponent<HelicopterController>();
        tank = GetComponent<Tank>();
        v = GetComponent<AIVehicle>();
        atm = GetComponentInParent<ATM>();
    }

    public void HitVehicle(float damage, Transform shooter, bool fromGG)
    {
        if (v != null)
        {
            v.HitVehicle(damage, shooter, fromGG);
        }
        else
        {
            if (hc != null)
            {
                hc.HitVehicle(damage);
            }
            if (tank != null)
            {
                tank.HitVehicle(damage);
            }
            if (atm != null)
            {
                atm.HitATM(damage);
            }
        }
    }
}
}
