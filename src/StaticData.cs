/// <summary>
/// Game-wide data that GameManager.Awake prepares once; no script reads any yet, so Init has
/// nothing to set up.
/// </summary>
public static class StaticData
{
	public static void Init()
	{
	}
}
