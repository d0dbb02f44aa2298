using UnityEngine;

/// <summary>
/// Marks the mission-info selector object of the globe screen; SelectMission keeps a reference to it.
/// </summary>
public class MInfoSelector : MonoBehaviour
{
}
