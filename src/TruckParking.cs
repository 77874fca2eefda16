/*
 * Adds nothing to BaseParkingLevelManager and uses its behaviour unchanged.
 */
using UnityEngine;

public class TruckParking : BaseParkingLevelManager
{
}
