/*
 * Runs the battle stage loop as a scene singleton. BattleSelect puts a stage from the
 * "BattleStage" JSON list into battles, or generates one for ids above 100. Generate fills the
 * spawn delays tl, and Battleopen sets up the name, background, music and first-clear state.
 * During a battle, Update advances time and calls Enemybattle, which spawns enemies, then a
 * warning and the boss, and finally calls Battlevictory. Battlelose runs when hp reaches zero.
 * Outside battle, Update rotates background music, and ClearPanDuan/StageClear sweep a cleared
 * stage for rewards without fighting.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using LitJson;
using System.Collections.Generic;

[System.Serializable]
public class StageController : MonoBehaviour
{

    /// <summary>
    /// Backing field for Instance; the first read while it is null fills it through a scene search.
    /// </summary>
    protected static StageController _instance = null;
    [System.NonSerialized]
    public List<JsonData> stagelist;
    public List<JsonData> stagelistmilo;
    /// <summary>
    /// Seconds since the last spawn or phase change; Enemybattle compares it with tl and resets it.
    /// </summary>
    public double time;
    public JsonData battles;
    public SpriteRenderer[] bg;
    /// <summary>
    /// Spawn delays in seconds, one per entry of the stage's enemy list, filled by Generate.
    /// </summary>
    public int[] tl;
    /// <summary>
    /// Number of enemies and bosses spawned in the current battle. Its remainder by the enemy count
    /// picks both the next enemy and its delay.
    /// </summary>
    public int enemynub = 0;
    /// <summary>
    /// Gold gathered in the current battle or sweep; the first-clear bonus is half of this amount.
    /// </summary>
    public long goldnublj;
    /// <summary>
    /// Set once the final count is reached, so the 0.6-second victory delay starts only once.
    /// </summary>
    private bool djs = false;
    public Color[] bgcolor;
    /// <summary>
    /// Stage ids cleared at least once; this list decides first-clear rewards and whether a sweep
    /// is allowed.
    /// </summary>
    public List<int> clearid;
    private bool isfirst;
    public GameObject bw;
    /// <summary>
    /// True while the boss warning is shown and the boss has not yet spawned.
    /// </summary>
    public bool bwed = false;
    public GameObject bginst;
    public bool zerobattle = false;
    public AudioClip[] musicbg;
    /// <summary>
    /// While this is set, Update raises the music volume until it reaches 1.
    /// </summary>
    public bool musicdr = false;
    /// <summary>
    /// Index of the out-of-battle track, 0 to 3, advanced after each track ends.
    /// </summary>
    public int musicid = 0;
    public bool musicxh = false;
    /// <summary>
    /// Index 5 is switched on when a final or generated stage is cleared for the first time.
    /// </summary>
    public bool[] gkxs = { true, false, false, false, false, false };
    public int fuhuo = 1;
    /// <summary>
    /// True when a new out-of-battle track may start; PlayerAudio sets it again after a track ends.
    /// </summary>
    public bool qiehuan = true;

    // 单例化
    public static StageController Instance
    {
        get
        {
            if (null == _instance)
            {
                // If no instance is in the scene the field stays null, and the search runs again
                // on the next read.
                _instance = FindObjectOfType(typeof(StageController)) as StageController;
            }
            return _instance;
        }
        set
        {
            _instance = value;
        }
    }
    private void Start()
    {
        stagelist = GameManager.ListJson("BattleStage");
        // battles holds stage 0 until BattleSelect picks another stage.
        battles = stagelist[0];
    }
    private void Update()
    {
        if (GkManage.GkInstance.Battle)
        {
            // Battlelose runs on every battle frame where hp is at or below 0 and Jiesuan is
            // false.
            if (GameManager.Gmanager.hpnow <= 0 && !UiManger.UIInstance.Jiesuan)
            {
                Battlelose();
            }
            time += Time.deltaTime;
            Enemybattle();
        }
        if (musicdr)
        {

            // Unscaled time makes the fade from 0 to full take two seconds even when the time
            // scale changes.
            GkManage.GkInstance.bgm.volume += Time.unscaledDeltaTime / 2;
            if (GkManage.GkInstance.bgm.volume >= 1)
            {
                GkManage.GkInstance.bgm.volume = 1;
                musicdr = false;
            }
        }
        // MusicPlayer clears qiehuan, so each track starts once, and the next starts only after
        // PlayerAudio sets the flag again.
        if (qiehuan && !GkManage.GkInstance.Battle)
        {
            MusicPlayer();
        }
    }
    void FixedUpdate()
    {
    }
    IEnumerator PlayerAudio()
    {
        GkManage.GkInstance.bgm.Play();
        // WaitForSeconds uses scaled time, so the wait matches the clip length only at time scale
        // 1.
        yield return new WaitForSeconds(GkManage.GkInstance.bgm.clip.length);
        // During a battle the id is not advanced, so the same track plays again afterwards.
        if (!GkManage.GkInstance.Battle)
        {
            musicid++;
        }
        // The four ids cycle 0, 1, 2, 3 and then back to 0.
        if (musicid >= 4)
        {
            musicid = 0;
        }
        qiehuan = true;
    }
    public void MusicPlayer()
    {
        // Stopping by name matches the string form of StartCoroutine used below.
        StopCoroutine("PlayerAudio");
        qiehuan = false;
        // musicbg[1] is not in this rotation because Battleopen plays it for battles. Ids 0 to 3
        // map to musicbg 0, 2, 3 and 4, so musicbg needs at least five clips.
        switch (musicid)
        {
            case 0:
                GkManage.GkInstance.bgm.clip = musicbg[0];
                break;
            case 1:
                GkManage.GkInstance.bgm.clip = musicbg[2];
                break;
            case 2:
                GkManage.GkInstance.bgm.clip = musicbg[3];
                break;
            case 3:
                GkManage.GkInstance.bgm.clip = musicbg[4];
                break;
            default:
                GkManage.GkInstance.bgm.clip = musicbg[0];
                break;
        }

        StartCoroutine("PlayerAudio");
    }
    /// <summary>
    /// A sweep needs the stage cleared and at least 25 diamonds, and the player confirms before
    /// StageClear runs.
    /// </summary>
    public void ClearPanDuan(int lvid)
    {
        if (!clearid.Exists(o => o == lvid))
        {
            UiManger.UIInstance.ConFirmationWindow(GameManager.Gmanager.LocalizationString("nocler"), null);
        }
        else if (GameManager.Gmanager.Gamediamonds < 25)
        {
            UiManger.UIInstance.ConFirmationWindow(GameManager.Gmanager.LocalizationString("townupno3"), null);
        }
        else
        {
            // Selecting first lets the window show the chosen stage's name; the confirm callback
            // passes lvid to StageClear, which selects the stage again.
            BattleSelect(lvid);
            UiManger.UIInstance.ConFirmationWindow(GameManager.Gmanager.LocalizationString("ifcler") + " "
                + GameManager.Gmanager.LocalizationString((string)battles["name"]), new UiManger.Intqr(StageClear), lvid);
        }
    }
    public void StageClear(int lvid)
    {
        // The 25-diamond check happens in ClearPanDuan before the window opens and is not repeated
        // here.
        GameManager.Gmanager.Gamediamonds -= 25;
        goldnublj = 0;
        // Selecting again makes battles match lvid even if another stage was selected while the
        // window was open.
        BattleSelect(lvid);
        // From here on, lvid is the level number used for growth, one above the stage id.
        lvid = lvid + 1;
        for (int i = 1; i <= (int)battles["battlev"]; i++)
        {
            // This local hides the field of the same name. Enemies cycle from index 1, so with
            // three enemies, waves 1, 2 and 3 use entries 1, 2 and 0.
            int enemynub = i % battles["enemy"].Count;
            // Enemy keys pad single digits: id 7 reads "e_07" and id 12 reads "e_12".
            string egs = "e_";
            if ((int)battles["enemy"][enemynub] < 10)
            {
                egs = "e_0";
            }
            int jg = (int)GkManage.ejson[string.Concat(egs, battles["enemy"][enemynub])]["growjg"];
            int up = 1;
            // times uses integer division, so growth steps up once every jg levels. With lvid 12
            // and jg 5, times is 2 and the base is 1 + 100/20 = 6, so pow is 36. An enemy worth 10
            // gold then yields 10 × 36 × 1.6 = 576.
            int times = lvid / jg;
            double pow = Mathf.Pow(1 + up * jg * 20f / (lvid + 8), times);
            long goldnow = (int)GkManage.ejson[string.Concat(egs, battles["enemy"][enemynub])]["dgold"];
            goldnublj += (long)(goldnow * pow * 1.6);
            JsonData ejson = GkManage.ejson[string.Concat(egs, battles["enemy"][enemynub])];
            double fdz = (double)ejson["fdown"] * 100;
            // Random.Range(1, 100) yields 1 to 99, so fdown 0.25 gives a drop on rolls up to 25.
            if (Random.Range(1, 100) <= fdz)
            {
                GkManage.GkInstance.eitemAdd += 1;
            }
            // The boss wave adds ten times the boss's dgold, scaled by this wave's pow, plus one
            // guaranteed drop.
            if (i == (int)battles["bossnub"])
            {
                if ((int)battles["boss"] < 10)
                {
                    goldnublj += (long)((int)GkManage.ejson["e_0" + (int)battles["boss"]]["dgold"] * 10L * pow);
                }
                else
                {
                    goldnublj += (long)((int)GkManage.ejson["e_" + (int)battles["boss"]]["dgold"] * 10L * pow);
                }
                GkManage.GkInstance.eitemAdd += 1;
            }
        }
        GameManager.Gmanager.Gamegold += goldnublj;
        UiManger.UIInstance.Clearing(true);
        int wpnb = 1;
        // wpnb never changes, so the loop runs while eitemAdd is at least 1 and leaves it at 0,
        // with one roll per pending drop.
        while (wpnb <= GkManage.GkInstance.eitemAdd)
        {
            int ebfb = Random.Range(0, 100);
            // Thresholds are checked in order, and the first one at or above the roll wins. With
            // itemerate [50, 80, 100], a roll of 65 gives iteme[1]; a roll above every threshold
            // gives nothing.
            for (int j = 0; j <= battles["itemerate"].Count - 1; j++)
            {
                if (ebfb <= (int)battles["itemerate"][j])
                {
                    GameManager.Gmanager.item[(int)battles["iteme"][j]]++;
                    UiManger.UIInstance.ItemjsAdd((int)battles["iteme"][j]);
                    // Pushing j past the end leaves the loop after the first match.
                    j += battles["itemerate"].Count;
                }
            }
            GkManage.GkInstance.eitemAdd -= 1;
        }
    }
    /// <summary>
    /// id is the id of a stage cleared for the first time; the cases unlock chunlook slots and add
    /// dialogue keys to mstalkid.
    /// </summary>
    public void StageEvent(int id)
    {
        switch (id)
        {
            // 第一章 第一个事件
            case 0:
                TalkManager.TKInstance.chunlook[1] = 1;
                TalkManager.TKInstance.mstalkid.Add("ts_" + 3);
                // Id 0 also puts "ts_3" in talked, as well as adding it to mstalkid.
                TalkManager.TKInstance.talked.Add("ts_3");
                break;
            // 第一章 第二个事件
            case 5:
                TalkManager.TKInstance.chunlook[2] = 1;
                break;
            case 7:
                TalkManager.TKInstance.chunlook[3] = 1;
                break;
            case 8:
                TalkManager.TKInstance.chunlook[4] = 1;
                break;
            case 9:
                TalkManager.TKInstance.chunlook[5] = 1;
                break;
            // 第二章 第一个事件
            case 10:
                // Ids 10, 11 and 20 add the next "ms_" key in sequence. Ids 40, 60 and 100 add a
                // fixed key but still advance MS.
                TalkManager.TKInstance.mstalkid.Add("ms_" + TalkManager.TKInstance.MS);
                TalkManager.TKInstance.MS += 1;
                break;
            case 11:
                TalkManager.TKInstance.mstalkid.Add("ms_" + TalkManager.TKInstance.MS);
                TalkManager.TKInstance.MS += 1;
                break;

            case 20:
                TalkManager.TKInstance.mstalkid.Add("ms_" + TalkManager.TKInstance.MS);
                TalkManager.TKInstance.MS += 1;
                break;
            case 40:
                TalkManager.TKInstance.mstalkid.Add("ms_" + 132);
                TalkManager.TKInstance.MS += 1;
                break;
            case 60:
                TalkManager.TKInstance.mstalkid.Add("ms_" + 17);
                TalkManager.TKInstance.MS += 1;
                break;
            case 80:
                break;
            case 100:
                TalkManager.TKInstance.mstalkid.Add("ms_" + 29);
                TalkManager.TKInstance.MS += 1;
                break;

            default:
                break;
        }
    }
    public void Bgcolor(int id)
    {
        // Colors are stored three per id, so id 2 uses bgcolor 6, 7 and 8; case 0 gives the same
        // result as the general formula.
        switch (id)
        {
            case 0:
                bg[0].color = bgcolor[0];
                bg[1].color = bgcolor[1];
                bg[2].color = bgcolor[2];
                break;
            default:
                bg[0].color = bgcolor[id * 3];
                bg[1].color = bgcolor[1 + id * 3];
                bg[2].color = bgcolor[2 + id * 3];
                break;
        }
    }
    public void Battlevictory()
    {
        UiManger.UIInstance.Clearing(true);
        // 战斗胜利音效播放
        if (GkManage.GkInstance.bgm.clip.name != musicbg[0].name)
        {
            GkManage.GkInstance.bgm.clip = musicbg[0];
        }
        // PlayOneShot plays the fanfare alongside whatever the source is playing.
        GkManage.GkInstance.bgm.PlayOneShot(Resources.Load("SE/Fanfare1") as AudioClip);
        int wpnb = 1;
        // This is the same drop roll as in StageClear, and it also drains eitemAdd to 0.
        while (wpnb <= GkManage.GkInstance.eitemAdd)
        {
            int ebfb = Random.Range(0, 100);
            for (int j = 0; j <= battles["itemerate"].Count - 1; j++)
            {
                if (ebfb <= (int)battles["itemerate"][j])
                {
                    GameManager.Gmanager.item[(int)battles["iteme"][j]]++;
                    UiManger.UIInstance.ItemjsAdd((int)battles["iteme"][j]);
                    j += battles["itemerate"].Count;
                }
            }
            GkManage.GkInstance.eitemAdd -= 1;
        }
        // 初次关卡奖励
        if (isfirst)
        {
            // The first-clear rewards and the clearid entry are given only on the first win of a
            // stage.
            FirstBattleVictory();
        }
        //敌人死亡判断对话内容
        TalkManager.TKInstance.DecideTalkAdd();
    }
    public void FirstBattleVictory()
    {
        // 探险等级上升
        if (GameManager.Gmanager.Incestp >= GameManager.Gmanager.IncestpMax)
        {
            // At 999 or above, the level still rises, but Incestp is not reset and only MAX is
            // shown.
            GameManager.Gmanager.Explorelv++;
            if (GameManager.Gmanager.Explorelv >= 999)
            {
                UiManger.UIInstance.ConFirmationWindow("MAX", null);
            }
            else
            {
                GameManager.Gmanager.Incestp = 0;
                UiManger.UIInstance.exlvtxt.text = "STAGE LV " + GameManager.Gmanager.Explorelv;
                UiManger.UIInstance.ReTiShi(GameManager.Gmanager.LocalizationString("exlvnow") + GameManager.Gmanager.Explorelv + "!", 2.5f, false);
            }
        }
        // Battleopen reset goldnublj to 0, so this bonus is half of the gold from this battle.
        GameManager.Gmanager.Gamegold += (long)(goldnublj * 0.5f);
        UiManger.UIInstance.jiesuanwin.transform.GetChild(7).GetComponent<Text>().text = Instance.goldnublj.ToString() + "+" + ((long)(goldnublj * 0.5f)).ToString() + GameManager.Gmanager.LocalizationString("firstivctory");
        // Diamonds are battlelv / 5 + 2 using integer division, so battlelv 12 gives 4.
        GameManager.Gmanager.Gamediamonds += GkManage.GkInstance.battlelv / 5 + 2;
        UiManger.UIInstance.jiesuanwin.transform.GetChild(8).GetComponent<Text>().text = (GkManage.GkInstance.battlelv / 5 + 2).ToString() + GameManager.Gmanager.LocalizationString("firstivctory");
        clearid.Add((int)battles["lvid"]);
        StageEvent((int)battles["lvid"]);
        // 最后一关和无尽关卡首通时，开放下一个无尽关卡
        if ((int)battles["lvid"] >= stagelist.Count - 1)
        {
            gkxs[5] = true;
            GkManage.GkInstance.BattIdList.Add((int)battles["lvid"] < 100 ? 101 : (int)battles["lvid"] + 1);
        }
    }
    public void Battlelose()
    {
        // 如果关卡没打完死了 
        bw.SetActive(false);
        UiManger.UIInstance.Clearing(false);
    }
    public void Enemybattle()
    {
        // timenum picks both the enemy type and its delay in tl, so tl needs one entry per enemy
        // in the list; Generate provides them.
        int timenum = enemynub % battles["enemy"].Count;
        GameObject[] enemys = GameObject.FindGameObjectsWithTag("Enemy");
        // When no "Enemy"-tagged object is left, time jumps to the delay so the next spawn comes
        // at once. At the boss slot this happens only before the warning, so a running warning
        // keeps its countdown.
        if (enemys.Length < 1 && enemynub < GkManage.GkInstance.battleMax)
        {
            if (enemynub + (int)battles["bossnub"] == GkManage.GkInstance.battleMax)
            {
                if (!bwed)
                {
                    time = tl[timenum];
                }
            }
            else
            {
                time = tl[timenum];
            }
        }
        // Regular spawns skip the boss slot, where enemynub + bossnub equals battleMax. With
        // battleMax 10 and bossnub 3, seven enemies come first and the boss is the eighth spawn.
        // After the boss, regular spawning resumes until enemynub reaches 10.
        if (timenum + 1 <= battles["enemy"].Count && enemynub + (int)battles["bossnub"] != GkManage.GkInstance.battleMax && enemynub < GkManage.GkInstance.battleMax && time >= tl[timenum])
        {
            GameObject at = Instantiate(GkManage.GkInstance.enemylist[(int)battles["enemy"][timenum]]);
            at.transform.SetParent(GkManage.GkInstance.nowenemyelist.transform);
            // Enemies enter at local x 6.5 under nowenemyelist and keep the prefab's own y and z.
            at.transform.localPosition = new Vector3(6.5f, at.transform.localPosition.y, at.transform.localPosition.z);
            enemynub += 1;
            time = 0;
        }
        // The warning appears as soon as the boss slot's delay has passed, and the boss follows
        // 4.5 seconds after that.
        if (enemynub + (int)battles["bossnub"] == GkManage.GkInstance.battleMax && time >= tl[timenum])
        {
            // 显示warning警告
            if (!bwed)
            {
                bw.SetActive(true);
                bw.GetComponent<WarningEs>().ChuShiHua();
                bwed = true;
            }
            // 显示warning警告后一段时间生成BOSS
            if (enemynub + (int)battles["bossnub"] == GkManage.GkInstance.battleMax && time >= (tl[timenum] + 4.5f))
            {
                // Boss dialogue plays only on a first attempt and only if the key exists: lvid 3
                // checks "ex_3_b_1" and plays "ex_3_b".
                if (TalkManager.TKInstance.talk.ContainsKey("ex_" + (int)battles["lvid"] + "_b_1") && isfirst)
                {
                    TalkManager.TKInstance.TalkInPlay("ex_" + (int)battles["lvid"] + "_b");
                }
                GameObject at = Instantiate(GkManage.GkInstance.enemylist[(int)battles["boss"]]);
                at.transform.SetParent(GkManage.GkInstance.nowenemyelist.transform);
                // The "Boss" tag keeps the boss out of the "Enemy" search above, so while it is
                // alive the time jump still works.
                at.tag = "Boss";
                at.transform.localPosition = new Vector3(6.5f, at.transform.localPosition.y + 0.5f, at.transform.localPosition.z);
                UiManger.UIInstance.bossgo = at;
                UiManger.UIInstance.Bosshpnow = true;
                enemynub += 1;
                bwed = false;
            }
        }
        // When BattleJD reaches battleMax, a 0.6-second delay starts. djs makes this block run
        // once per battle, and Battleopen clears it.
        if (GkManage.GkInstance.BattleJD == GkManage.GkInstance.battleMax && !djs)
        {
            time = 0;
            djs = true;
            if (TalkManager.TKInstance.talk.ContainsKey("ex_" + (int)battles["lvid"] + "_e_1") && isfirst)
            {
                TalkManager.TKInstance.TalkInPlay("ex_" + (int)battles["lvid"] + "_e");
            }
        }
        if (GkManage.GkInstance.BattleJD == GkManage.GkInstance.battleMax && time >= 0.6f && djs && !UiManger.UIInstance.Jiesuan)
        {
            Battlevictory();
        }
    }
    public void Battleopen()
    {
        djs = false;
        // Ids up to 100 show their localized stage name. Generated ids show "InnerSenses" plus the
        // id minus 100, so 103 shows 3.
        if ((int)battles["lvid"] <= 100)
        {
            UiManger.UIInstance.battlename.text = GameManager.Gmanager.LocalizationString(Instance.battles["name"].ToString());
        }
        else
        {
            UiManger.UIInstance.battlename.text = GameManager.Gmanager.LocalizationString("InnerSenses") + ((int)battles["lvid"] - 100).ToString();
        }
        Bgcolor((int)battles["color"]);
        // With spr "0", no background prefab is loaded.
        if ((string)battles["spr"] != "0")
        {
            bginst = (GameObject)Instantiate(Resources.Load("bg/bg" + (string)battles["spr"]));
            bginst.transform.SetParent(gameObject.transform);
            bginst.transform.localPosition = new Vector3(-1.38f, 7.3f, -103.2345f);
        }
        GkManage.GkInstance.battleMax = (int)battles["battlev"];
        // battlelv is one above the stage id, except at stage 0, where it is Explorelv + 1.
        GkManage.GkInstance.battlelv = (int)battles["lvid"] + 1;
        if ((int)battles["lvid"] == 0)
        {
            GkManage.GkInstance.battlelv = GameManager.Gmanager.Explorelv + 1;
        }
        // 第一次挑战时的参数
        fuhuo = 1;
        // isfirst is set before the music and dialogue steps, because both depend on it.
        if (clearid.Contains((int)battles["lvid"]))
        {
            isfirst = false;
        }
        else
        {
            isfirst = true;
        }
        GkManage.GkInstance.bgm.clip = musicbg[1];
        GkManage.GkInstance.bgm.Play();
        // With an opening dialogue the music starts at volume 0.65, otherwise at 0; in both cases
        // musicdr then raises it to 1.
        if (TalkManager.TKInstance.talk.ContainsKey("ex_" + (int)battles["lvid"] + "_s_1") && isfirst)
        {
            GkManage.GkInstance.bgm.volume = 0.65f;
        }
        else
        {
            GkManage.GkInstance.bgm.volume = 0;
        }

        GkManage.GkInstance.bgm.Play();
        musicdr = true;
        // 起始的金钱重设为0
        goldnublj = 0;
        // The opening dialogue needs "ex_<lvid>_s_1" in the talk table and a first attempt.
        if (TalkManager.TKInstance.talk.ContainsKey("ex_" + (int)battles["lvid"] + "_s_1") && isfirst)
        {
            TalkManager.TKInstance.TalkInPlay("ex_" + (int)battles["lvid"] + "_s");
        }
        time = 0;
    }

    public void BattleSelect(int lvid)
    {
        // Ids above 100 become BattleStage objects, converted to JsonData through a JSON string so
        // they read like list entries. Ids up to 100 index stagelist directly and must be within
        // its count.
        if (lvid > 100)
        {
            BattleStage bs = new BattleStage(lvid);
            battles = JsonMapper.ToObject(JsonUtility.ToJson(bs));
        }
        else
        {
            battles = stagelist[lvid];
        }
    }

    // Boss时间和怪物生成时间
    public void Generate()
    {
        // tl is rebuilt to the length of enemyhit, so calling this after a stage change replaces
        // the old delays.
        tl = new int[battles["enemyhit"].Count];
        for (int i = 0; i + 1 <= battles["enemyhit"].Count; i++)
        {
            tl[i] = (int)battles["enemyhit"][i];
        }
    }
}
