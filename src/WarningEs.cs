/*
 * Shows a timed warning banner. Four strips scroll sideways: ugm 0 and 1 move right, ugm 2 and 3
 * move left, and each wraps at ±1280 local x. Once a second, strips 0–4 and an overlay (ugm 5)
 * pulse in alpha and a warning sound plays. After the fourth pulse, Update turns the object off.
 * ugm needs at least six entries, each carrying an Image.
 */
using UnityEngine;
using UnityEngine.UI;

public class WarningEs : MonoBehaviour
{
    public RectTransform[] ugm;

    /// <summary>
    /// Seconds since the last pulse. It goes back to zero once it passes one second.
    /// </summary>
    public float tnub;
    /// <summary>
    /// Pulses since the last shutdown. Pulses 1–3 play the sound. Pulse 4 is silent, sets this back
    /// to 0 and deactivates the object.
    /// </summary>
    int i;
    float speed = 300f;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        tnub += Time.deltaTime;
        if (tnub > 1f)
        {
            tnub = 0;
            Alphaset();
            i++;
            if (i != 4)
            {
                GkManage.GkInstance.bgm.PlayOneShot(Resources.Load("SE/warning1") as AudioClip);
            }
            
        }
        if (i == 4)
        {
            i = 0;
            this.gameObject.SetActive(false);
        }



        // Once a strip reaches 1280 it jumps back to -1280, so it keeps looping across a 2560-wide
        // span.
        if (ugm[0].localPosition.x >= 1280)
        {
            ugm[0].localPosition = new Vector3(-1280, ugm[0].localPosition.y, ugm[0].localPosition.z);
        }
        
        ugm[0].Translate(Vector3.right * Time.deltaTime * speed);

        if (ugm[1].localPosition.x >= 1280)
        {
            ugm[1].localPosition = new Vector3(-1280, ugm[1].localPosition.y, ugm[1].localPosition.z);
        }

        ugm[1].Translate(Vector3.right * Time.deltaTime * speed);

        // The left-moving strips wrap the other way, from -1280 back to 1280.
        if (ugm[2].localPosition.x <= -1280)
        {
            ugm[2].localPosition = new Vector3(1280, ugm[2].localPosition.y, ugm[2].localPosition.z);
        }

        ugm[2].Translate(Vector3.right * Time.deltaTime * -speed);

        if (ugm[3].localPosition.x <= -1280)
        {
            ugm[3].localPosition = new Vector3(1280, ugm[3].localPosition.y, ugm[3].localPosition.z);
        }

        ugm[3].Translate(Vector3.right * Time.deltaTime * -speed);
    }

    void Alphaset()
    {
        // CrossFadeAlpha fades the renderer's alpha, not the colour: bright fades to dim, dim back.
        if (ugm[4].GetComponent<Image>().canvasRenderer.GetAlpha() > 0.4f)
        {
            // Each pair of calls first snaps to the start alpha with zero duration, then fades
            // over one second.
            for (int j=0; j<=4; j++)
            {
                ugm[j].GetComponent<Image>().CrossFadeAlpha(1f, 0f, true);
                ugm[j].GetComponent<Image>().CrossFadeAlpha(0.4f, 1f, true);
            }
            // The overlay pulses in step with the strips, but only between 0 and 0.25.
            ugm[5].GetComponent<Image>().CrossFadeAlpha(0.25f, 0f, true);
            ugm[5].GetComponent<Image>().CrossFadeAlpha(0f, 1f, true);
        }
        else
        {
            for (int j = 0; j <= 4; j++)
            {
                ugm[j].GetComponent<Image>().CrossFadeAlpha(0.4f, 0f, true);
                ugm[j].GetComponent<Image>().CrossFadeAlpha(1f, 1f, true);
            }
            ugm[5].GetComponent<Image>().CrossFadeAlpha(0f, 0f, true);
            ugm[5].GetComponent<Image>().CrossFadeAlpha(0.25f, 1f, true);
        }
    }

    /// <summary>
    /// Starts the sequence like the dim-to-bright branch of Alphaset and plays the first warning
    /// sound.
    /// </summary>
    public void ChuShiHua()
    {
        for (int j = 0; j <= 4; j++)
        {
            ugm[j].GetComponent<Image>().CrossFadeAlpha(0.4f, 0f, true);
            ugm[j].GetComponent<Image>().CrossFadeAlpha(1f, 1f, true);
        }
        ugm[5].GetComponent<Image>().CrossFadeAlpha(0f, 0f, true);
        ugm[5].GetComponent<Image>().CrossFadeAlpha(0.25f, 1f, true);
        GkManage.GkInstance.bgm.PlayOneShot(Resources.Load("SE/warning1") as AudioClip);
    }
}
