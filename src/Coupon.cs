/*
 * Shows and spends a coupon item kept in item[7]. Each frame the fourth child's Text shows the
 * count, and Use turns one coupon into gold that grows with Explorelv.
 */
using UnityEngine;
using UnityEngine.UI;

public class Coupon : MonoBehaviour
{

    // Use this for initialization
    private void Start()
    {

    }

    // Update is called once per frame
    private void Update()
    {
        gameObject.transform.GetChild(3).GetComponent<Text>().text = GameManager.Gmanager.item[7].ToString();
    }
    public void Use()
    {
        double pow = Mathf.Pow(1 + 20 / (GameManager.Gmanager.Explorelv + 8), GameManager.Gmanager.Explorelv);
        // Random.Range with ints excludes the max, so the roll is 1000 to 99999. At Explorelv 0,
        // pow is 1, which gives a payout of 101000 to 199999.
        long jccs = Random.Range(1000, 100000);
        jccs = 100000 + (long)(jccs * pow);
        GameManager.Gmanager.Gamegold += jccs;
        UiManger.UIInstance.ConFirmationWindow(GameManager.Gmanager.LocalizationString("gxhd") + " " + jccs.ToString("n0") + "G !!!!", null);
        // The object is removed only when the count reaches zero, so it stays for further uses.
        GameManager.Gmanager.item[7] -= 1;
        if (GameManager.Gmanager.item[7] <= 0) {
            // 用完后删除
            Destroy(gameObject);
        }
    }
}
