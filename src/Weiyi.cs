/*
 * Drifts this object left and right between local x -1.38 and -1.34 at 0.015 units per second. The
 * 0.04 span takes about 2.7 seconds each way.
 */
using UnityEngine;
using UnityEngine.UI;

public class Weiyi : MonoBehaviour
{
    private float t;
    private float spd = 0.015f;
    private bool r = true;
    // Use this for initialization
    private void Start()
    {

    }

    // Update is called once per frame
    private void Update()
    {
        if (gameObject.transform.localPosition.x <= -1.38) {
            r = true;
        } else if (gameObject.transform.localPosition.x >= -1.34) {
            r = false;
        }
        if (r) {
            transform.Translate(Vector3.right * Time.deltaTime * spd);
        } else {
            transform.Translate(Vector3.right * Time.deltaTime * -spd);
        }
    }
}
