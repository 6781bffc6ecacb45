/*
 * Shows a label at full opacity, fades it out, then destroys or hides the object.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorSc : MonoBehaviour {
	private float t;
	public Text label;
	private Color col = Color.white;
	public bool destroy = true;
	public bool iMustKillMyParent;

	// Update is called once per frame
	void Update () 
	{
		// t runs at twice real time. The label is opaque for 3 seconds, then alpha is (10 − t) /
		// 3, reaching 0 at t = 10 (5 seconds); t = 8.5 gives 0.5.
		t += Time.deltaTime * 2f;

		if (t < 6f) {
			col.a = 1;
			label.color = (col);
		}
		if (t > 6f) {
			col.a = (10f - t) / 3f;
			label.color = (col);
		}
		if (t > (10f)) {
			if (destroy) {
				Destroy (gameObject);
				if (iMustKillMyParent)
					Destroy (transform.parent.gameObject);
			}
			else {
				// Resetting t lets the fade replay when the object is activated again.
				gameObject.SetActive (false);
				t = 0;
			}
		}
	}

}
