/*
 * Checks a few child spawn points per frame in rotation. When the player is near one, it rolls a
 * random number that occasionally asks that point to spawn an animal or food.
 */
using UnityEngine;

public class SpawnBotInit : MonoBehaviour {
	public float dist;
	public int step;
	public SpawnBot[] spawns;
	private Vector3[] vspawns;
	private GameObject[] gospawns;
	private Transform playertr;
	private float d;
	private float timer;
	private float t;
	private int x;
	private int n;
	private int rnd;

	// Use this for initialization
	void Start () {
		playertr = GameObject.Find ("Player").transform;
		spawns = GetComponentsInChildren<SpawnBot> ();
		n = spawns.Length - 1;
		// Positions are cached once, so the spawn points are treated as fixed.
		vspawns = new Vector3[spawns.Length];
		for (int i = 0; i < spawns.Length; i++) {
			vspawns[i] = spawns [i].transform.position;
		}

		gospawns = new GameObject[spawns.Length];
		for (int i = 0; i < spawns.Length; i++) {
			gospawns[i] = spawns [i].gameObject;
		}
	}

	void Update() {
		for (int i = 0; i < step; i++) {
			x += 1;
			if (x > n)
				x = 0;

			d = (vspawns [x] - playertr.position).sqrMagnitude;

			// dist is compared with a squared distance, so it must be set as the square of the
			// wanted range.
			if (d < dist) {
				
				// Integer Range gives 1 to 279, so each animal has a 1 in 279 chance per check and
				// FOOD1 has 2 in 279.
				rnd = Random.Range (1, 280);
				if (rnd == 5)
					spawns [x].CreateBot ("BotBear", 0.4f);
				else if (rnd == 6)
					spawns [x].CreateBot ("BotWolf", 0.4f);
				else if (rnd == 9)
					spawns [x].CreateBot ("BotFox", 0.4f);
				else if (rnd == 7 || rnd == 239)
					spawns [x].CreateBot ("FOOD1", 0.4f);
				else if (rnd == 11)
					spawns [x].CreateBot ("BotStag", 0.4f);
				else if (rnd == 13)
					spawns [x].CreateBot ("BotBoar", 0.4f);
				else if (rnd == 14)
					spawns [x].CreateBot ("BotHorse", 0.4f);
			}


		}
	}
}
