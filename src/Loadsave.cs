/*
 * Captures the live managers' state in one serializable object, writes it as JsonUtility JSON and
 * restores it later. The constructor copies each manager's fields and clones arrays and lists, so
 * later play does not change the snapshot. LoadGame writes them back in the same groups, rebuilds
 * the town screens and credits gold for the time since the save.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// 存档：游戏当前状态的快照，保存在 SavePath/SaveData{id}.sd
/// </summary>
[Serializable]
public class Loadsave
{
    /// <summary>
    /// Changed by LoadGame only when the loaded id parses as an integer.
    /// </summary>
    public static int Sid = 1;//当前使用的存档

    public static string SavePath
    {
        get { return Application.persistentDataPath; }
    }

    public string id;
    /// <summary>
    /// Written in the round-trip format o so that DateTime.Parse in LoadGame returns the same
    /// instant.
    /// </summary>
    public string timedate;//存档时间，DateTime.Parse读取
    public string savetime;//存档显示的时间
    public string setg;//存档显示的关卡等级
    public string savename = string.Empty;
    public GameManager gamemanager;
    //角色
    public List<MoCharacter> mclist;
    public bool[] cavate;
    public bool excharacter;
    public int lstnub;
    //技能
    public double[] skillnub;
    public double[] cdcz;
    public long[] sk1cost;
    public long[] sk2cost;
    public long[] sk3cost;
    public long skill2hurt;
    public long skill3hurt;
    //剧情
    public int ms;
    public List<string> talked;
    public List<string> mstalkid;
    public List<string> qtalkid;
    public int[] chunlook;
    //关卡
    public List<int> clearid;
    public bool[] gkxs;
    public bool zerobattle;
    public List<int> battidlist;
    //触摸
    public int touchcz;
    public float touchtimeLv;
    public int ttljg;

    public Loadsave(string id)
    {
        this.id = id;
        DateTime now = DateTime.Now;
        timedate = now.ToString("o");
        savetime = now.ToString("yyyy/MM/dd HH:mm");
        setg = "LV" + GameManager.Gmanager.Explorelv;
        gamemanager = Copy(GameManager.Gmanager);
        mclist = new List<MoCharacter>();
        // mclist holds mc_01 to mc_07 in this order; LoadGame restores by position, so the order
        // is part of the save format.
        for (int i = 1; i <= 7; i++)
        {
            mclist.Add(Copy(CharacterManager.CmInstance.McList["mc_0" + i]));
        }
        cavate = (bool[])CharacterManager.CmInstance.Cavate.Clone();
        excharacter = CharacterManager.CmInstance.exCharacter;
        lstnub = CharacterManager.CmInstance.lstnub;
        StatusManager sm = StatusManager.SManager;
        // This order is what LoadGame reads back: index 0 is increase and index 6 is sk3continued.
        skillnub = new double[] { sm.increase, sm.oederCD, sm.sk1continued, sm.shootingCD, sm.sk2continued, sm.burstsCD, sm.sk3continued };
        cdcz = (double[])sm.cdcz.Clone();
        sk1cost = (long[])sm.sk1Cost.Clone();
        sk2cost = (long[])sm.sk2Cost.Clone();
        sk3cost = (long[])sm.sk3Cost.Clone();
        skill2hurt = sm.skill2hurt;
        skill3hurt = sm.skill3hurt;
        TalkManager tk = TalkManager.TKInstance;
        ms = tk.MS;
        talked = new List<string>(tk.talked);
        mstalkid = new List<string>(tk.mstalkid);
        qtalkid = new List<string>(tk.qtalkid);
        chunlook = (int[])tk.chunlook.Clone();
        clearid = new List<int>(StageController.Instance.clearid);
        gkxs = (bool[])StageController.Instance.gkxs.Clone();
        zerobattle = StageController.Instance.zerobattle;
        battidlist = new List<int>(GkManage.GkInstance.BattIdList);
        touchcz = GkManage.GkInstance.touchcz;
        touchtimeLv = GkManage.GkInstance.touchtimeLv;
        ttljg = GkManage.GkInstance.ttljg;
    }

    /// <summary>
    /// A round trip through JSON gives a separate object that holds only the fields JsonUtility
    /// serializes.
    /// </summary>
    private static T Copy<T>(T o)
    {
        return JsonUtility.FromJson<T>(JsonUtility.ToJson(o));
    }

    /// <summary>
    /// Writes the save passed in, not this instance, to SaveData{id}.sd, overwriting any file with
    /// that id.
    /// </summary>
    public void SaveGame(Loadsave save)
    {
        Directory.CreateDirectory(SavePath);
        File.WriteAllText(SavePath + "/SaveData" + save.id + ".sd", JsonUtility.ToJson(save));
    }

    /// <summary>
    /// File.ReadAllText throws if no file exists for the id.
    /// </summary>
    public static Loadsave Loadsavedata(string id)
    {
        return JsonUtility.FromJson<Loadsave>(File.ReadAllText(SavePath + "/SaveData" + id + ".sd"));
    }

    /// <summary>
    /// 读取存档：恢复快照，刷新市镇界面，发放离线收益
    /// </summary>
    public void LoadGame()
    {
        GameManager old = GameManager.Gmanager;
        GameManager gm = Copy(gamemanager);
        // Dispatchers and Gamelanguage are kept from the running manager rather than taken from
        // the save.
        gm.Dispatchers = old.Dispatchers;
        gm.Gamelanguage = old.Gamelanguage;
        GameManager.Gmanager = gm;
        int sid;
        if (int.TryParse(id, out sid))
        {
            Sid = sid;
        }

        CharacterManager cm = CharacterManager.CmInstance;
        for (int i = 1; i <= 7; i++)
        {
            // Each character is copied again, so the objects in mclist are not shared with live
            // play and the same save can be loaded more than once.
            cm.McList["mc_0" + i] = Copy(mclist[i - 1]);
        }
        cm.Cavate = (bool[])cavate.Clone();
        cm.exCharacter = excharacter;
        cm.lstnub = lstnub;

        StatusManager sm = StatusManager.SManager;
        sm.increase = skillnub[0];
        sm.oederCD = skillnub[1];
        sm.sk1continued = skillnub[2];
        sm.shootingCD = skillnub[3];
        sm.sk2continued = skillnub[4];
        sm.burstsCD = skillnub[5];
        sm.sk3continued = skillnub[6];
        sm.cdcz = (double[])cdcz.Clone();
        sm.sk1Cost = (long[])sk1cost.Clone();
        sm.sk2Cost = (long[])sk2cost.Clone();
        sm.sk3Cost = (long[])sk3cost.Clone();
        sm.skill2hurt = skill2hurt;
        sm.skill3hurt = skill3hurt;

        TalkManager tk = TalkManager.TKInstance;
        tk.MS = ms;
        tk.talked = new List<string>(talked);
        tk.mstalkid = new List<string>(mstalkid);
        tk.qtalkid = new List<string>(qtalkid);
        tk.chunlook = (int[])chunlook.Clone();

        StageController.Instance.clearid = new List<int>(clearid);
        StageController.Instance.gkxs = (bool[])gkxs.Clone();
        StageController.Instance.zerobattle = zerobattle;
        GkManage.GkInstance.BattIdList = new List<int>(battidlist);
        GkManage.GkInstance.touchcz = touchcz;
        GkManage.GkInstance.touchtimeLv = touchtimeLv;
        GkManage.GkInstance.ttljg = ttljg;

        //刷新界面
        UiManger ui = UiManger.UIInstance;
        // Indices 0 to 5 are the six facilities built in the town scene.
        for (int i = 0; i <= 5; i++)
        {
            ui.UpdataFacilitiestext(i);
        }
        ui.exlvtxt.text = "STAGE LV " + gm.Explorelv;
        ui.CharWindosRe();
        ui.RefreshCharer("01");
        ui.ReBattleWindos();
        //商城的礼包和优惠券
        foreach (Transform trans in ui.itemlb.transform)
        {
            // Gift and coupon entries from the previous state are removed before the saved flags
            // decide whether ReShopItem(0) and ReShopItem(1) are called.
            if (trans.GetComponent<NewGift>() != null || trans.GetComponent<Coupon>() != null)
            {
                UnityEngine.Object.Destroy(trans.gameObject);
            }
        }
        if (gm.buygift && !gm.usegift)
        {
            ui.ReShopItem(0);
        }
        if (gm.item[7] > 0)
        {
            ui.ReShopItem(1);
        }

        //离线收益，最多DaitimeMax秒；新游戏的模板没有
        double seconds = id == "Neo" ? 0 : (DateTime.Now - DateTime.Parse(timedate)).TotalSeconds;
        // The template id Neo gives 0 s. Example: a save made 7200 s ago with DaitimeMax 3600
        // credits 3600 × AddGoldJiSuan(). A save time in the future gives negative seconds, so no
        // gold and no message.
        if (seconds > gm.DaitimeMax)
        {
            seconds = gm.DaitimeMax;
        }
        long gold = (long)(ui.AddGoldJiSuan() * seconds);
        if (gold > 0)
        {
            gm.Gamegold += gold;
            ui.ConFirmationWindow(gm.LocalizationString("offline") + " " + gold.ToString("n0") + "G");
        }
    }
}
