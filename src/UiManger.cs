/*
 * Drives one game UI for the whole scene in Unity. It covers the town and battle HUD texts, the
 * character, skill, shop, save and result windows, pop-up confirmations and rewarded-ad rewards.
 * Other code reaches it through the lazily found UIInstance, and Update polls the game managers
 * each frame to redraw gold, diamonds, income, DPS, HP and progress bars and to run two timers:
 * the diamond-button cooldown and the fading tip. Button handlers change state in GameManager,
 * CharacterManager, GkManage or StageController and then redraw the texts they affect. Purchases
 * and diamond upgrades take two steps: a preview method opens a confirmation window, and its OK
 * button calls the real action back with the id captured when the window was built. Ad rewards
 * depend on adtype being set just before an ad is shown, because the completion callback branches
 * on it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Together;
/// <summary>
/// UI管理器
/// </summary>
[System.Serializable]
public class UiManger : MonoBehaviour
{
    /// <summary>
    /// Backing field for the lazy singleton; it stays null until UIInstance is first read.
    /// </summary>
    protected static UiManger uiinstance = null;

    /// <summary>
    /// Returns the scene's UiManger. It searches with FindObjectOfType only while the cache is
    /// null, which includes the case where the cached object was destroyed, because Unity's null
    /// check treats destroyed objects as null. It returns null if no UiManger exists.
    /// </summary>
    public static UiManger UIInstance
    {
        get
        {
            if (null == uiinstance)
            {
                uiinstance = FindObjectOfType(typeof(UiManger)) as UiManger;
            }

            return uiinstance;
        }
    }
    /// <summary>
    /// Callback type for the three-argument ConFirmationWindow. The OK button invokes it with the
    /// id captured when the window was built; ShopButton and UpFacilities(int) both match it.
    /// </summary>
    public delegate void Intqr(int nub);//二次确认带数值
    /// <summary>
    /// Callback type for the two-argument ConFirmationWindow; passing null makes the OK button only
    /// close the window.
    /// </summary>
    public delegate void voqr();//二次确认


    public GameObject EnemyHP;
    /// <summary>
    /// Filled in Start with EnemyHP and all its children in depth-first order, where index 0 is
    /// EnemyHP itself. DisplayEnemyHP reads the name and value texts at indices 3 and 4, so
    /// reordering the prefab's children shifts them.
    /// </summary>
    public Transform[] EnemyHPs;
    /// <summary>
    /// While this is null, Update looks for an object tagged Enemy each frame and starts drawing
    /// its HP once one is found.
    /// </summary>
    public GameObject atkEnemy;//攻击对象
    public GameObject goldtxt;
    public GameObject demotxt;
    public GameObject expointUi;//经验点进度条
    public GameObject exing;//退出市镇按钮
    public GameObject[] towning;//市镇功能界面
    public GameObject addgoldtxt;//数值while
    public Text dpstext;
    public Text exlvtxt;
    /// <summary>
    /// Facility texts in pairs: index 2n holds the effect and 2n+1 the upgrade cost of facility n
    /// (0 to 5), both written by UpdataFacilitiestext.
    /// </summary>
    public Text[] textui;
    public GameObject bottom;//底部功能
    /// <summary>
    /// Mirrors the town/battle switch; set it through Intown so the panels follow.
    /// </summary>
    [SerializeField]
    private bool intown = false;//对象状态
    /// <summary>
    /// Setting false hides every towning panel and shows exing; setting true does the reverse. The
    /// setter applies the panels even when the value does not change, so assigning the current
    /// value re-syncs them.
    /// </summary>
    public bool Intown
    {
        set
        {
            if (false == value)
            {
                foreach (GameObject go in towning)
                {
                    go.SetActive(false);
                }
                exing.SetActive(true);
            }
            if (true == value)
            {
                exing.SetActive(false);
                foreach (GameObject go in towning)
                {
                    go.SetActive(true);
                }
            }
            intown = value;
        }
        get
        {
            return intown;
        }
    }
    /// <summary>
    /// Indices 0 to 10 hold the name, the intro, and three rows (value, gold cost, increment) each
    /// for attack, hit interval and crit. RefreshCharer and UpAttributesC write them.
    /// </summary>
    public Text[] charertext;//角色界面
    [SerializeField]
    private bool inwindow = false;//对象状态
    public Transform window;//窗口
    /// <summary>
    /// The setter only toggles the window object; the bool is kept as a mirror for readers.
    /// </summary>
    public bool Inwindow
    {
        set
        {
            if (false == value)
            {
               window.gameObject.SetActive(false);
            }
            if (true == value)
            {
                window.gameObject.SetActive(true);
            }
            inwindow = value;
        }
        get
        {
            return inwindow;
        }
    }
    public Text[] itemnubui;//背包道具数量    

    //以下为战斗界面
    public GameObject Attributes;//属性栏
    public GameObject battlelist;//战斗关卡界面
    public Slider myhp;
    public Text myhpvalue;
    public Slider battlejdui;
    public Text battlename;
    /// <summary>
    /// Battle progress as a percentage with two decimals, written by BattleuiRefresh.
    /// </summary>
    public Text bjdmilion;
    public Text bettleitemnub;
    public GameObject battleingui;//战斗界面
    public GameObject exingui_2;//战斗界面退出按钮

    //强化按钮前显示等级的png
    public GameObject[] lvnub;

    //带信息的确认窗口
    public GameObject QRwindow;

    /// <summary>
    /// Result window state; write it through Jiesuan so that closing also clears the reward list.
    /// </summary>
    [SerializeField]
    private bool jiesuan = false;//对象状态
    public GameObject jiesuanwin;//结算界面
    public Transform itmehdlist;//背包获得道具列表
    /// <summary>
    /// Opening only shows the window; ItemjsAdd adds the reward entries separately. Closing
    /// destroys every child of itmehdlist before hiding the window.
    /// </summary>
    public bool Jiesuan
    {
        set
        {
            if (true == value)
            {
                jiesuanwin.SetActive(true);
            }
            if (false == value)
            {
                // Destroy is deferred to the end of the frame, so childCount stays constant during
                // this loop and each index still reaches a live child.
                for (int i = 0; i < itmehdlist.childCount; i++)//清除获得物品
                {
                    Destroy(itmehdlist.GetChild(i).gameObject);
                }
                jiesuanwin.SetActive(false);
            }
            jiesuan = value;
        }
        get
        {
            return jiesuan;
        }
    }
    public GameObject itemhdgo;//背包获得道具预制
    public GameObject itemstatus;
    public GameObject skillstatus;
    /// <summary>
    /// itemnub[i] shows item[i + 3]; ItemnubReTo refreshes them every frame.
    /// </summary>
    public Text[] itemnub;//道具库存量

    /// <summary>
    /// Seconds part of the diamond-button cooldown; Update counts it down while DmCD is set.
    /// </summary>
    public float dmtime2 = 0;
    public Text dmtimetext;//按钮冷却时间文本
    public Button dmbutton;//按钮
    [SerializeField]
    private bool dmCD = false;//CD状态
    /// <summary>
    /// True disables the diamond button and shows the countdown; false re-enables the button and
    /// hides the countdown. Both reset the timer to 5 minutes and 0 seconds, so every cooldown
    /// starts from full.
    /// </summary>
    public bool DmCD
    {
        set
        {
            if (  true == value)//钻石按钮交互检测
            {
                dmbutton.interactable=false;
                dmtimetext.gameObject.SetActive(true);
                dmtime2 = 0;
                dmtime1 = 5;
            }
            if (false == value)
            {
                dmbutton.interactable=true;
                dmtimetext.gameObject.SetActive(false);
                dmtime2 = 0;
                dmtime1 = 5;
            }
            dmCD = value;
        }
        get
        {
            return dmCD;
        }
    }
    /// <summary>
    /// Minutes part of the cooldown. DiamondButtonCD takes one off each time the seconds run out
    /// and ends the cooldown once this drops below zero.
    /// </summary>
    public float dmtime1 = 5;//按钮冷却时间_分
    public Text[] savebuttontext;//存档文本窗口
    /// <summary>
    /// Index 0 follows TalkManager.mstalkid and index 1 follows qtalkid; Update enables each button
    /// only while its list holds an id and only while in town.
    /// </summary>
    public Button[] talkbutton;//剧情交互
    public Text languagetext;





    public Text goldjian;//金币减少文本
    public GameObject itemlb;//商城中的道具列表
    public GameObject coupon;//优惠券
    public GameObject gift;//礼包
    public Text[] skilltext;//技能界面文本位置
    /// <summary>
    /// Selects which skill (1 to 3) the skill panel shows and SkillUpButton upgrades; SkillRE(id)
    /// changes it.
    /// </summary>
    public int skillid = 1;//技能ID
    public GameObject[] skihuan;//技能升级界面
    public Button shangcheng;

    //音乐
    public bool iffb = false;
    public AudioSource[] musicbfq;
    public Text musictex;

    /// <summary>
    /// Boss HP bar, filled by BossHpPlay from bossgo.
    /// </summary>
    public GameObject bosshpui;
    public GameObject bossgo;
    private bool bosshpnow = false;//状态
    /// <summary>
    /// Plain flag; the setter has no side effect.
    /// </summary>
    public bool Bosshpnow
    {
        set
        {
            bosshpnow = value;
        }
        get
        {
            return bosshpnow;
        }
    }
    

    /// <summary>
    /// Shop buttons in pairs: each even index is an offer, and the next odd index is the object
    /// ShopRE shows once that offer can no longer be bought.
    /// </summary>
    public GameObject[] shopbutton;
    /// <summary>
    /// Indices 0 to 6 are character portraits and 7 to 13 the voice markers set by RefreshCharer.
    /// Indices 14 to 19 are the markers CharWindosRe shows for characters met but not yet active.
    /// </summary>
    public GameObject[] charimag;
    /// <summary>
    /// Two-digit suffix of the selected character's McList key, so "01" selects "mc_01".
    /// RefreshCharer changes it only when that character is owned.
    /// </summary>
    public string mostr = "01";

    /// <summary>
    /// Becomes 1 after a revival ad has finished, so the next JxButton(1) revives without another
    /// ad. That revival resets it to 0.
    /// </summary>
    public int jixuid = 0;

    //提示文本
    public GameObject tishitex;//提示文本
    /// <summary>
    /// While true, Update counts tsjs down and hides tishitex when it reaches zero.
    /// </summary>
    public bool iftishi = false;//是否提示
    public float tsjs;//提示倒计时

    /// <summary>
    /// One highlight per battle group 0 to 5; ReBattleWindos enables only the current group's
    /// highlight.
    /// </summary>
    public GameObject[] battlehuan;

    public GameObject[] battlebutton;
    /// <summary>
    /// The battle group currently shown; ReBattleWindos uses it when called without an id.
    /// </summary>
    public int battleid = 0;
    public Text[] battletex;

    /// <summary>
    /// Chooses what OnAdComplete grants: 1 gives diamonds, 2 doubles the stage gold and 3 allows a
    /// revival. Other values grant nothing.
    /// </summary>
    public int adtype = 0;

    /// <summary>
    /// Set false before an ad plays and true on completion, so a failure callback that arrives
    /// after completion is ignored.
    /// </summary>
    public bool adend = false;//是否打断广告

    //cd转换
    public Image[] CDhuan;
    public GameObject[] cdjs;
    public AudioSource shotse;



    // Use this for initialization
    void Awake()
    {
       
    }
    // Use this for initialization
    void Start()
    {
        // The callbacks are registered here, so every ad shown later reports back to OnAdComplete
        // or OnAdRewardFailed.
        TGSDK.Initialize("YOUR_TGSDK_APP_ID");
        TGSDK.PreloadAd();//预加载广告
        TGSDK.AdCompleteCallback = OnAdComplete;//播放结束的回调
        TGSDK.AdRewardFailedCallback = OnAdRewardFailed;//播放失败的回调
        // Cached once; later changes to the hierarchy under EnemyHP are not picked up.
        EnemyHPs = EnemyHP.GetComponentsInChildren<Transform>();
        // Fills the texts of all six facilities (ids 0 to 5) before the first frame.
        for (int i = 0; i <= 5; i++)
        {
            UpdataFacilitiestext(i);
        }
        // mostr is "01" here, so the character panel opens on the first character; this call can
        // also play that character's talk line if chunlook allows.
        RefreshCharer(mostr);
        languagetext.text = GameManager.Gmanager.LocalizationString(GameManager.Gmanager.Gamelanguage.ToString());

        // Starts in town, which hides exing and shows the town panels.
        Intown = true;
        // A single call toggles the bottom bar once, so where it ends up depends on the bar's y
        // position in the scene.
        Bottombtn();
    }

    // Update is called once per frame
    void Update()
    {
        #region
        // Diamond cooldown: seconds are subtracted here, and DiamondButtonCD handles the minute
        // rollover and the text.
        if (dmCD)
        {
            dmtime2 -= Time.deltaTime;

            DiamondButtonCD();
        }
        // Unity reports a destroyed enemy as null, so a killed target is replaced by the next
        // object tagged Enemy on a following frame.
        if (atkEnemy!=null)
        {
            DisplayEnemyHP();//敌方血量
        }
        else
        {
            atkEnemy = GameObject.FindGameObjectWithTag("Enemy");
        }
        
        // "n0" adds group separators and drops decimals.
        goldtxt.GetComponent<Text>().text = GameManager.Gmanager.Gamegold.ToString("n0");
        demotxt.GetComponent<Text>().text = GameManager.Gmanager.Gamediamonds.ToString();
        // Out of battle the experience bar is drawn and in battle the HP and progress bars; a
        // frame never does both.
        if (!GkManage.GkInstance.Battle)
        {
            Expoint();
        }
        else
        {
            BattleuiRefresh();
        }

        // Both rates are recomputed from the active characters every frame; see AddGoldJiSuan and
        // ATKsJiSuan.
        addgoldtxt.GetComponent<Text>().text = "+<color=#FF9C08FF>"+AddGoldJiSuan().ToString("f1")+"G</color>/s";
        dpstext.text = "DPS: <color=#FF5656FF>" + ATKsJiSuan().ToString("f1") + "</color>/s";



        // Inventory texts are re-read every frame too, so item changes appear without an explicit
        // refresh.
        ItemnubReTo();

        //有剧情没看到就点亮剧情
        if (Intown)
        {
            // The talk buttons only update while in town; in battle they keep their last state.
            if (TalkManager.TKInstance.qtalkid.Count < 1)
            {
                talkbutton[1].interactable = false;
            }
            else
            {
                talkbutton[1].interactable = true;
            }

            if (TalkManager.TKInstance.mstalkid.Count < 1)
            {
                talkbutton[0].interactable = false;
            }
            else
            {
                talkbutton[0].interactable = true;
            }
        }
        #endregion
        // Tip timer started by ReTiShi. It hides the tip once its fade time has passed, and
        // resetting tsjs to 0 stops it going negative.
        if (iftishi)
        {
            tsjs -= Time.deltaTime;
            if (tsjs <= 0)
            {
                tishitex.SetActive(false);
                iftishi = false;
                tsjs = 0;
            }
        }
    }

    /// <summary>
    /// Rebuilds the battle-select list for one group of 20 stages. Group id covers stage ids
    /// id*20+1 to id*20+20, so id 2 lists 41 to 60, while the last group (5) takes every id from
    /// 101 up. Ids come from GkManage.BattIdList in its own order, and only ids present there get
    /// an entry.
    /// </summary>
    public void ReBattleWindos(int id = -1)
    {
        // -1 means redraw the group already shown.
        if (id==-1)
        {
            id = battleid;
        }
        // Assumes exactly six groups, so battlehuan, battlebutton and gkxs need at least six
        // entries. A group's button is shown only when gkxs marks it.
        for (int i = 0; i <= 5; i++)
        {
            battlehuan[i].SetActive(false);
            battlebutton[i].SetActive(StageController.Instance.gkxs[i]);
        }
        battlehuan[id].SetActive(true);

        battleid = id;
        battletex[0].text = GameManager.Gmanager.LocalizationString("ba0" + (id + 1));
        battletex[1].text = GameManager.Gmanager.LocalizationString("ba0" + (id + 1) + "mac");

        // Clears the previous entries before adding new ones; the old children are destroyed at
        // the end of the frame.
        foreach (Transform trans in battlelist.transform)
        {
            Destroy(trans.gameObject);
        }
        // Stage 0 is listed first in every group while zerobattle is set.
        if (StageController.Instance.zerobattle)//  第一关   这个判断是为了让升级进度从零开始
        {
            Battlestageadd(0);
        }

        // Group 5 has no upper bound, so all endless stages above 100 appear there.
        if (id == 5)//最后一大关间特殊判断，无限往后加关卡
        {
            foreach (int i in GkManage.GkInstance.BattIdList)
            {
                if (i >= (id * 20 + 1))
                {
                    Battlestageadd(i);
                }
                else
                {
                    continue;
                }
            }
        }
        else
        {
            foreach (int i in GkManage.GkInstance.BattIdList)
            {
                if (i >= (id * 20 + 1) && i < (id + 1) * 20 + 1)
                {
                    Battlestageadd(i);
                }
                else
                {
                    continue;
                }
            }
        }
    }



    /// <summary>
    /// Takes a slider value from 0 to 1: 0.35 shows "35" and sets the global volume to 0.35.
    /// </summary>
    public void SliderTest(float nub)
    {
        musictex.text=(nub*100).ToString("f0");//文本
        AudioListener.volume=nub;//修改游戏声音
    }

    /// <summary>
    /// 自动加金币计算
    /// </summary>
    /// <returns></returns>
    public double AddGoldJiSuan()
    {   
        // Sums gold per second over characters 0 to 6 that are active. Each earns Atkgold once per
        // hit interval mhit, so Atkgold 10 with mhit 0.5 adds 20. Keys are built as "mc_01" to
        // "mc_07".
        double mfl=0;
        for (int i = 0; i <= 6; i++)
        {
            if (CharacterManager.CmInstance.Cavate[i])
            {
                mfl+=GameManager.Gmanager.Atkgold / CharacterManager.CmInstance.McList["mc_0" + (i + 1)].mhit;
            }
        }
        return mfl;
    }
    /// <summary>
    /// Dps
    /// </summary>
    /// <returns></returns>
    public double ATKsJiSuan()
    {
        // Same loop as AddGoldJiSuan, but each active character adds matkl / mhit, its attack per
        // second: attack 30 at mhit 1.5 adds 20.
        double mfl = 0;
        for (int i = 0; i <= 6; i++)
        {
            if (CharacterManager.CmInstance.Cavate[i])
            {
               mfl += CharacterManager.CmInstance.McList["mc_0" + (i + 1)].matkl / CharacterManager.CmInstance.McList["mc_0" + (i + 1)].mhit;
            }
        }
        return mfl;
    }

    //角色窗口刷新
    public void CharWindosRe()
    {
        // Covers the six regular characters only; index 6 is handled after the loop.
        for (int i = 0; i <= 5; i++)
        {
            // The marker charimag[i + 14] shows when the character has been met (chunlook at least
            // 1) but is not active yet.
            if (TalkManager.TKInstance.chunlook[i]>=1&&!CharacterManager.CmInstance.Cavate[i])
            {
                charimag[i + 14].SetActive(true);//角色外面去见了显示
            }
            else
            {
                charimag[i + 14].SetActive(false);
            }
            //角色点那个按钮区
            if (CharacterManager.CmInstance.Cavate[i]&&charimag[i].GetComponent<Image>().sprite.name=="lockc")
            {
                // An active character whose slot still shows the "lockc" sprite gets the portrait
                // "pictures/mc" + i. An inactive one showing any other sprite is switched back to
                // "lockc". Sprites load only when this state changes.
                charimag[i].GetComponent<Image>().sprite = Resources.Load("pictures/mc"+i, typeof(Sprite)) as Sprite;
            }
            else if(!CharacterManager.CmInstance.Cavate[i]&& charimag[i].GetComponent<Image>().sprite.name != "lockc")
            {
                charimag[i].GetComponent<Image>().sprite = Resources.Load("pictures/lockc", typeof(Sprite)) as Sprite;
            }
        }
        //额外角色
        if (CharacterManager.CmInstance.Cavate[6] && charimag[6].GetComponent<Image>().sprite.name == "extra")
        {
            // The extra character's slot starts from the "extra" sprite instead of "lockc" and is
            // only ever swapped to its portrait here, never back.
            charimag[6].GetComponent<Image>().sprite = Resources.Load("pictures/mc6", typeof(Sprite)) as Sprite;
        }
        
    }

    /// <summary>
    /// 获得技能点
    /// </summary>
    /// <param name="id"></param>
    public void SkillUpButton(int id)
    {
        // The id goes straight to the StatusManager upgrade for the selected skill. SkillRE(0)
        // then redraws the same skill with its new values.
        switch (skillid)
        {
            case 1:
                StatusManager.SManager.UpSkill1(id);//当id==0更新数据
                break;
            case 2:
                StatusManager.SManager.UpSkill2(id);//当id==0更新数据
                break;
            case 3:
                StatusManager.SManager.UpSkill3(id);//当id==0更新数据
                break;
            default: break;
        }
        SkillRE(0);
    }
    /// <summary>
    /// 技能界面刷新
    /// </summary>
    /// <param name="id"></param>
    public void SkillRE(int id)
    {
        // id 0 keeps skillid and only rewrites the texts; ids 1 to 3 also switch the visible panel
        // to skihuan[id-1].
        if (id != 0)//获得数值
        {
            skillid = id;
            skihuan[0].SetActive(false);
            skihuan[1].SetActive(false);
            skihuan[2].SetActive(false);
            skihuan[id-1].SetActive(true);
        }
        // These hold localization keys and formatted numbers; they stay empty when skillid is not
        // 1, 2 or 3.
        string okname=string.Empty;//切换名称，常量
        string okinf=string.Empty;//切换信息，常量
        string[] okusecost = {string.Empty, string.Empty, string.Empty };//1
        string[] oknumcst = { string.Empty, string.Empty, string.Empty };//2
        switch (skillid)
        {
            case 1:
                okname = "oeder";
                okinf = "oederte";

                okusecost[0] = StatusManager.SManager.sk1Cost[0].ToString("n0") + "G";
                okusecost[1] = StatusManager.SManager.sk1Cost[1].ToString("n0") + "G";
                okusecost[2] = StatusManager.SManager.sk1Cost[2].ToString("n0") + "G";

                // Skill 1 shows a percentage increase in its first stat row, while skills 2 and 3
                // show damage there.
                oknumcst[0] = StatusManager.SManager.increase.ToString() + "%";
                oknumcst[1] = StatusManager.SManager.oederCD.ToString("F2") + "s";
                oknumcst[2] = StatusManager.SManager.sk1continued.ToString("f2") + "s";
                break;
            case 2:
                okname = "shooting";
                okinf = "shootingte";

                okusecost[0] = StatusManager.SManager.sk2Cost[0].ToString("n0") + "G";
                okusecost[1] = StatusManager.SManager.sk2Cost[1].ToString("n0") + "G";
                okusecost[2] = StatusManager.SManager.sk2Cost[2].ToString("n0") + "G";

                oknumcst[0] = StatusManager.SManager.skill2hurt.ToString("n0");
                oknumcst[1] = StatusManager.SManager.shootingCD.ToString("F2") + "s";
                oknumcst[2] = StatusManager.SManager.sk2continued.ToString("f2") + "s";
                break;
            case 3:
                okname = "bursts";
                okinf = "burstste";

                okusecost[0] = StatusManager.SManager.sk3Cost[0].ToString("n0") + "G";
                okusecost[1] = StatusManager.SManager.sk3Cost[1].ToString("n0") + "G";
                okusecost[2] = StatusManager.SManager.sk3Cost[2].ToString("n0") + "G";

                oknumcst[0] = StatusManager.SManager.skill3hurt.ToString("n0");
                oknumcst[1] = StatusManager.SManager.burstsCD.ToString("F2") + "s";
                oknumcst[2] = StatusManager.SManager.sk3continued.ToString("f2") + "s";
                break;
            default: break;
        }
        // skilltext layout: 0 is the name, 1 the description, 2 to 4 the three costs, and 5 to 7
        // the labelled damage, cooldown and duration.
        skilltext[0].text = GameManager.Gmanager.LocalizationString(okname);
        skilltext[1].text = GameManager.Gmanager.LocalizationString(okinf);
        skilltext[2].text = okusecost[0];
        skilltext[3].text = okusecost[1];
        skilltext[4].text = okusecost[2];
        skilltext[5].text = GameManager.Gmanager.LocalizationString("hunt")+" "+ oknumcst[0];
        skilltext[6].text = GameManager.Gmanager.LocalizationString("cd") + " " + oknumcst[1];
        skilltext[7].text = GameManager.Gmanager.LocalizationString("stime") + " " + oknumcst[2];
    }
    /// <summary>
    /// 商城购买
    /// </summary>
    /// <param name="id"></param>
	public void ShopButton(int id)
    {
		// Runs from the OK button of the window ShopTS opens, with the id ShopTS chose. -1 arrives
		// when diamonds were short and only shows the shortage message. Each purchase deducts
		// diamonds, shows the success message and redraws the shop through ShopRE.
		switch (id)
        {

            case -1:ConFirmationWindow(GameManager.Gmanager.LocalizationString("townupno3"), null);
                break;
            // One-time purchase: exCharacter makes ShopTS refuse a second buy and makes ShopRE
            // show the companion button.
            case 0:CharacterManager.CmInstance.Addarmchara(6);
                CharacterManager.CmInstance.exCharacter = true;
                GameManager.Gmanager.Gamediamonds-=510;//钻石消费
                ConFirmationWindow(GameManager.Gmanager.LocalizationString("gmcg"), null);
                ShopRE();
                break;//追加角色
            case 1:
                // The gift is added to the shop item list as a prefab instance. Its scale is reset
                // to 1 because SetParent keeps the world scale by default, which changes the local
                // scale under a UI parent.
                GameObject no1 = Instantiate(Resources.Load<GameObject>("Prefab/gift1"));
                no1.transform.SetParent(itemlb.transform);
                no1.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                GameManager.Gmanager.Gamediamonds -= 50;
                GameManager.Gmanager.buygift = true;
                ConFirmationWindow(GameManager.Gmanager.LocalizationString("gmcg"), null);
                ShopRE();
                break;//购买礼包
            case 2:
                // Adds one hour (3600 seconds) to DaitimeMax. The price dtmjg rises by 25 after
                // each buy, and ShopTS stops offering this once it reaches 600.
                GameManager.Gmanager.DaitimeMax += 3600;//每小时
                GameManager.Gmanager.Gamediamonds -= GameManager.Gmanager.dtmjg;//钻石消费
                GameManager.Gmanager.dtmjg += 25;//
                ConFirmationWindow(GameManager.Gmanager.LocalizationString("gmcg"), null);
                ShopRE();
                break;//购买每秒收入时长
            case 3:
                 // touchcz counts purchases and indexes this table, so the first buy sets
                 // touchtimeLv to 0.215 and the tenth to 0.09. ShopTS blocks buys once touchcz
                 // reaches 10, so only cases 0 to 9 occur.
                 switch (GkManage.GkInstance.touchcz)
                {
                    case 0: GkManage.GkInstance.touchtimeLv = 0.215f;
                        break;
                    case 1: GkManage.GkInstance.touchtimeLv = 0.19f;
                        break;
                    case 2: GkManage.GkInstance.touchtimeLv = 0.17f;
                        break;
                    case 3: GkManage.GkInstance.touchtimeLv = 0.15f;
                        break;
                    case 4: GkManage.GkInstance.touchtimeLv = 0.14f;
                        break;
                    case 5: GkManage.GkInstance.touchtimeLv = 0.13f;
                        break;
                    case 6: GkManage.GkInstance.touchtimeLv = 0.12f;
                        break;
                    case 7: GkManage.GkInstance.touchtimeLv = 0.11f;
                        break;
                    case 8: GkManage.GkInstance.touchtimeLv = 0.10f;
                        break;
                    case 9: GkManage.GkInstance.touchtimeLv = 0.09f;
                        break;
                }
                GkManage.GkInstance.touchcz += 1;
                // The price ttljg rises by 50 per purchase; ShopRE treats 550 or more as the end
                // of this offer.
                GameManager.Gmanager.Gamediamonds -= GkManage.GkInstance.ttljg;
                GkManage.GkInstance.ttljg += 50;//
                ConFirmationWindow(GameManager.Gmanager.LocalizationString("gmcg"), null);

                ShopRE();
                break;//购买触摸
            case 4:
                // Cases 4 to 7 each add one of item[3] to item[6] for 20 diamonds; ItemnubReTo
                // shows these in itemnub[0] to itemnub[3].
                GameManager.Gmanager.item[3]++;
                GameManager.Gmanager.Gamediamonds -= 20;
                ConFirmationWindow(GameManager.Gmanager.LocalizationString("gmcg"), null);
                ShopRE();
                break;
            case 5:
                GameManager.Gmanager.item[4]++;
                GameManager.Gmanager.Gamediamonds -= 20;
                ConFirmationWindow(GameManager.Gmanager.LocalizationString("gmcg"), null);
                ShopRE();
                break;
            case 6:
                GameManager.Gmanager.item[5]++;
                GameManager.Gmanager.Gamediamonds -= 20;
                ConFirmationWindow(GameManager.Gmanager.LocalizationString("gmcg"), null);
                ShopRE();
                break;
            case 7:
                GameManager.Gmanager.item[6]++;
                GameManager.Gmanager.Gamediamonds -= 20;
                ConFirmationWindow(GameManager.Gmanager.LocalizationString("gmcg"), null);
                ShopRE();
                break;
            case 8:
                GameManager.Gmanager.Gamegold += 100000;
                // The coupon entry is created only when the count is zero or below, and the count
                // is clamped to zero first. Repeated buys raise the count without adding duplicate
                // entries.
                if (GameManager.Gmanager.item[7] <=0)
                {
                    GameManager.Gmanager.item[7] = 0;
                    GameObject no = Instantiate(Resources.Load<GameObject>("Prefab/coupon1"));
                    no.transform.SetParent(itemlb.transform);
                    no.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                }
                GameManager.Gmanager.item[7]++;
                GameManager.Gmanager.Gamediamonds -= 100;
                ConFirmationWindow(GameManager.Gmanager.LocalizationString("gmcg"), null);
                ShopRE();
                break;//优惠礼包
            default:
                GameManager.Gmanager.Gamediamonds += 5000;//加测试钻石
                break;
        }
    }
    /// <summary>
    /// 还原优惠券与礼包购买
    /// </summary>
    /// <param name="id"></param>
    public void ReShopItem(int id)
    {
        // Recreates the gift (0) or coupon (1) entry in the shop list without charging; other ids
        // do nothing.
        switch (id)
        {
            case 0:
                GameObject no1 = Instantiate(Resources.Load<GameObject>("Prefab/gift1"));
                no1.transform.SetParent(itemlb.transform);
                no1.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                break;
            case 1:
                GameObject no = Instantiate(Resources.Load<GameObject>("Prefab/coupon1"));
                no.transform.SetParent(itemlb.transform);
                no.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// 购买金币时提示框
    /// </summary>
    /// <param name="id"></param>
    public void ShopTS(int id)
    {
        // Builds the confirmation for shop item id with its diamond cost xh, then hands id to
        // ShopButton through the window. An exhausted one-time or capped offer returns without
        // opening a window.
        int xh=0;//消费钻石数
        string text=string.Empty;//展示物品名称

        switch (id)
        {
            case 0:
                if (CharacterManager.CmInstance.exCharacter)
                {
                    return ;
                }
                else
                {
                    text = "exchar";
                    xh = 510;
                }
                break;
            case 1:
                if (GameManager.Gmanager.buygift)
                {
                    return;
                }
                else
                {
                    text = "gift";
                    xh = 50;
                }
                break;
            case 2:
                // The hourly-income offer closes once its price dtmjg reaches 600.
                if (GameManager.Gmanager.dtmjg>=600)
                {
                    return;
                }
                else
                {
                    text = "revenue";
                    xh = GameManager.Gmanager.dtmjg;
                }
                break;
            case 3:
                // At most ten touch upgrades, matching the table in ShopButton.
                if (GkManage.GkInstance.touchcz>=10)
                {
                    return;
                }
                else
                {
                    text = "touchlv";
                    xh = GkManage.GkInstance.ttljg;
                }
                break;
            case 4:
                text = "longxue";
                xh = 20;
                break;
            case 5:
                text = "airen";
                xh = 20;
                break;
            case 6:
                text = "baozhen";
                xh = 20;
                break;
            case 7:
                text = "zhencha";
                xh = 20;
                break;
            case 8:
                text = "gold";
                xh = 100;
                break;
            default:
                text = "demo";
                break;
        }

        // When diamonds are short the window still opens with the price, but its OK then runs
        // ShopButton(-1), which only reports the shortage.
        if (GameManager.Gmanager.Gamediamonds<xh)//钻石不足的判断
        {
            id = -1;
        }
        // The message is the localized prefix, the cost, the currency word, then the item name in
        // red followed by "x1?". For item 4 that is prefix + "20" + currency + the red longxue
        // name.
        text = GameManager.Gmanager.LocalizationString("recruit1") + xh + GameManager.Gmanager.LocalizationString("gm")+"<color=#FF5A5AFF><" + GameManager.Gmanager.LocalizationString(text) + ">x1</color>?";
        ConFirmationWindow(text,ShopButton,id);
    }


    /// <summary>
    /// 刷新商城界面
    /// </summary>
    public void ShopRE()
    {
        // Both chimes play on every refresh, so each purchase made through ShopButton sounds them.
        GkManage.GkInstance.bgm.PlayOneShot(Resources.Load("SE/fengling1") as AudioClip);
        GkManage.GkInstance.bgm.PlayOneShot(Resources.Load("SE/fengling2") as AudioClip);
        // For each limited offer, once it is used up the odd companion button is shown and the
        // even offer is moved to the end of its parent's child order.
        if (CharacterManager.CmInstance.exCharacter)
        {
            shopbutton[1].SetActive(true);
            shopbutton[0].transform.SetAsLastSibling();
        }
        else
        {
            shopbutton[1].SetActive(false);
        }
        if (GameManager.Gmanager.buygift)
        {
            shopbutton[3].SetActive(true);
            shopbutton[2].transform.SetAsLastSibling();
        }
        else
        {
            shopbutton[3].SetActive(false);
        }
        if (GameManager.Gmanager.dtmjg >= 600)
        {
            shopbutton[5].SetActive(true);
            shopbutton[4].transform.SetAsLastSibling();
        }
        else
        {
            shopbutton[5].SetActive(false);
        }
        if (GkManage.GkInstance.ttljg >= 550)
        {
            shopbutton[7].SetActive(true);
            shopbutton[6].transform.SetAsLastSibling();
        }
        else
        {
            shopbutton[7].SetActive(false);
        }
        // Prices and hours are redrawn even after their offers end. DaitimeMax is in seconds, so
        // 7200 shows "2 h".
        shopbutton[4].transform.GetChild(0).GetComponent<Text>().text= GameManager.Gmanager.dtmjg.ToString();
        shopbutton[4].transform.GetChild(1).GetComponent<Text>().text =( GameManager.Gmanager.DaitimeMax/3600).ToString()+" h";
        shopbutton[6].transform.GetChild(0).GetComponent<Text>().text = GkManage.GkInstance.ttljg.ToString();
        shopbutton[6].transform.GetChild(1).GetComponent<Text>().text= GkManage.GkInstance.TouchtimeLv.ToString()+ "s";
    }
    /// <summary>
    /// 减金币时文本消耗引用
    /// </summary>
    /// <param name="nub">减少数值</param>
    public void GoldjianText(long nub)
    {
        // Expects a positive amount: 2500 shows "-2,500" with the current culture's separators.
        goldjian.text="-"+nub.ToString("n0");
        // Setting alpha to 1 with zero duration restarts the fade first, so a second deduction
        // during the one-second fade shows fully again instead of continuing from half-faded.
        goldjian.CrossFadeAlpha(1, 0, true);
        goldjian.CrossFadeAlpha(0, 1, true);
    }
    /// <summary>
    /// 提示框
    /// </summary>
    /// <param name="tex">文本</param>
    /// <param name="xs">淡出时间,按实数计算</param>
    /// <param name="zhuanhuan">是否查询翻译</param>
    public void ReTiShi(string tex,float xs=3,bool zhuanhuan=true)
    {
        // The image and text fade over xs seconds while Update counts tsjs down from xs to
        // deactivate the tip, so both end together. With zhuanhuan true, tex is a localization
        // key; with false it is shown as given.
        tishitex.SetActive(true);
        if (zhuanhuan)
        {
            tishitex.transform.GetChild(0).GetComponent<Text>().text = GameManager.Gmanager.LocalizationString(tex);
        }
        else
        {
            tishitex.transform.GetChild(0).GetComponent<Text>().text = tex; 
        }
        tishitex.GetComponent<Image>().CrossFadeAlpha(1, 0, true);
        tishitex.transform.GetChild(0).GetComponent<Text>().CrossFadeAlpha(1, 0, true);
        tishitex.GetComponent<Image>().CrossFadeAlpha(0, xs, true);
        tishitex.transform.GetChild(0).GetComponent<Text>().CrossFadeAlpha(0, xs, true);
        tsjs = xs;
        iftishi = true;
    }
    /// <summary>
    /// 游戏语言转换
    /// </summary>
    /// <param name="add">设置转换的语言方向 true为正向，false为反向</param>
    public void LanguageSwitch(bool add)
    {
        
        if (add)
        {
            // Cycles through two languages, values 0 and 1. Past either end it wraps to the
            // other one, so both directions end up as a two-way toggle.
            if ((int)GameManager.Gmanager.Gamelanguage >= 1)
            {
                GameManager.Gmanager.Gamelanguage = GameManager.Language.ch;
            }
            else
            {
                GameManager.Gmanager.Gamelanguage += 1;
            }
        }
        else
        {
            if ((int)GameManager.Gmanager.Gamelanguage <= 0)
            {
                GameManager.Gmanager.Gamelanguage = GameManager.Language.en;
            }
            else
            {
                GameManager.Gmanager.Gamelanguage -= 1;
            }
        }
        // After switching, every language-dependent part is redrawn: the language label, the six
        // facility texts, the character panel (reset to "01") and the save-slot labels, without
        // reloading the saves.
        languagetext.text = GameManager.Gmanager.LocalizationString(GameManager.Gmanager.Gamelanguage.ToString());
        for (int i = 0; i <= 5; i++)
        {
            UpdataFacilitiestext(i);
        }
        RefreshCharer("01");
        ReSaveLan(false);
    }
    /// <summary>
    /// 存档语言转换
    /// </summary>
    /// <param name="re">是否需要刷新存档列表</param>
    public void ReSaveLan(bool re)
    {
        // re true reloads the save data before the three slot labels are drawn; re false only
        // re-translates them.
        if (re)
        {
            GameManager.Gmanager.SaveDataLoad();
        }
        for (int i = 0; i <= 2; i++)
        {
            if (GameManager.Gmanager.save[i] !=null)
            {
                // A slot with data shows setg and savetime; a null or empty slot shows the
                // localized "nofile" text.
                if (GameManager.Gmanager.save[i].setg != null || GameManager.Gmanager.save[i].savename != string.Empty)
                    savebuttontext[i].text = GameManager.Gmanager.LocalizationString("file") + (i + 1)
                        + "  " + GameManager.Gmanager.save[i].setg + "  " + GameManager.Gmanager.save[i].savetime;
                else
                    savebuttontext[i].text = GameManager.Gmanager.LocalizationString("file") + (i + 1)+ "     "
                        + GameManager.Gmanager.LocalizationString("nofile");
            }
            else
            {
                savebuttontext[i].text = GameManager.Gmanager.LocalizationString("file") + (i + 1) + "     "
                        + GameManager.Gmanager.LocalizationString("nofile");
            }
        }
    }
    /// <summary>
    /// 点击存档时候的操作
    /// </summary>
    public void SaveButtonType(int type)
    {
        GameManager.Gmanager.SaveDataPanduan(type);
    }
    /// <summary>
    /// 点了读取或储存时，获得该文件的id
    /// </summary>
    /// <param name="id"></param>
    public void Saveidset(int id)
    {
        GameManager.Gmanager.saveid = id;
    }
    /// <summary>
    /// 准备看广告领钻石
    /// </summary>
    public void AdvertisingDiamond()
    {
        // If an ad can be shown, adtype 1 marks it as the diamond ad, so OnAdComplete grants 20
        // diamonds and starts the button cooldown. Otherwise a notice window opens.
        if (TGSDK.CouldShowAd("YOUR_AD_SCENE_ID"))
        {
            //可以显示广告
            TGSDK.ShowAd("YOUR_AD_SCENE_ID");//显示指定广告位的激励式视频广告
            adend = false;
            adtype = 1;
        }
        else
        {
            ConFirmationWindow(GameManager.Gmanager.LocalizationString("ggxhbl"), null);
        }
    }
    /// <summary>
    /// 看完广告的回调
    /// </summary>
    /// <param name="ret"></param>
    public void OnAdComplete(string ret)
    {
        //ret对应为success，可以发放奖励
        adend = true;
        // Grants the reward chosen by adtype. adtype is not cleared here, so it keeps its value
        // until the next ad or a failure.
        switch (adtype)
        {
            case 1:
                // Diamond ad: 20 diamonds, then DmCD starts the five-minute button cooldown.
                ConFirmationWindow(GameManager.Gmanager.LocalizationString("get")+" "+ GameManager.Gmanager.LocalizationString("demo") + "x20.", null);
                GameManager.Gmanager.Gamediamonds += 20;
                DmCD = true;
                break;
            case 2:
                // Gold-double ad: adds goldnublj a second time, appends the bonus to the result
                // window's gold text (child 7) and hides the double button (child 12).
                Text jstext = jiesuanwin.transform.GetChild(7).GetComponent<Text>();
                jstext.text += "+" + StageController.Instance.goldnublj +GameManager.Gmanager.LocalizationString("jcfb");
                GameManager.Gmanager.Gamegold += StageController.Instance.goldnublj;
                jiesuanwin.transform.GetChild(12).gameObject.SetActive(false);//隐藏按钮

                iffb = false;
                break;
            case 3:
                // Revival ad: grants nothing yet; jixuid 1 lets the next continue press revive.
                ConFirmationWindow(GameManager.Gmanager.LocalizationString("fhts"), null);
                jixuid =1;
                break;
            default:
                break;
        }
        
    }
    /// <summary>
    /// 广告播放失败猜测回调方法
    /// </summary>
    /// <param name="error"></param>
    public void OnAdRewardFailed(string error)
    {
        // A failure after a completed ad is ignored. Otherwise the pending reward is dropped and
        // the gold-double lock is released.
        if (adend)
        {
            return;
        }
        iffb = false;//广告播放失败之后要把判定恢复原始
        adtype =0;
        ConFirmationWindow(GameManager.Gmanager.LocalizationString("adlost"), null);
    }


    /// <summary>
    /// Called each frame during the cooldown. When the seconds reach 0, a minute is taken off and
    /// the seconds restart at 59.9. Trace: DmCD sets 5 and 0, the first frame rolls over to 4 and
    /// 59.9, and the cooldown ends when minutes fall to -1, about five rolls of 59.9 s later.
    /// </summary>
    public void DiamondButtonCD()
    {
        if (dmtime2 <= 0)
        {
            dmtime1 -= 1;
            dmtime2 = 60f-0.1f;
            if (dmtime1 <0)//时间小于0以后完全恢复
            {
                DmCD = false;
            }
        }
        // "F0" rounds, so 59.9 seconds displays as 60, giving "4:60" right after a roll.
        dmtimetext.text = dmtime1.ToString("F0") + ":" + dmtime2.ToString("F0");
    }




    /// <summary>
    /// 添加道具undi
    /// </summary>
    /// <param name="id"></param>
    public void ItemjsAdd(int id)
    {
        // Ids 0 to 6 map to item names. Any other id gets the literal "null" label but still
        // produces an entry with icon "itemicon/" + id.
        string bb;// 获得道具文本
        switch (id)
        {
            case 0:
                bb = GameManager.Gmanager.LocalizationString("metal");
                break;
            case 1:
                bb = GameManager.Gmanager.LocalizationString("energy");
                break;
            case 2:
                bb = GameManager.Gmanager.LocalizationString("bulletin");
                break;
            case 3:
                bb = GameManager.Gmanager.LocalizationString("longxue");
                break;
            case 4:
                bb = GameManager.Gmanager.LocalizationString("airen");
                break;
            case 5:
                bb = GameManager.Gmanager.LocalizationString("baozhen");
                break;
            case 6:
                bb = GameManager.Gmanager.LocalizationString("zhencha");
                break;
            default:
                bb = "null";
                break;
        }
        // Each call adds one entry with count "1" to the result list; setting Jiesuan to false
        // clears them.
        GameObject hegameo = Instantiate(itemhdgo);//加道具界面
        hegameo.transform.SetParent(itmehdlist);
        hegameo.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);

        hegameo.transform.GetChild(1).GetComponent<Image>().sprite = Resources.Load("itemicon/" + id, typeof(Sprite)) as Sprite;
        hegameo.transform.GetChild(2).GetComponent<Text>().text = bb;
        hegameo.transform.GetChild(3).GetComponent<Text>().text = "1";
    }

    /// <summary>
    /// 战斗失败时跳转按钮
    /// </summary>
    public void JxButton(int type)
    {
        // type 1 is the ad-gated revival and type 2 the 10-diamond one. Both refill HP, unfreeze
        // the game and close the result window.
        switch (type)
        {
            case 1:
                // Without a watched ad, this tries to show one with adtype 3; OnAdComplete then
                // sets jixuid so the next press revives.
                if (jixuid == 0)
                {
                    if (TGSDK.CouldShowAd("YOUR_AD_SCENE_ID"))
                    {
                        //可以显示广告
                        TGSDK.ShowAd("YOUR_AD_SCENE_ID");//显示指定广告位的激励式视频广告
                        adend = false;
                        adtype = 3;
                    }
                    else
                    {
                        ConFirmationWindow(GameManager.Gmanager.LocalizationString("ggxhbl"), null);
                    }
                    
                }
                else
                {
                    // Revival: each boss is set to x = 6.5, other enemies are pushed 1 unit right,
                    // and enemies without battleadd are destroyed. Then HP refills, one revive
                    // (fuhuo) is spent, and jixuid resets so the next revival needs a new ad.
                    GameObject[] boss = GameObject.FindGameObjectsWithTag("Enemy");
                    for (int i = 0; i < boss.Length; i++)
                    {
                        if (boss[i].GetComponent<Enemy>().bosstag)
                        {
                            boss[i].transform.localPosition = new Vector3(6.5f, boss[i].transform.localPosition.y, boss[i].transform.localPosition.z);
                        }
                        else
                        {
                        boss[i].transform.localPosition = new Vector3(boss[i].transform.localPosition.x+1, boss[i].transform.localPosition.y, boss[i].transform.localPosition.z);
                        }
                        if (!boss[i].GetComponent<Enemy>().battleadd)
                        {
                            Destroy(boss[i].gameObject);
                        }
                    }
                    GameManager.Gmanager.hpnow = GameManager.Gmanager.MyHP;
                    StageController.Instance.fuhuo--;
                    GkManage.GkInstance.Theworld = false;
                    Jiesuan = false;
                    jixuid = 0;
                }
                break;
            case 2:
                // The diamond revival does not spend fuhuo and moves only bosses; other enemies
                // stay where they are.
                if (GameManager.Gmanager.Gamediamonds<10)
                {
                    ConFirmationWindow(GameManager.Gmanager.LocalizationString("townupno3"), null);
                }
                else
                {
                    GameManager.Gmanager.Gamediamonds -= 10;
                    GameObject[] boss = GameObject.FindGameObjectsWithTag("Enemy");
                    for (int i = 0; i < boss.Length; i++)
                    {
                        if (boss[i].GetComponent<Enemy>().bosstag)
                        {
                            boss[i].transform.localPosition = new Vector3(6.5f, boss[i].transform.localPosition.y, boss[i].transform.localPosition.z);
                        }
                    }
                    GameManager.Gmanager.hpnow = GameManager.Gmanager.MyHP;
                    GkManage.GkInstance.Theworld = false;
                    Jiesuan = false;
                }
                break;
            default: break;
        }
    }


    /// <summary>
    /// 金币翻倍
    /// </summary>
    public void JbFanBei()
    {
        // iffb is set when the double ad starts, so pressing again during the ad does nothing;
        // OnAdComplete or a failure clears it.
        if (iffb)
        {
            return;
        }
        if (TGSDK.CouldShowAd("YOUR_AD_SCENE_ID"))
        {
            //可以显示广告
            TGSDK.ShowAd("YOUR_AD_SCENE_ID");//显示指定广告位的激励式视频广告
            adend = false;
            adtype = 2;
            iffb = true;
        }
        else
        {
            ConFirmationWindow(GameManager.Gmanager.LocalizationString("ggxhbl"), null);
        }
    }
    /// <summary>
    /// 结算
    /// </summary>
    /// <param name="victor">战斗胜利状态</param>
    public void Clearing(bool victor)
    {
        // Theworld true freezes the game while the result window is open; JxButton clears it again
        // on revival.
        GkManage.GkInstance.Theworld = true;
        Jiesuan = true;
        if (victor)
        {
            // Victory clears the gold-double lock and shows the double button (child 12). Children
            // 10 and 11, the revival count and its button, are hidden.
            iffb = false;
            jiesuanwin.transform.GetChild(1).GetChild(0).GetComponent<Text>().text = GameManager.Gmanager.LocalizationString("wpdl");//胜利
            jiesuanwin.transform.GetChild(3).gameObject.SetActive(false);
            jiesuanwin.transform.GetChild(4).gameObject.SetActive(true);
            jiesuanwin.transform.GetChild(10).gameObject.SetActive(false);
            jiesuanwin.transform.GetChild(11).gameObject.SetActive(false);//复活次数文本不显示
            jiesuanwin.transform.GetChild(7).GetComponent<Text>().text = StageController.Instance.goldnublj.ToString();//金币文本
            jiesuanwin.transform.GetChild(8).GetComponent<Text>().text = "0";//钻石文本
            jiesuanwin.transform.GetChild(12).gameObject.SetActive(true);//显示按钮

        }
        else
        {
            // Defeat shows the gold as "00" and puts the remaining revives on the revive button
            // (child 11), which is disabled once fuhuo reaches 0.
            jiesuanwin.transform.GetChild(1).GetChild(0).GetComponent<Text>().text = GameManager.Gmanager.LocalizationString("sfzsbdskjxtz");//失败
            jiesuanwin.transform.GetChild(3).gameObject.SetActive(true);
            jiesuanwin.transform.GetChild(4).gameObject.SetActive(false);
            jiesuanwin.transform.GetChild(7).GetComponent<Text>().text ="00";
            jiesuanwin.transform.GetChild(8).GetComponent<Text>().text = "0";
            jiesuanwin.transform.GetChild(10).gameObject.SetActive(true);
            jiesuanwin.transform.GetChild(11).gameObject.SetActive(true);
            jiesuanwin.transform.GetChild(12).gameObject.SetActive(false);//隐藏按钮
            jiesuanwin.transform.GetChild(11).GetChild(0).GetComponent<Text>().text = GameManager.Gmanager.LocalizationString("jxtz")+StageController.Instance.fuhuo;
            if (StageController.Instance.fuhuo<=0)
            {
                jiesuanwin.transform.GetChild(11).GetComponent<Button>().interactable = false;
            }
            else
            {
                jiesuanwin.transform.GetChild(11).GetComponent<Button>().interactable = true;
            }
        }
    }


    /// <summary>
    /// 二次确认窗口1
    /// </summary>
    /// <param name="text">参数（信息文本）</param>
    public bool ConFirmationWindow(string text, voqr voqr = null)
    {
        // Each call creates a new window under this object, centered at scale 1, so several calls
        // stack several windows. Child 2 is OK, child 3 cancel and child 4 the message. It always
        // returns false.
        GameObject qrwindow = Instantiate(QRwindow);//二次确认窗口出现
        qrwindow.transform.SetParent(transform);
        qrwindow.GetComponent<RectTransform>().localPosition = new Vector3(0, 0, 0);
        qrwindow.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
        qrwindow.transform.GetChild(3).GetComponent<Button>().onClick.AddListener(delegate ()
        {
            //cancel
            Destroy(qrwindow.gameObject);
            // Cancel in this overload also sets GkManage.qrout; the numbered overload's cancel
            // does not.
            GkManage.GkInstance.qrout = true;
        });
        if (voqr != null)//根据输入情况确定执行方法
        {
            qrwindow.transform.GetChild(2).GetComponent<Button>().onClick.AddListener(delegate ()
            {
                //确定按钮
                voqr();
                Destroy(qrwindow.gameObject);
            });
        }
        else
        {
            qrwindow.transform.GetChild(2).GetComponent<Button>().onClick.AddListener(delegate ()
            {
                Destroy(qrwindow.gameObject);//确定按钮
            });
        }
        qrwindow.transform.GetChild(4).GetComponent<Text>().text = text;//确认界面文本框
        return false;
    }
    /// <summary>
    /// 二次确认窗口2,带消耗金币（商城）
    /// </summary>
    /// <param name="text">文本</param>
    /// <param name="intqr">数值</param>
    /// <param name="nub">数值</param>
    public bool ConFirmationWindow(string text, Intqr intqr, int nub)
    {
        // nub is captured when the window is built, so OK calls intqr with that value even if the
        // caller's variable changes later. Cancel closes the window without calling back.
        GameObject qrwindow = Instantiate(QRwindow);
        qrwindow.transform.SetParent(transform);
        qrwindow.GetComponent<RectTransform>().localPosition = new Vector3(0, 0, 0);
        qrwindow.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
        qrwindow.transform.GetChild(3).GetComponent<Button>().onClick.AddListener(delegate ()
        {
            //取消按钮
            Destroy(qrwindow.gameObject);
        });
        qrwindow.transform.GetChild(2).GetComponent<Button>().onClick.AddListener(delegate ()
        {
            //确定按钮
            intqr(nub);
            Destroy(qrwindow.gameObject);
        });
        qrwindow.transform.GetChild(4).GetComponent<Text>().text = text;

        return false;
    }


    /// <summary>
    /// 战斗状态下界面信息刷新
    /// </summary>
    public void BattleuiRefresh()
    {
        //玩家血条血量
        myhp.value = GameManager.Gmanager.hpnow / (float)GameManager.Gmanager.MyHP;
        // The HP ratio above is computed in float, so 50 of 200 HP fills the slider to 0.25.
        myhpvalue.text = GameManager.Gmanager.hpnow.ToString();

        //战斗进度
        battlejdui.value=(float)GkManage.GkInstance.BattleJD / GkManage.GkInstance.battleMax;
        // battlejdui.value was computed with a float cast, so progress 30 of 120 gives 0.25 and
        // this shows "25.00%".
        bjdmilion.text = (battlejdui.value * 100).ToString("f2")+"%";
        bettleitemnub.text=GkManage.GkInstance.eitemAdd.ToString();
    }


    /// <summary>
    /// 战斗关卡添加
    /// </summary>
    /// <param name="lvid">战斗界面上的关卡ID</param>
    public void Battlestageadd(int lvid)
    {
        // Ids above 100 are endless stages with no entry in stagelist. They are labelled with the
        // offset id-100, so 105 shows as 5.
        if (lvid>100)//无尽模式的数据
        {
            // Endless entry: the name is the "InnerSenses" text plus the offset, while the level
            // label shows the raw id. Child 3 calls ClearPanDuan; child 4 calls BattleSelect and
            // then sets GkManage.Battle, in the order the listeners were added.
            GameObject heb = Instantiate(Attributes);
            heb.transform.SetParent(battlelist.transform);
            heb.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            heb.name = lvid.ToString();
            heb.transform.GetChild(1).GetComponent<Text>().text =GameManager.Gmanager.LocalizationString("InnerSenses")+(lvid-100).ToString();
            heb.transform.GetChild(2).GetComponent<Text>().text = "LV" + lvid.ToString();
            heb.transform.GetChild(3).GetComponent<Button>().onClick.AddListener(delegate ()
            {
                StageController.Instance.ClearPanDuan(lvid);
            });
            heb.transform.GetChild(4).GetComponent<Button>().onClick.AddListener(delegate ()
            {
                StageController.Instance.BattleSelect(lvid);
            });
            heb.transform.GetChild(4).GetComponent<Button>().onClick.AddListener(delegate ()
            {//时间冻结
                GkManage.GkInstance.Battle = true;
            });
        }
        else {
            // Regular stage: the name and level come from the stagelist row for lvid, which must
            // exist. lvid is captured per call, so each entry's buttons keep their own stage.
            GameObject heb = Instantiate(Attributes);
            heb.transform.SetParent(battlelist.transform);
            heb.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            heb.name = lvid.ToString();
            heb.transform.GetChild(1).GetComponent<Text>().text = GameManager.Gmanager.LocalizationString(StageController.Instance.stagelist[lvid]["name"].ToString());
            heb.transform.GetChild(2).GetComponent<Text>().text = "LV" + StageController.Instance.stagelist[lvid]["lvid"].ToString();
            heb.transform.GetChild(3).GetComponent<Button>().onClick.AddListener(delegate ()
            {
                StageController.Instance.ClearPanDuan(lvid);
            });
            heb.transform.GetChild(4).GetComponent<Button>().onClick.AddListener(delegate ()
            {
                StageController.Instance.BattleSelect(lvid);
            });
            heb.transform.GetChild(4).GetComponent<Button>().onClick.AddListener(delegate ()
            {//时间冻结
                GkManage.GkInstance.Battle = true;
            });
        }
        ;
    }

    /// <summary>
    /// 角色界面Ifo刷新
    /// </summary>
    /// <param name="monub">角色Id/string</param>
    public void RefreshCharer(string monub)
    {

        // monub is a two-digit suffix, so "03" parses to 3; chunlook and Cavate are indexed with
        // id1 - 1.
        int id1 = int.Parse(monub);//id转为int类型
        if (TalkManager.TKInstance.chunlook[id1 - 1] >= 1)//文本预加载
        {
            // For characters 2 to 6, chunlook of exactly 1 plays a talk line and 2 or more
            // triggers that character's event instead. Characters 1 and 7 play nothing here.
            switch (id1)
            {
                case 2:
                    if (TalkManager.TKInstance.chunlook[id1 - 1] >= 2)
                    {
                        TalkManager.TKInstance.Tevent(2);
                    }
                    else
                    {
                        TalkManager.TKInstance.TalkInPlay("ts_4");
                    }
                    break;
                case 3:
                    if (TalkManager.TKInstance.chunlook[id1 - 1] >= 2)
                    {
                        TalkManager.TKInstance.Tevent(5);
                    }
                    else
                    {
                        TalkManager.TKInstance.TalkInPlay("ts_5");
                    }
                    break;
                case 4:
                    if (TalkManager.TKInstance.chunlook[id1 - 1] >= 2)
                    {
                        TalkManager.TKInstance.Tevent(8);
                    }
                    else
                    {
                        TalkManager.TKInstance.TalkInPlay("zx_5");
                    }
                    break;
                case 5:
                    if (TalkManager.TKInstance.chunlook[id1 - 1] >= 2)
                    {
                        TalkManager.TKInstance.Tevent(9);
                    }
                    else
                    {
                        TalkManager.TKInstance.TalkInPlay("zx_7");
                    }
                    break;
                case 6:
                    if (TalkManager.TKInstance.chunlook[id1 - 1] >= 2)
                    {
                        TalkManager.TKInstance.Tevent(10);
                    }
                    else
                    {
                        TalkManager.TKInstance.TalkInPlay("zx_14");
                    }
                    break;
            }
        }
        // An unowned character stops here without changing mostr or the panel; for character 7 the
        // shop button is clicked instead.
        if (!CharacterManager.CmInstance.Cavate[id1 - 1])//是否有该人物
        {
            if ((id1 - 1) == 6)
            {
                shangcheng.onClick.Invoke();//没有额外人物角色时调用商城
            }
           
            return;
        }
        // Exactly one of markers 7 to 13 stays on, at id1 + 6, so character 3 lights charimag[9].
        for (int i = 7; i <= 13; i++)//清除所有的语音播放标记
        {
            charimag[i].SetActive(false);
        }
        charimag[id1 + 6].SetActive(true);//播放语音
        mostr = monub;
        MoCharacter mc = CharacterManager.CmInstance.McList["mc_" + mostr];
        charertext[0].text = GameManager.Gmanager.LocalizationString(mc.name);
        charertext[1].text = GameManager.Gmanager.LocalizationString("mcin" + mc.mint);
        charertext[2].text = GameManager.Gmanager.LocalizationString("atk")+"  " + mc.matkl;
        charertext[3].text = mc.gatkl.ToString("N0") + "G";
        charertext[4].text = "+" + mc.zatkl;
        charertext[5].text = GameManager.Gmanager.LocalizationString("hit")+"  " + mc.mhit.ToString("f4")+"s";
        charertext[6].text = mc.ghitl.ToString("N0") + "G";
        charertext[7].text = mc.zhit.ToString("f4");
        // The P format multiplies by 100, so mcrt is divided by 100 first to print it as its own
        // percent figure.
        charertext[8].text =GameManager.Gmanager.LocalizationString("crt")+ "  " + string.Format("{0:P}", mc.mcrt / 100);
        charertext[9].text = mc.gcrtl.ToString("N0") + "G";
        charertext[10].text = "+" + mc.zcrt.ToString("f2");
    }
    /// <summary>
    /// 角色界面升级按钮
    /// </summary>
    /// <param name="nub">1为攻击力，2为攻击速度，3为暴击几率</param>
    public void UpAttributesC(int nub)
    {
        // Upgrades the selected character (mostr) through the static CharacterManager method and
        // rewrites only that stat's three texts; other ids do nothing.
        MoCharacter mc = CharacterManager.CmInstance.McList["mc_" + mostr];
        switch (nub)
        {
            case 1:
                CharacterManager.Upatk_gold("mc_" + mostr);
                charertext[2].text = GameManager.Gmanager.LocalizationString("atk")+"  " + mc.matkl;
                charertext[3].text = mc.gatkl.ToString("N0") + "G";
                charertext[4].text = "+" + mc.zatkl;
                break;
            case 2:
                CharacterManager.Uphit_gold("mc_" + mostr);
                charertext[5].text = GameManager.Gmanager.LocalizationString("hit")+"  " + mc.mhit.ToString("f4")+"s";
                charertext[6].text = mc.ghitl.ToString("N0") + "G";
                charertext[7].text = mc.zhit.ToString("f4");
                break;
            case 3:
                CharacterManager.Upcrt_gold("mc_" + mostr);
                charertext[8].text = GameManager.Gmanager.LocalizationString("crt")+"  " +string.Format("{0:P}", mc.mcrt / 100);
                charertext[9].text =mc.gcrtl.ToString("N0") + "G";
                charertext[10].text = "+" + mc.zcrt.ToString("f2");
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 打开窗口
    /// </summary>
    /// <param name="wgb">界面对象</param>
    public void OpenWindow(GameObject wgb)
    {
        // Only active children are listed, because GetComponentsInChildren skips inactive ones by
        // default. Each one tagged "window" is hidden before wgb is shown, so one window stays
        // open at a time; wgb is shown whatever its tag.
        Transform[] jiek = window.GetComponentsInChildren<Transform>();
        foreach (Transform wg in jiek)
        {
            if (wg.tag == "window")
            {
                wg.gameObject.SetActive(false);
            }
        }
        wgb.SetActive(true);
    }

    /// <summary>
    /// 市镇设施升级按钮
    /// </summary>
    /// <param name="nub"></param>
    public void UpFacilitiesButton(int nub)
    {
        // With enough gold the facility upgrades at once; otherwise a diamond offer opens whose OK
        // calls UpFacilities(nub + 6).
        if (GameManager.Gmanager.TownUpPanduan(nub))//金币足够升级时直接升级
        {
            UpFacilities(nub);
        }
        else
        {
            //如果是钻石引用二次确认
            int lv;
            switch (nub)
            {
                case 0: lv = GameManager.Gmanager.commandlv; break;
                case 1: lv = GameManager.Gmanager.treasurylv;break;
                case 2: lv = GameManager.Gmanager.combatlaboratorylv;break;
                case 3: lv = GameManager.Gmanager.administrativelv;break;
                case 4: lv = GameManager.Gmanager.radarlv;break;
                case 5: lv = GameManager.Gmanager.alchemylv;break;
                default: lv = 0; break;
            }
            // Diamond price is 4 per started 50 levels, using integer division: level 49 costs 4
            // and level 120 costs (1 + 2) * 4 = 12.
            lv = (1 + lv / 50) * 4;
            // UpFacilities(int) matches Intqr, so the one-argument overload handles nub + 6 in its
            // default branch.
            ConFirmationWindow(GameManager.Gmanager.LocalizationString("townupno1") + lv+ GameManager.Gmanager.LocalizationString("townupno2"),UpFacilities,nub+6);
        }
    }
    /// <summary>
    /// 用钻石强制升级
    /// </summary>
    /// <param name="nub"></param>
    /// <param name="dmup"></param>
    public void UpFacilities(int nub,bool dmup)
    {
        // Same routing as UpFacilities(int), but passes dmup to the GameManager upgrade; the
        // default branch of either overload calls this with dmup true after diamonds are paid.
        switch (nub)
        {
            case 0:
                GameManager.Gmanager.UpCommandlv(dmup);
                UpdataFacilitiestext(0);
                Townlvnub(GameManager.Gmanager.commandlv, transform.Find("TownUI/CommandCenter/lv"));
                break;
            case 1:
                GameManager.Gmanager.UpTreasurylv(dmup);
                UpdataFacilitiestext(1);
                Townlvnub(GameManager.Gmanager.treasurylv, transform.Find("TownUI/Treasury/lv"));
                break;
            case 2:
                GameManager.Gmanager.UpCombatlaboratorylv(dmup);
                UpdataFacilitiestext(2);
                Townlvnub(GameManager.Gmanager.combatlaboratorylv, transform.Find("TownUI/CombatLabor/lv"));
                break;
            case 3:
                GameManager.Gmanager.UpAdministrativelv(dmup);
                UpdataFacilitiestext(3);
                Townlvnub(GameManager.Gmanager.administrativelv, transform.Find("TownUI/Government/lv"));
                break;
            case 4:
                GameManager.Gmanager.UpRadarlv(dmup);
                UpdataFacilitiestext(4);
                Townlvnub(GameManager.Gmanager.radarlv, transform.Find("TownUI/CentralRadar/lv"));
                break;
            case 5:
                GameManager.Gmanager.UpAlchemylv(dmup);
                UpdataFacilitiestext(5);
                Townlvnub(GameManager.Gmanager.alchemylv, transform.Find("TownUI/AlchemyInstitute/lv"));
                break;
            default:
                int nubd;
                // Ids 6 to 11 mean the diamond upgrade of facility id - 6. The price is recomputed
                // from the current level and checked against diamonds, and only when affordable is
                // it deducted before the upgrade.
                switch (nub - 6)
                {
                    case 0: nubd = GameManager.Gmanager.commandlv; break;
                    case 1: nubd = GameManager.Gmanager.treasurylv; break;
                    case 2: nubd = GameManager.Gmanager.combatlaboratorylv; break;
                    case 3: nubd = GameManager.Gmanager.administrativelv; break;
                    case 4: nubd = GameManager.Gmanager.radarlv; break;
                    case 5: nubd = GameManager.Gmanager.alchemylv; break;
                    default: nubd = 0; break;
                }
                nubd = (1 + nubd / 50) * 4;
                if (GameManager.Gmanager.Gamediamonds < nubd)
                {
                    ConFirmationWindow(GameManager.Gmanager.LocalizationString("townupno3"), null);//钱不够，显示个对话框提示用户
                }
                else
                {
                    GameManager.Gmanager.Gamediamonds -= nubd;
                    UpFacilities((nub - 6), true);
                }
                break;
        }
    }
    /// <summary>
    /// 市镇设施升级
    /// </summary>
    /// <param name="nub"></param>
    public void UpFacilities(int nub)
    {
        // Handles both gold upgrades (0 to 5) and confirmed diamond upgrades (6 to 11); each
        // upgrade redraws the facility text and its level digits.
        switch (nub)
        {
            case 0:
                GameManager.Gmanager.UpCommandlv();
                UpdataFacilitiestext(0);
                Townlvnub(GameManager.Gmanager.commandlv, transform.Find("TownUI/CommandCenter/lv"));
                break;
            case 1:
                GameManager.Gmanager.UpTreasurylv();
                UpdataFacilitiestext(1);
                Townlvnub(GameManager.Gmanager.treasurylv, transform.Find("TownUI/Treasury/lv"));
                break;
            case 2:
                GameManager.Gmanager.UpCombatlaboratorylv();
                UpdataFacilitiestext(2);
                Townlvnub(GameManager.Gmanager.combatlaboratorylv, transform.Find("TownUI/CombatLabor/lv"));
                break;
            case 3:
                GameManager.Gmanager.UpAdministrativelv();
                UpdataFacilitiestext(3);
                Townlvnub(GameManager.Gmanager.administrativelv, transform.Find("TownUI/Government/lv"));
                break;
            case 4:
                GameManager.Gmanager.UpRadarlv();
                UpdataFacilitiestext(4);
                Townlvnub(GameManager.Gmanager.radarlv, transform.Find("TownUI/CentralRadar/lv"));
                break;
            case 5:
                GameManager.Gmanager.UpAlchemylv(); 
                UpdataFacilitiestext(5);
                Townlvnub(GameManager.Gmanager.alchemylv, transform.Find("TownUI/AlchemyInstitute/lv"));
                break;
            default:
                int nubd;
                // Same diamond path as the two-argument overload, so the price is checked again
                // when OK is pressed rather than when the offer opened.
                switch (nub-6)
                {
                    case 0: nubd = GameManager.Gmanager.commandlv; break;
                    case 1: nubd = GameManager.Gmanager.treasurylv; break;
                    case 2: nubd = GameManager.Gmanager.combatlaboratorylv; break;
                    case 3: nubd = GameManager.Gmanager.administrativelv; break;
                    case 4: nubd = GameManager.Gmanager.radarlv; break;
                    case 5: nubd = GameManager.Gmanager.alchemylv; break;
                    default: nubd = 0; break;
                }
                nubd = (1 + nubd / 50) * 4;
                if (GameManager.Gmanager.Gamediamonds < nubd)
                {
                    ConFirmationWindow(GameManager.Gmanager.LocalizationString("townupno3"), null);//钱不够，显示个对话框提示用户
                }
                else
                {
                    GameManager.Gmanager.Gamediamonds -= nubd;
                    UpFacilities((nub-6),true);
                }
                break;
        }
    }

    /// <summary>
    /// 市镇设施信息刷新
    /// </summary>
    /// <param name="nub"></param>
    public void UpdataFacilitiestext(int nub)
    {
        // Each facility n writes textui[2n] and textui[2n+1]. The cost line names the item needed:
        // bulletin for 0 and 2, metal for 1 and 3, energy for 4 and 5.
        string newngy = GameManager.Gmanager.LocalizationString("energy");
        string newbul = GameManager.Gmanager.LocalizationString("bulletin");
        string newmet = GameManager.Gmanager.LocalizationString("metal");
        string newuppayh = GameManager.Gmanager.LocalizationString("uppayh");
        switch (nub)
        {
            case 0:
                textui[0].text = GameManager.Gmanager.LocalizationString("hpmax") + " " + GameManager.Gmanager.MyHP;
                textui[1].text = newuppayh + " " + GameManager.Gmanager.comandupgold.ToString("n0") + "G " + newbul + " " + GameManager.CalculateItem(GameManager.Gmanager.commandlv);
                Townlvnub(GameManager.Gmanager.commandlv, transform.Find("TownUI/CommandCenter/lv"));
                break;
            case 1:
                textui[2].text = GameManager.Gmanager.LocalizationString("goldlimit") + " " + GameManager.Gmanager.GoldMax.ToString("n0");
                textui[3].text = newuppayh + " " + GameManager.Gmanager.tupgold.ToString("n0") + "G  " + newmet + " " + GameManager.CalculateItem(GameManager.Gmanager.treasurylv);
                Townlvnub(GameManager.Gmanager.treasurylv, transform.Find("TownUI/Treasury/lv"));
                break;
            case 2:
                textui[4].text = GameManager.Gmanager.LocalizationString("Increasesdamage") + " " + GameManager.Gmanager.Dpsup+"%";
                textui[5].text = newuppayh + " " + GameManager.Gmanager.combatupgold.ToString("n0") + "G  " + newbul + " " + GameManager.CalculateItem(GameManager.Gmanager.combatlaboratorylv);
                Townlvnub(GameManager.Gmanager.combatlaboratorylv, transform.Find("TownUI/CombatLabor/lv"));
                break;
            case 3:
                textui[6].text = GameManager.Gmanager.LocalizationString("goldreduced") + " " + GameManager.Gmanager.GoldConsume+"%";
                textui[7].text = newuppayh + " " + GameManager.Gmanager.adupgold.ToString("n0") + "G  " + newmet + " " + GameManager.CalculateItem(GameManager.Gmanager.administrativelv);
                Townlvnub(GameManager.Gmanager.administrativelv, transform.Find("TownUI/Government/lv"));
                break;
            case 4:
                textui[8].text = GameManager.Gmanager.LocalizationString("Investigateefficient") + " " + GameManager.Gmanager.Ipsup + "%";
                textui[9].text = newuppayh + " " + GameManager.Gmanager.rupgold.ToString("n0") + "G  " + newngy + " " + GameManager.CalculateItem(GameManager.Gmanager.radarlv);
                Townlvnub(GameManager.Gmanager.radarlv, transform.Find("TownUI/CentralRadar/lv"));
                break;
            case 5:
                textui[10].text = GameManager.Gmanager.LocalizationString("clickgold") + " " + GameManager.Gmanager.atkgold;
                textui[11].text = newuppayh + " " + GameManager.Gmanager.alupgold.ToString("n0") + "G  " + newngy + " " + GameManager.CalculateItem(GameManager.Gmanager.alchemylv);
                Townlvnub(GameManager.Gmanager.alchemylv, transform.Find("TownUI/AlchemyInstitute/lv"));
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 市镇设施orz
    /// </summary>
    /// <param name="lv">等级代入</param>
    /// <param name="xy">等级位置</param>
    public void Townlvnub(int lv, Transform xy)
    {
        // Children are copied to a list first and then destroyed, so xy is not changed while it is
        // being enumerated.
        List<Transform> lvtow = new List<Transform>();
        foreach (Transform jidcc in xy)
        {
            lvtow.Add(jidcc);
        }
        for (int i=0;i< lvtow.Count; i++)
        {
            Destroy(lvtow[i].gameObject);
        }
        // One lvnub digit prefab per decimal digit, starting 37 units right of xy and spaced 20
        // apart: level 123 puts 1, 2 and 3 at +37, +57 and +77. lv must not be negative, since
        // int.Parse cannot read the '-' character.
        char[] kkl = lv.ToString().ToCharArray();
        Vector3 yu = xy.position;
        yu.x += 37f;
        foreach (char kk in kkl)
        {
            int kkn = int.Parse(kk.ToString());
            GameObject go=Instantiate(lvnub[kkn],yu,Quaternion.identity);
            go.transform.SetParent(xy);
            go.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            yu.x += 20f;
        }
    }

    /// <summary>
    /// 敌方血条读数
    /// </summary>
    public void DisplayEnemyHP()
    {
        // Reads max and current HP from atkEnemy; the EnemyHPs indices depend on the hierarchy
        // order cached in Start.
        EnemyHP.GetComponent<Slider>().maxValue= atkEnemy.GetComponent<Enemy>().Maxhp;
        EnemyHP.GetComponent<Slider>().value = atkEnemy.GetComponent<Enemy>().ehp;

        EnemyHPs[3].GetComponent<Text>().text =GameManager.Gmanager.LocalizationString(atkEnemy.GetComponent<Enemy>().ename);
        // The value text reuses the slider value, which Slider clamps to its range, so it shows 0
        // to Maxhp.
        EnemyHPs[4].GetComponent<Text>().text = EnemyHP.GetComponent<Slider>().value.ToString("n0");
    }
    /// <summary>
    /// boss血条刷新
    /// </summary>
    public void BossHpPlay()
    {
        Debug.Log("boss");
        // Same drawing for bossgo, using the bar's own children 1 (name) and 2 (value); Update
        // does not call it.
        bosshpui.GetComponent<Slider>().maxValue= bossgo.GetComponent<Enemy>().Maxhp;
        bosshpui.GetComponent<Slider>().value = bossgo.GetComponent<Enemy>().ehp;
        bosshpui.transform.GetChild(1).GetComponent<Text>().text = GameManager.Gmanager.LocalizationString(bossgo.GetComponent<Enemy>().ename);
        bosshpui.transform.GetChild(2).GetComponent<Text>().text = bosshpui.GetComponent<Slider>().value.ToString("n0");
    }






    /// <summary>
    /// 经验点读数
    /// </summary>
    public void Expoint()
    {
        // The float cast avoids integer division: 30 of 120 gives 0.25.
        expointUi.GetComponent<Slider>().value = GameManager.Gmanager.Incestp / (float)GameManager.Gmanager.IncestpMax;
    }
    /// <summary>
    /// 道具数量刷新
    /// </summary>
    public void ItemnubRe()
    {
        // Shows item[i] in each itemnubui entry, so item must be at least as long as itemnubui.
        for (int i = 0; i <= itemnubui.Length - 1; i++)
        {
            itemnubui[i].text = GameManager.Gmanager.item[i].ToString();
        }
    }
    /// <summary>
    /// 取3位开始的数据
    /// </summary>
    public void ItemnubReTo()
    {
        for (int i = 0; i <= itemnub.Length - 1; i++)
        {
            // Offset by 3, so itemnub[0] shows item[3]; item needs itemnub.Length + 3 entries.
            itemnub[i].text = GameManager.Gmanager.item[i + 3].ToString();
        }
    }


    /// <summary>
    /// 市镇功能底部展开收回button
    /// </summary>
    public void Bottombtn()
    {
        // Toggles the bottom bar: a y below 0 snaps to 0, any other y moves to -68.
        Vector2 pv = bottom.GetComponent<RectTransform>().anchoredPosition;
        if (pv.y < 0)
        {
            pv.y = 0;
            bottom.GetComponent<RectTransform>().anchoredPosition = pv;
        }
        else
        {
            pv.y = -68;
            bottom.GetComponent<RectTransform>().anchoredPosition = pv;
        }

    }
    /// <summary>
    /// 市镇或战斗界面切换
    /// </summary>
    public void Tabtowning()
    {
        // Goes through the Intown setter, so the town panels and the exit button switch along with
        // the flag.
        if (Intown)
        {
            Intown = false;
        }
        else
        {
            Intown = true;
        }
    }
}
