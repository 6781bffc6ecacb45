using UnityEngine;

/// <summary>
/// Mission panel held by PlayerController.missions; nothing calls it.
/// </summary>
public class MissionBox : MonoBehaviour
{
}
