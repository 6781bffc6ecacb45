/*
 * Shows a bot's health as two bars. The filled part scales with Health/HealthMax and the empty
 * part fills the rest, while the whole indicator turns to face an object named "Camera".
 */
using UnityEngine;

public class HealthIndicator : MonoBehaviour {

    GameObject p;

    public Bot botc;

    public Transform ind, indb;

    public float proc;

	void Awake () {
        p = GameObject.Find("Camera");
	}
	
	void Update () {

        // For example, 30/120 gives 0.25, so ind scales to 0.25 and indb to 0.75. Only values
        // below zero are clamped.
        proc = botc.Health / botc.HealthMax;

        if (proc < 0)
            proc = 0;

        ind.localScale = new Vector3(proc, 1, 1);
        indb.localScale = new Vector3(1 - proc, 1, 1);

        transform.LookAt(p.transform.position);

    }
}
