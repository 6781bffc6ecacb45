/*
 * Turns the radar to the player's heading each frame and hides every blip. It then moves blip i to
 * animal i's XZ offset from the player and colors it when in range: red for an aggressive bot,
 * yellow for another bot, green otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class Radar : MonoBehaviour {
	const float MAXR = 150;
	public GameObject[] gr;
	Transform pltr;
	float x,y;
	float a;
	PlayerController plc;
	Color calpha;

	void Awake() {
		calpha = new Color(1,1,1,0);
		pltr = GameObject.Find("Player").transform;
		plc = GameObject.Find("GameManager").GetComponent<PlayerController>();
	}
	void Update () {
		a = pltr.transform.rotation.eulerAngles.y;		
		transform.rotation = Quaternion.Euler(0,0,a);

		for (int i = 0; i < gr.Length; i++) {			
			gr[i].GetComponent<Image>().color = calpha;		
		}						
		for (int i = 0; i < plc.animals.Length; i++) {
			if (plc.animals[i] != null && i < plc.animals.Length) {
				Vector3 offset = plc.animals [i].transform.position - pltr.position;
				// 4950 is a squared distance, about 70 units; farther animals keep a transparent
				// blip.
				if(offset.sqrMagnitude < 4950f){
					if (plc.animals [i].GetComponent<BotController> () != null) {
						if (plc.animals [i].GetComponent<BotController> ().agressive) {
							gr[i].GetComponent<Image>().color = Color.red;							
						} else {
							gr[i].GetComponent<Image>().color = Color.yellow;							
						}
					} else {						
						gr[i].GetComponent<Image>().color = Color.green;				
					}
				}
				a = pltr.rotation.eulerAngles.y;
				gr [i].transform.localPosition = new Vector3(offset.x, offset.z, 0);
			}
		}	
	}
}
