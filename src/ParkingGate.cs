/*
 * Swings a gate between closed and opened local rotations when a Player-tagged collider enters or
 * leaves its trigger. Entering starts the opening; leaving starts a coroutine that waits
 * timeInSecondsToStayOpen and then starts the closing. Update moves the gate linearly from
 * startRotation by increment over baseTimer seconds and snaps to the end rotation once the time
 * runs out.
 */
using System.Collections;
using UnityEngine;

public class ParkingGate : MonoBehaviour
{
    [SerializeField]
    private Transform parkingGate;

    [SerializeField]
    private Vector3 closedRotation;
    [SerializeField]
    private Vector3 openedRotation;

    private Vector3 startRotation;
    private Vector3 endRotation;
    private Vector3 increment;

    [SerializeField]
    private bool currentlyOpened = false;
    private float baseTimer;

    [SerializeField]
    private float timeInSecondsToRotate = 1.5f;
    [SerializeField]
    private float timeInSecondsToStayOpen = 2f; //How long until the gate close.

    /// <summary>
    /// The inspector time is kept in baseTimer and the countdown zeroed, so Update idles and the
    /// gate snaps to its serialized open or closed state.
    /// </summary>
    private void Start()
    {
        baseTimer = timeInSecondsToRotate;
        timeInSecondsToRotate = 0; //We get the gate to automatically set itself.
        Reset(true);
    }

    /// <summary>
    /// With ended true the gate snaps to the rotation for its current state; with false, to the
    /// opposite one.
    /// </summary>
    private void Reset(bool ended)
    {
        if (ended)
        {
            if (currentlyOpened)
            {
                parkingGate.transform.localEulerAngles = openedRotation;
            }
            else if (!(currentlyOpened))
            {
                parkingGate.transform.localEulerAngles = closedRotation;
            }
        }
        else if (!ended)
        {
            if (currentlyOpened)
            {
                parkingGate.transform.localEulerAngles = closedRotation;
            }
            else if (!(currentlyOpened))
            {
                parkingGate.transform.localEulerAngles = openedRotation;
            }
        }
    }



    private void Update()
    {
        if (timeInSecondsToRotate > 0)
        {
            timeInSecondsToRotate -= Time.deltaTime;

            // Overshooting past zero snaps exactly to the end rotation.
            if (timeInSecondsToRotate < 0)
            {
                Reset(true);
            }
            else
            {
                // Example: baseTimer 1.5 with 0.5 left gives 1/3, so the gate sits at
                // startRotation plus two thirds of increment. The interpolation is per Euler
                // component, not along the shortest arc.
                var newRotation = startRotation + (increment - (increment * (timeInSecondsToRotate / baseTimer)));
                parkingGate.transform.localEulerAngles = newRotation;
            }
        }
    }


    private void OnTriggerEnter(Collider other)
    {
        if (!(other.tag == "Player"))
        {
            return;
        }
        // A close still waiting is dropped; a gate that is closing turns round from where it
        // stands.
        StopAllCoroutines();
        // Idle gates get the full time; a closing gate gets the time it has already spent closing,
        // so with baseTimer 1.5 and 0.5 left it reopens over 1.0 second; an opening gate keeps its
        // countdown.
        if (timeInSecondsToRotate <= 0)
        {
            timeInSecondsToRotate = baseTimer;
        }
        else if (!currentlyOpened)
        {
            timeInSecondsToRotate = baseTimer - timeInSecondsToRotate;
        }
        currentlyOpened = true;

        SetStartAndEndRotation();
    }

    private void OnTriggerExit(Collider other)
    {
        if (!(other.tag == "Player"))
        {
            return;
        }

        StartCoroutine(CloseGate());

    }

    /// <summary>
    /// After the wait the close always runs for the full baseTimer from the opened rotation.
    /// </summary>
    private IEnumerator CloseGate()
    {
        yield return new WaitForSeconds(timeInSecondsToStayOpen);

        timeInSecondsToRotate = baseTimer;
        currentlyOpened = false;
        SetStartAndEndRotation();
    }

    /// <summary>
    /// increment is the full rotation from start to end, which Update scales by the elapsed
    /// fraction.
    /// </summary>
    private void SetStartAndEndRotation()
    {
        if (currentlyOpened)
        {
            startRotation = closedRotation;
            endRotation = openedRotation;
        }
        else if (!currentlyOpened)
        {
            endRotation = closedRotation;
            startRotation = openedRotation;
        }

        increment = endRotation - startRotation;
    }
}
