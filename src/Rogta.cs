/*
 * Swings this object's z rotation back and forth. t moves between 3 and 6 at one unit per second,
 * and the angle is t × spd, which is 102 to 204 degrees with the default 34.
 */
using UnityEngine;

public class Rogta : MonoBehaviour
{
    public float t = 3;
    public float spd = 34;
    public float d1 = 100;
    public float d2 = -100;
    private bool right = true;
    // Use this for initialization
    private void Start()
    {

    }

    // Update is called once per frame
    private void Update()
    {
        if (t <= 3f) {
            right = true;
        } else if (t >= 6f) {
            right = false;
        }

        if (right) {
            t += Time.deltaTime;
        } else {
            t -= Time.deltaTime;
        }

        gameObject.transform.eulerAngles = new Vector3(0, 0, t * spd);
    }
}
