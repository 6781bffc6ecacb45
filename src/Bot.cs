using UnityEngine;

/// <summary>
/// A creature the player can hurt: PlayerAttack lowers Health, and HealthIndicator shows Health
/// against HealthMax.
/// </summary>
public abstract class Bot : MonoBehaviour
{
	public abstract float Health { get; set; }

	public abstract float HealthMax { get; set; }
}
