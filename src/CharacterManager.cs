/*
 * Loads the seven characters from the CharacterList resource and runs their automatic attacks.
 * Each frame, every owned character adds elapsed time, skipping while time is frozen. Once its
 * Ultiahit interval has passed, it hits the tagged enemy with the smallest local x and adds
 * Atkgold to the player's gold. Recruiting sets a slot in Cavate and raises lstnub, and the
 * upgrade helpers turn a character's quoted price into a gold charge.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// 角色管理器：队伍、招募、升级与自动攻击
/// </summary>
[System.Serializable]
public class CharacterManager : MonoBehaviour
{
    protected static CharacterManager cminstance = null;

    /// <summary>
    /// Found with FindObjectOfType on first access and cached after that; it stays null while no
    /// CharacterManager exists in the scene.
    /// </summary>
    public static CharacterManager CmInstance
    {
        get
        {
            if (null == cminstance)
            {
                cminstance = FindObjectOfType(typeof(CharacterManager)) as CharacterManager;
            }
            return cminstance;
        }
    }

    [System.NonSerialized]
    public Dictionary<string, MoCharacter> McList;//角色列表
    /// <summary>
    /// Slot i is the character keyed mc_0(i+1), so Cavate[0] is mc_01; only that one starts owned,
    /// which matches lstnub starting at 1.
    /// </summary>
    public bool[] Cavate = { true, false, false, false, false, false, false };//拥有的角色
    public int lstnub = 1;//拥有的角色数
    public bool exCharacter = false;//额外角色
    /// <summary>
    /// Indexed by the same slot as Cavate, e.g. vategold[2] = 20000 is the recruiting price for
    /// mc_03.
    /// </summary>
    public long[] vategold = { 0, 3000, 20000, 60000, 150000, 400000 };//招募费用
    public AudioSource[] atkse;//攻击音效
    public bool dudang = false;//存档读取完毕
    public List<string> chtalkid;//角色闲话
    /// <summary>
    /// Seconds since each slot's last attack.
    /// </summary>
    private float[] atktime = new float[7];

    void Awake()
    {
        McList = JsonMapper.ToObject<Dictionary<string, MoCharacter>>((Resources.Load("CharacterList") as TextAsset).text);
        foreach (MoCharacter mc in McList.Values)
        {
            if (!mc.csh)
            {
                mc.ChuShiHuaL();
            }
        }
    }

    void Update()
    {
        //每个拥有的角色按攻击间隔攻击最前面的敌人，时间冻结时不攻击
        for (int i = 0; i <= 6; i++)
        {
            if (!Cavate[i] || GkManage.GkInstance.Theworld)
            {
                continue;
            }
            atktime[i] += Time.deltaTime;
            // The timer is not reset while no enemy is present, so a ready character attacks on
            // the first frame an enemy appears.
            if (atktime[i] < McList["mc_0" + (i + 1)].Ultiahit)
            {
                continue;
            }
            GameObject[] enemy = GameObject.FindGameObjectsWithTag("Enemy");
            if (enemy.Length < 1)
            {
                continue;
            }
            // Strictly smaller x replaces the pick, so on a tie the enemy found earlier is kept.
            GameObject first = enemy[0];
            foreach (GameObject e in enemy)
            {
                if (e.transform.localPosition.x < first.transform.localPosition.x)
                {
                    first = e;
                }
            }
            atktime[i] = 0;
            first.GetComponent<Enemy>().AtkEnemy("0" + (i + 1));
            GameManager.Gmanager.Gamegold += GameManager.Gmanager.Atkgold;
        }
    }

    /// <summary>
    /// 剧情招募的确认：加入被邀请且尚未拥有的角色并付金币
    /// </summary>
    public void Addarmchara()
    {
        // Only the first invited, unowned slot from 1 to 5 is handled per call; if its price can't
        // be paid, the loop returns there instead of trying later slots.
        for (int n = 1; n <= 5; n++)
        {
            if (TalkManager.TKInstance.chunlook[n] >= 2 && !Cavate[n])
            {
                if (GameManager.Gmanager.Gamegold < vategold[n])
                {
                    UiManger.UIInstance.ConFirmationWindow(GameManager.Gmanager.LocalizationString("goldno"));
                    return;
                }
                GameManager.Gmanager.Gamegold -= vategold[n];
                TalkManager.TKInstance.chunlook[n] = 0;
                Addarmchara(n);
                UiManger.UIInstance.RefreshCharer("0" + (n + 1));
                return;
            }
        }
    }

    /// <summary>
    /// 加入角色（商城的额外角色为6）
    /// </summary>
    public void Addarmchara(int id)
    {
        // Adding an owned character again leaves lstnub unchanged but still refreshes the window.
        if (!Cavate[id])
        {
            Cavate[id] = true;
            lstnub++;
        }
        UiManger.UIInstance.CharWindosRe();
    }

    public static int Upatk_gold(string key)
    {
        MoCharacter mc = CmInstance.McList[key];
        return Upgold(mc, mc.Upatk(), 0);
    }

    public static int Uphit_gold(string key)
    {
        MoCharacter mc = CmInstance.McList[key];
        return Upgold(mc, mc.Uphit(), 1);
    }

    public static int Upcrt_gold(string key)
    {
        MoCharacter mc = CmInstance.McList[key];
        return Upgold(mc, mc.Upcrt(), 2);
    }

    /// <summary>
    /// 0金币不足，1已到上限，其他为价格：扣除金币并提高下一次的价格
    /// </summary>
    private static int Upgold(MoCharacter mc, long gold, int type)
    {
        // The quoted values 0 and 1 pass straight back without any charge; a higher value is
        // spent, and that stat's next price is raised (type 0 attack, 1 hit, 2 crit).
        if (gold > 1)
        {
            GameManager.Gmanager.GoldConsumption(gold);
            mc.Upgoldmgr(type);
        }
        return (int)gold;
    }
}
