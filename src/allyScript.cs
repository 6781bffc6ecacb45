/*
 * Controls a horse in one of two modes, chosen by isAlly. An ally follows the player. While within
 * 20 units of the player, it charges an aggressive, living BotController picked up by its trigger,
 * rearing and dealing occasional damage at close range. A wild horse wanders near its start point,
 * switching at random between trotting and idle clips. Both modes play a random entry of stayAnims
 * whenever none of the four named idle clips is playing.
 */
using UnityEngine;

public class allyScript : MonoBehaviour {
	public bool isAlly;
	public bool needFight;
	public int lvlNeed;
	public float turnSpeed;
	private bool changeRot;
	private bool changeStand;
	private bool changeWalkRot;
	public Animation anim;
	private GameObject pl;
	private GameObject enemy;
	public float damage;
	private Vector3 startPos;
	public Texture[] horseTexture;
	public SkinnedMeshRenderer mat;
	public string[] stayAnims;
	public bool iFuckedWithYou;
	public bool iAmYourChild;
	public GameObject plane;

	void Start () 
	{
		pl = GameObject.Find ("Player");
		startPos = transform.position;
		// Range(0, 2) yields 0 or 1, giving each horse an even chance to start out walking.
		int rand = Random.Range (0, 2);
		if (rand == 0)
			changeStand = false;
		if (rand == 1)
			changeStand = true;
		if (iAmYourChild) 
		{
			iFuckedWithYou = true;
			transform.localScale = new Vector3 (1f, 1f, 1f);
		}
	}

	void Update () 
	{
		if (isAlly)
		{
			if (plane.activeInHierarchy == true)
				plane.SetActive (false);
			// The enemy is pursued only while the horse is within 20 units of the player; farther
			// away, control falls through to plain following.
			if (enemy != null && Vector3.Distance (transform.position, pl.transform.position) < 20) 
			{
				if (enemy.GetComponent<BotController> () != null && enemy.GetComponent<BotController> ().agressive && enemy.GetComponent<BotController> ().healthCurrent > 0f) 
				{
					transform.LookAt (enemy.transform);
					if (Vector3.Distance (transform.position, enemy.transform.position) > 6) 
					{
						anim.CrossFade ("horse_galloping");
						// Speed is 1.7 × 6 = 10.2 units per second, kept frame-rate independent by
						// deltaTime.
						transform.position += transform.forward * 1.7f * 6 * Time.deltaTime;
					} else 
					{
						anim.CrossFade ("horse_rear_up");
						// Range(0, 70) gives 70 values, so damage lands on about 1 in 70 frames
						// while rearing.
						int h = Random.Range (0, 70);
						if (h == 0)
							enemy.GetComponent<BotController> ().healthCurrent -= damage;
					}
				} else {
					// A target that is dead, passive or has no BotController is dropped, so
					// OnTriggerStay can pick a new one.
					enemy = null;
					transform.rotation = Quaternion.LookRotation (pl.transform.position - transform.position, Vector3.up);
					if (Vector3.Distance (transform.position, pl.transform.position) > 8)
						transform.position += transform.forward * 1.7f * 6 * Time.deltaTime;
					else 
					{
					if (!anim.IsPlaying("horse_eating") && !anim.IsPlaying("horse_Idle") && !anim.IsPlaying("horse_looking_around") && !anim.IsPlaying("horse_sniff"))
						anim.CrossFade (stayAnims[Random.Range(0, stayAnims.Length)]);
					}
				}
			} else {
				transform.rotation = Quaternion.LookRotation (pl.transform.position - transform.position, Vector3.up);
				if (Vector3.Distance (transform.position, pl.transform.position) > 8) 
				{
					anim.CrossFade ("horse_galloping");
					transform.position += transform.forward * 1.7f * 6 * Time.deltaTime;
				} else 
				{
					if (!anim.IsPlaying("horse_eating") && !anim.IsPlaying("horse_Idle") && !anim.IsPlaying("horse_looking_around") && !anim.IsPlaying("horse_sniff"))
						anim.CrossFade (stayAnims[Random.Range(0, stayAnims.Length)]);
				}
			}
		} 
		else 
		{
			// Each frame there is a 1 in 201 chance to stop and the same chance to start walking.
			// The two turn flags below flip the same way.
			int rand = Random.Range (0, 201);
			if (rand == 0)
				changeStand = false;
			if (rand == 200)
				changeStand = true;
			if (changeStand)
			{
				int rand1 = Random.Range (0, 201);
				if (rand1 == 0)
					changeRot = false;
				if (rand1 == 200)
					changeRot = true;
				int rand2 = Random.Range (0, 201);
				if (rand2 == 0)
					changeWalkRot = false;
				if (rand2 == 200)
					changeWalkRot = true;
				if (changeWalkRot)
				{
					if (changeRot) {
						transform.rotation = Quaternion.Euler (0f, transform.rotation.eulerAngles.y + turnSpeed * Time.deltaTime, 0f);
					}
					else {
						transform.rotation = Quaternion.Euler (0f, transform.rotation.eulerAngles.y - turnSpeed * Time.deltaTime, 0f);
					}
				}
				anim ["horse_trot"].wrapMode = WrapMode.Loop;
				anim.Play ("horse_trot");
				transform.position += transform.forward * Time.deltaTime;
				// Beyond 10 units from startPos, an extra turn of twice turnSpeed is applied on
				// top of any turn made above.
				if (Vector3.Distance (transform.position, startPos) > 10) {
					transform.rotation = Quaternion.Euler (0f, transform.rotation.eulerAngles.y - turnSpeed * 2 * Time.deltaTime, 0f);
				}
			} else
			{
				if (!anim.IsPlaying("horse_eating") && !anim.IsPlaying("horse_Idle") && !anim.IsPlaying("horse_looking_around") && !anim.IsPlaying("horse_sniff"))
					anim.CrossFade (stayAnims[Random.Range(0, stayAnims.Length)]);
			}
		}
	}

	void OnCollisionEnter(Collision coll)
	{
		if (coll.gameObject.CompareTag ("ally")) {
			// Contact with an object tagged ally pushes this body back along the negated collision
			// impulse.
			GetComponent<Rigidbody> ().AddForce (coll.impulse * -1f);
		}
	}

	void OnTriggerStay(Collider coll)
	{
		// Only the first Animal found is kept; later ones are ignored while an enemy is set.
		if (isAlly && coll.CompareTag ("Animal") && enemy == null) {
			enemy = coll.gameObject;
		}
	}

	void OnTriggerExit(Collider coll)
	{
		// Any Animal leaving the trigger clears the target, even one that is not the current
		// enemy.
		if (isAlly && coll.CompareTag ("Animal")) {
			enemy = null;
		}
	}
}
