/*
 * Acts as an invisible spawn point: on Awake it strips its own mesh. CreateBot instantiates a
 * named prefab from Resources at its position when three conditions hold: the player is within a
 * distance band, fewer than 16 animals exist, and no active animal stands close by.
 */
using UnityEngine;

public class SpawnBot : MonoBehaviour {
	private PlayerController plc;
	private Transform pl;
	private float d;
	private float md;
	private float t;
	private float timer;
	private int max;
	private GameObject g;
	private int rnd;
	private float dhi;
	private float dlow;
	private Transform trBots;
	public bool isFish;
	public bool isBird;

	void Awake()
	{
		max = 16;
		timer = 1;
		// The bounds are squared to compare with sqrMagnitude, so spawning needs the player
		// between 30 and 120 units away.
		dhi = 120f*120f;
		dlow = 30f*30f;
		trBots = GameObject.Find ("_Bots").transform;
		pl = GameObject.Find("Player").transform;
		plc = GameObject.Find("GameManager").GetComponent<PlayerController> ();
		Destroy (GetComponent<MeshRenderer> ());
		Destroy (GetComponent<MeshFilter> ());
		if (transform.position.y < -100f)
			isFish = true;
	}

	void Start(){
		plc.animals = GameObject.FindGameObjectsWithTag("Animal");
	}

	[ContextMenu("HORSE_PLS")]
	public void SpawnHorse()
	{
		CreateBot ("BotHorse", 0.4f);
	}

	public void CreateBot(string botName, float h)
	{
		h = 0.1f;
		d = (transform.position - pl.position).sqrMagnitude;
		if (d < dhi && d > dlow) {
			plc.animals = GameObject.FindGameObjectsWithTag ("Animal");
			if (plc.animals.Length >= 0 && plc.animals.Length < max) {
				md = 9999999f;
				for (int q = 0; q < plc.animals.Length; q++) {
					if (plc.animals [q].activeSelf) {
						d = (plc.animals [q].transform.position - transform.position).sqrMagnitude;
						// The 0.001 floor skips an animal standing on the spawn point itself.
						if (d > (0.001f) && d < md)
							md = d;
					}
				}
				// md is a squared distance too, so the nearest animal must be more than about 4.5
				// units (√20) away.
				if (md > (20f)) {
					g = (Instantiate (Resources.Load (botName) as GameObject, transform.position + new Vector3 (0f, h, 0f), Quaternion.Euler (0f, Random.Range(0, 359), 0f)) as GameObject);
					g.transform.SetParent (trBots);
					g.name = botName;
				}
			}
		}
	}
}
