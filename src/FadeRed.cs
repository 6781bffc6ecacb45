/*
 * Flashes a full-screen UI Image. StartFade jumps the image's alpha to intensity, and Update
 * lowers it by speed per second until it drops below zero, then clamps it to 0 and stops. The
 * colour itself is left untouched. For example, intensity 0.5 with speed 1 fades out in 0.5 s.
 * Calling StartFade again mid-fade restarts from full intensity.
 */
using UnityEngine;
using UnityEngine.UI;

public class FadeRed : MonoBehaviour {

    public bool on;

    public float intensity;

    public float speed;

    float t;

    Color cimg;

    void Awake()
    {
        t = 0;
    }

    public void StartFade()
    {
        GetComponent<Image>().color = new Color(GetComponent<Image>().color.r, GetComponent<Image>().color.g, GetComponent<Image>().color.b, intensity);

        t = intensity;

        on = true;
    }

    // Update is called once per frame
    void Update () {

        if(on)
        {
            t -= Time.deltaTime * speed;

            GetComponent<Image>().color = new Color(GetComponent<Image>().color.r, GetComponent<Image>().color.g, GetComponent<Image>().color.b, t);

            // Clamping matters because t overshoots below zero on the last frame.
            if(t<0)
            {
                t = 0;
                GetComponent<Image>().color = new Color(GetComponent<Image>().color.r, GetComponent<Image>().color.g, GetComponent<Image>().color.b, 0);

                on = false;
            }
        }
    }
}
