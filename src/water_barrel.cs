using UnityEngine;

/// <summary>
/// A barrel of water: one drink uses it up.
/// </summary>
public class water_barrel : MonoBehaviour
{
	public void Use()
	{
		Destroy(gameObject);
	}
}
