/*
 * Hides this pickup object onTimeValue seconds after each enable. Re-enabling restarts the timer
 * and disabling cancels it, so only the latest activation counts.
 */
using System.Collections.Generic;
using MovementEffects;
using UnityEngine;

public class GunPickupObjectHandle : MonoBehaviour
{
    private CoroutineHandle gunPickupCoroutine;
    public float onTimeValue = 5;

    private void OnEnable()
    {
        Timing.KillCoroutines(gunPickupCoroutine);
        gunPickupCoroutine = Timing.RunCoroutine(GunPickUpTimer());
    }

    private void OnDisable()
    {
        Timing.KillCoroutines(gunPickupCoroutine);
    }

    private IEnumerator<float> GunPickUpTimer()
    {
        yield return Timing.WaitForSeconds(onTimeValue);
        gameObject.SetActive(false);
    }
}
