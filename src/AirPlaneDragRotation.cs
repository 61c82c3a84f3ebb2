using UnityEngine;

/// <summary>
/// The hangar's drag rotation of a plane body; the game only removes it from a body it copies.
/// </summary>
public class AirPlaneDragRotation : MonoBehaviour
{
}
