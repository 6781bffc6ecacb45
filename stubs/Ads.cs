// Stand-ins for the two ad services that the game calls: no ad network is reached, a shown ad is
// only logged. Their objects come from Init's prefabs and set Instance when they wake.
using UnityEngine;

public class MIBEVO_Show : MonoBehaviour
{
	public static MIBEVO_Show Instance;
	public bool show_on_timer;

	void Awake()
	{
		Instance = this;
	}

	public void ShowNow()
	{
		Debug.Log("MIBEVO_Show: ad shown, timed ads " + (show_on_timer ? "on" : "off"));
	}
}

public class GMHZ_Show : MonoBehaviour
{
	public static GMHZ_Show Instance;

	void Awake()
	{
		Instance = this;
	}

	public void ShowNow()
	{
		Debug.Log("GMHZ_Show: ad shown");
	}
}
