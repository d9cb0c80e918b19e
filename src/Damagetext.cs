/*
 * Shows one floating number. Insdamage parents it to the UI canvas, colours and formats the value
 * by type, and starts a one-second alpha fade. Update lifts it by speed units per second and
 * destroys it once t reaches one second, when the fade has just finished.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 伤害数字：显示在画布上，上升、淡出，一秒后销毁
/// </summary>
public class Damagetext : MonoBehaviour
{
    public float t;
    public float speed = 60f;

    /// <summary>
    /// 普通伤害
    /// </summary>
    public void Insdamage(long value)
    {
        Insdamage(0, value);
    }

    /// <summary>
    /// type 1暴击，2回血，3玩家受伤
    /// </summary>
    public void Insdamage(int type, long value)
    {
        transform.SetParent(UiManger.UIInstance.transform);
        Text tx = GetComponent<Text>();
        switch (type)
        {
            case 1:
                tx.color = new Color(1f, 0.85f, 0f);
                // The n0 format adds group separators and no decimals, so a critical of 12345
                // shows as 12,345! in the current culture's style.
                tx.text = value.ToString("n0") + "!";
                break;
            case 2:
                tx.color = Color.green;
                tx.text = "+" + value.ToString("n0");
                break;
            case 3:
                tx.color = Color.red;
                tx.text = "-" + value.ToString("n0");
                break;
            default:
                tx.color = Color.white;
                tx.text = value.ToString("n0");
                break;
        }
        tx.CrossFadeAlpha(0, 1, false);
    }

    void Update()
    {
        transform.Translate(Vector3.up * Time.deltaTime * speed);
        t += Time.deltaTime;
        if (t >= 1f)
        {
            Destroy(gameObject);
        }
    }
}
