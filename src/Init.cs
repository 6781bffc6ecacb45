/*
 * Instantiates one copy of each prefab in prefs, in array order, during Awake.
 */
using UnityEngine;

public class Init : MonoBehaviour {

    public GameObject[] prefs;
    
	void Awake () {
        foreach (GameObject b in prefs)
        {
            Instantiate(b);
        }
    }
}
