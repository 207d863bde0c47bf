/*
 * Asks the parent ATM to report its state or pay out whenever a collider tagged GG enters this
 * trigger.
 */
using UnityEngine;

public class ATMTrigger : MonoBehaviour
{
    MyTPS.ATM atm;

    private void Awake()
    {
        atm = GetComponentInParent<MyTPS.ATM>();
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("GG"))
            atm.ATMMessage();
    }
}
