using UnityEngine;

/// <summary>
/// The current level's task zone: a trigger that SetMission moves onto that level's zone.
/// correct_zone holds while the player is inside, and OnZoneReached fires as the player enters.
/// </summary>
public class TaskAuxScript : MonoBehaviour
{
	public event System.Action OnZoneReached;
	public bool correct_zone;
	// One per level; level 0, survival, has none.
	public Transform[] zones;
	// For each level, the part of a food's name that counts for its eat goal.
	public string[] special_names;

	public void SetMission(int level)
	{
		if (zones[level] == null)
		{
			gameObject.SetActive(false);
			return;
		}
		transform.position = zones[level].position;
		transform.localScale = zones[level].localScale;
	}

	void OnTriggerEnter(Collider col)
	{
		if (col.gameObject == PlayerController.Instance.player)
		{
			correct_zone = true;
			if (OnZoneReached != null)
				OnZoneReached();
		}
	}

	void OnTriggerExit(Collider col)
	{
		if (col.gameObject == PlayerController.Instance.player)
			correct_zone = false;
	}
}
