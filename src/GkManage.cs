/*
 * Holds the battle and time-freeze switches and runs per-frame input and town upkeep. Setting
 * Battle clears every enemy, then either resets the counters and has StageController build and
 * open a stage, or tears down the battle view and returns to town. Setting Theworld sets
 * Time.timeScale. Each frame, a held touch becomes periodic clicks on the enemy under the pointer,
 * a town enemy spawns whenever none is left, and the boss bar follows the UI flags.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// 关卡管理器：战斗状态、时间暂停、敌人表与市镇里的敌人、点击攻击
/// </summary>
[System.Serializable]
public class GkManage : MonoBehaviour
{
    protected static GkManage gkinstance = null;

    public static GkManage GkInstance
    {
        get
        {
            if (null == gkinstance)
            {
                gkinstance = FindObjectOfType(typeof(GkManage)) as GkManage;
            }
            return gkinstance;
        }
    }

    /// <summary>
    /// Static, so all instances share one table, and each Awake loads it again.
    /// </summary>
    public static Dictionary<string, JsonData> ejson;//敌人表
    public AudioSource bgm;//音乐与音效
    public GameObject[] enemylist;//敌人预制，enemylist[n]为e_NN
    public GameObject nowenemyelist;//当前敌人的父对象
    public Vector3 dxd;//玩家位置
    public int battlelv;
    public int battleMax;
    public int BattleJD;//战斗进度
    public int eitemAdd;//战斗中掉落的道具数
    public List<int> BattIdList;//已解锁的关卡
    public bool qrout;//确认窗口被取消
    public int touchcz;//触摸速度购买次数
    public int ttljg = 50;//触摸速度价格
    public float touchtimeLv = 0.24f;//触摸攻击间隔
    public Vector3 townenemy = new Vector3(2f, 0f, 0f);//市镇敌人位置
    private float touchtime;
    private bool battle = false;
    private bool theworld = false;
    /// <summary>
    /// Static, so the language is applied only on the first Awake, even when the scene is built
    /// again.
    /// </summary>
    private static bool languageset = false;

    /// <summary>
    /// 剧情的关卡进度，每解锁一关前进一
    /// </summary>
    public int gkjd
    {
        // Example: with three unlocked stages the story progress is 4.
        get { return BattIdList.Count + 1; }
    }

    public float TouchtimeLv
    {
        get { return touchtimeLv; }
    }

    /// <summary>
    /// 时间冻结：剧情和结算时游戏时间停止
    /// </summary>
    public bool Theworld
    {
        get { return theworld; }
        set
        {
            theworld = value;
            // Scale 0 also makes Time.deltaTime 0, so the touch timer here and the attack timers
            // in CharacterManager stop while time is frozen.
            Time.timeScale = value ? 0 : 1;
        }
    }

    /// <summary>
    /// 战斗状态，设置为true开始战斗，false回到市镇
    /// </summary>
    public bool Battle
    {
        get { return battle; }
        set
        {
            battle = value;
            // Clearing runs before both branches, so no enemy from the previous mode survives the
            // switch.
            Enemyclear();
            if (value)
            {
                BattleJD = 0;
                eitemAdd = 0;
                StageController.Instance.enemynub = 0;
                StageController.Instance.time = 0;
                StageController.Instance.bwed = false;
                StageController.Instance.Generate();
                StageController.Instance.Battleopen();
                GameManager.Gmanager.hpnow = GameManager.Gmanager.MyHP;
                UiManger.UIInstance.Inwindow = false;
                UiManger.UIInstance.battleingui.SetActive(true);
            }
            else
            {
                Destroy(StageController.Instance.bginst);
                StageController.Instance.bw.SetActive(false);
                UiManger.UIInstance.Jiesuan = false;
                UiManger.UIInstance.Bosshpnow = false;
                Theworld = false;
                StatusManager.SManager.YaoEnd();
                UiManger.UIInstance.battleingui.SetActive(false);
                StageController.Instance.qiehuan = true;
            }
        }
    }

    void Awake()
    {
        ejson = GameManager.DatJson("EnemyTable");
        if (!languageset)
        {
            GameManager.Gmanager.LanguageRe();
            languageset = true;
        }
    }

    void Update()
    {
        //按住触摸时每touchtimeLv秒攻击一次触摸到的敌人
        if (Input.GetMouseButton(0))
        {
            touchtime += Time.deltaTime;
            if (touchtime >= touchtimeLv)
            {
                // Subtracting keeps the overshoot: with a 0.24 s interval and 0.3 s held, one
                // click fires and 0.06 s carries over.
                touchtime -= touchtimeLv;
                RaycastHit hit;
                if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit) && hit.collider.tag == "Enemy")
                {
                    hit.collider.GetComponent<Enemy>().Onclick();
                }
            }
        }
        else
        {
            // Releasing resets the timer, so a new press waits a full interval before its first
            // hit.
            touchtime = 0;
        }
        //市镇中没有敌人时生成新的敌人
        if (!battle && nowenemyelist.transform.childCount == 0 && StageController.Instance.stagelist != null)
        {
            JsonData sz = StageController.Instance.stagelist[0]["enemy"];
            // The int overload of Random.Range excludes its upper bound, so any entry of the first
            // stage's enemy list can be picked; the entry indexes enemylist, so it must lie within
            // that array.
            GameObject at = Instantiate(enemylist[(int)sz[Random.Range(0, sz.Count)]]);
            at.transform.SetParent(nowenemyelist.transform);
            at.transform.localPosition = townenemy;
        }
        //Boss血条
        if (UiManger.UIInstance.Bosshpnow && UiManger.UIInstance.bossgo != null)
        {
            UiManger.UIInstance.bosshpui.SetActive(true);
            UiManger.UIInstance.BossHpPlay();
        }
        else
        {
            UiManger.UIInstance.bosshpui.SetActive(false);
        }
    }

    /// <summary>
    /// 清除场上的敌人
    /// </summary>
    public void Enemyclear()
    {
        foreach (Transform trans in nowenemyelist.transform)
        {
            Destroy(trans.gameObject);
        }
        foreach (GameObject go in GameObject.FindGameObjectsWithTag("Enemy"))
        {
            Destroy(go);
        }
        foreach (GameObject go in GameObject.FindGameObjectsWithTag("Boss"))
        {
            Destroy(go);
        }
    }
}
