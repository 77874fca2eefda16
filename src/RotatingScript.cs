/*
 * Spins this object each frame at a rate given in degrees per second.
 */
using UnityEngine;


public class RotatingScript : MonoBehaviour
{
    [SerializeField]
    private Vector3 rotation = new Vector3(0, 0, 360);

    void Update()
    {
        transform.Rotate(rotation * Time.deltaTime);
    }
}
