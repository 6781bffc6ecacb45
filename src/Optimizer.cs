/*
 * Culls objects by distance in a round-robin. Start caches every object found with tag gtag, and
 * each Update checks up to `steps` of them, hiding those at or beyond the squared distance sqrDist
 * from this transform and showing those within it. Because x persists across frames, 300 objects
 * with steps 10 take 30 frames for a full pass.
 */
using UnityEngine;

public class Optimizer : MonoBehaviour {

    public bool on;

    /// <summary>
    /// Squared distance. For a 50-unit radius, enter 2500.
    /// </summary>
    public float sqrDist;

    public int steps;

    public string gtag;

    int x;

    GameObject[] g;
    Transform[] trg;

    Vector3 vdist;

    Transform tr;

	void Start () {

        tr = transform;

        // FindGameObjectsWithTag returns only active objects, so objects that are inactive at
        // Start are never managed.
        g = GameObject.FindGameObjectsWithTag(gtag);

        trg = new Transform[g.Length];

        for(int i =0;i<g.Length;i++)
        {
            trg[i] = g[i].transform;
        }

        Debug.Log("<color=red>LOD OBJS = " + g.Length + "</color>");
    }
	
	void Update () {

        if (on && g.Length > 0)
        {
            // If steps exceeds the number of objects, some objects are checked more than once in a
            // single frame.
            for (int i = 1; i <= steps; i++)
            {
                x++;

                if (x >= g.Length)
                    x = 0;

                // Objects destroyed since Start compare equal to null in Unity and are skipped.
                if (g[x] != null)
                {
                    vdist = trg[x].position - tr.position;

                    if (g[x].activeSelf)
                    {
                        if (vdist.sqrMagnitude >= sqrDist)
                        {
                            g[x].SetActive(false);
                        }
                    }
                    else
                    {
                        if (vdist.sqrMagnitude <= sqrDist)
                        {
                            g[x].SetActive(true);
                        }
                    }
                }
            }
        }
	}
}
