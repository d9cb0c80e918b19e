/*
 * Keeps the timers for three timed skills and four 30-second items, and drives their ring and
 * countdown UI. UseSkill starts a skill's duration. Each FixedUpdate, SkillJS counts that duration
 * down and, when it runs out, starts the cooldown, which SkillCD counts down until the skill can
 * be used again. While the shooting and bursts skills are active they fire Shooting and Bursts at
 * fixed intervals. YaojiButton starts an item timer, which Update and StatusTimeManger count down
 * and clear. Arrays share index meanings: statusTime 0 to 2 and CDhuan 4 to 6 belong to the
 * skills, and statusTime 3 to 6 and CDhuan 0 to 3 belong to the items.
 */
using UnityEngine;
using System.IO;//使用流
using System.Text;//引入Text编码方式
using LitJson;
using System;
using UnityEngine.UI;

[Serializable] // 序列化
public class StatusManager : MonoBehaviour
{
    private static volatile StatusManager smanager;// 预封装的状态管理器

    /// <summary>
    /// Backing field for Oeder; it is true while the first skill runs.
    /// </summary>
    [SerializeField]
    private bool oeder; // 欧帝技能bool值
    #region -----> SkillParameter Initialization (技能参数初始化)
    public string skill1 = "oeder";
    /// <summary>
    /// Cooldown seconds loaded into skcdtime[0] when the skill ends; UpSkill1(2) lowers it.
    /// </summary>
    public double oederCD = 180d; //技能1CD
    /// <summary>
    /// Seconds the skill runs after UseSkill(0), and also the divisor for its draining ring.
    /// </summary>
    public double sk1continued = 10d; //技能持续时间
    public double increase = 20d; // 欧帝技能加成

    public string skill2 = "shooting";
    public double shootingCD = 120d;
    public double sk2continued = 2d;
    public long skill2hurt = 5;

    public string skill3 = "bursts";
    public double burstsCD = 270d;
    /// <summary>
    /// Number of cooldown upgrades bought for each skill; each purchase slightly enlarges the next
    /// cooldown cut.
    /// </summary>
    public double[] cdcz = new double[3];
    public double sk3continued = 0.9d;
    public long skill3hurt = 35;

    public long[] sk1Cost = new long[3] { 500, 500, 500 },
                  sk2Cost = new long[3] { 500, 500, 500 },
                  sk3Cost = new long[3] { 500, 500, 500 }; // 技能属性消耗
    /// <summary>
    /// Index 0 is true while the shooting skill runs and index 1 while bursts runs; the first skill
    /// uses Oeder instead.
    /// </summary>
    public bool[] skillboll = new bool[2];
    #endregion
    /// <summary>
    /// Item flags. The first three start true, but their timers start at 0, so the first Update
    /// drives those timers negative and turns the flags off.
    /// </summary>
    [SerializeField]
    private bool longxue = true,//吸血bool
                 airen = true, // 嗲扒bool
                 baozhen = true, // 豹枕bool
                 zhencha = false; // 诊察bool
    #region -----> Item Duration Parameters Initialization (道具持续时间初始化)
    /// <summary>
    /// 此时间设计技能限制，为了简便学习理解，使用将状态类全部封装这个对象里面，使用接口，属性。和unity很多C#原生的技术栈
    /// </summary>
    public double[] statusTime = new double[7];
    /// <summary> 技能射击时射子弹的时间间隔 </summary>
    public float[] showtime = new float[2] {0.1f,0.1f};
    #endregion
    #region -----> Skill or Item Parameter UI Initialization (技能和道具UI属性初始化)
    /// <summary> 欧帝图标 </summary>
    [System.NonSerialized]
    public GameObject qzicon;
    /// <summary> UI 圆形秒表读条 </summary>
    [System.NonSerialized]
    public Image[] CDhuan;
    /// <summary> UI 秒表 </summary>
    [System.NonSerialized]
    public GameObject[] cdjs;
    /// <summary> 音源组件 </summary>
    [System.NonSerialized]
    public AudioSource shotse;
    /// <summary> CD冷却计时 </summary>
    public bool[] skillcdnow = new bool[3];
    /// <summary>
    /// Remaining cooldown seconds for each skill; SkillCD counts one down only while the matching
    /// skillcdnow flag is true.
    /// </summary>
    public float[] skcdtime = new float[3];
    #endregion
    /// <summary>
    /// UnityAPI 预封装数据 —— 单例模式
    /// </summary>
    public static StatusManager SManager
    {
        get
        {
            // Looks up the scene's StatusManager on first read and caches it. If none exists, the
            // field stays null and the search repeats on the next read.
            if (smanager==null)
            {
                smanager = FindObjectOfType(typeof(StatusManager)) as StatusManager;
            }
            return smanager;
        }
        set { smanager = value; }
    }
    /// <summary>
    /// BOOL封装值 Special Attribute (特殊手段)
    /// geter seter 欧帝技能bool值
    /// </summary>
    public bool Oeder
    {
        get { return oeder; }
        set { oeder = value; }
    }
    /// <summary>
    /// BOOL封装值 Special Attribute (特殊手段)
    /// geter seter 吸血技能bool值
    /// </summary>
    public bool Longxue
    {
        get { return longxue; }
        set { longxue = value; }
    }
    /// <summary>
    /// BOOL封装值 Special Attribute (特殊手段)
    /// geter seter 嗲扒技能bool值
    /// </summary>
    public bool Airen
    {
        get { return airen; }
        set { airen = value; }
    }
    /// <summary>
    /// BOOL封装值 Special Attribute (特殊手段)
    /// geter seter 豹枕技能bool值
    /// </summary>
    public bool Baozhen
    {
        get { return baozhen; }
        set { baozhen = value; }
    }
    /// <summary>
    /// BOOL封装值 Special Attribute (特殊手段)
    /// geter seter 诊察技能bool值
    /// </summary>
    public bool Zhencha
    {
        get { return zhencha; }
        set { zhencha = value; }
    }
    /// <summary>
    /// 这个方法用于Start 都会被调用一次，“在当前生命周期”
    /// </summary>
    public void Start()
    {
        // Update and FixedUpdate index into CDhuan and cdjs, so these references must be copied
        // before the first frame; Unity runs Start before this object's first Update or
        // FixedUpdate.
        CDhuan = UiManger.UIInstance.CDhuan;
        cdjs = UiManger.UIInstance.cdjs;
        shotse = UiManger.UIInstance.shotse;
    }
    private void Update()
    {
        // An item timer counts down only while its flag is on; StatusTimeManger then turns the
        // flag off once the timer reaches 0.
        if (Longxue)
        {
            statusTime[3] -= Time.deltaTime;
        }
        if (Airen)
        {
            statusTime[4] -= Time.deltaTime;
        }
        if (baozhen)
        {
            statusTime[5] -= Time.deltaTime;
        }
        if (zhencha)
        {
            statusTime[6] -= Time.deltaTime;
        }
        StatusTimeManger(); // 药剂持续时间管理器
    }
    private void FixedUpdate()
    {
        // Inside FixedUpdate, Time.deltaTime returns the fixed step, so skill durations and
        // cooldowns advance at the fixed rate regardless of frame rate.
        SkillCD(); // 技能CD控制方法
        SkillJS(); // 技能读条方法
        if (skillboll[0] == true)
        {
            // The accumulator starts at 0.1, so the first activation fires on its first fixed
            // step. Resetting to 0 afterwards drops any overshoot past 0.1.
            showtime[0] += Time.deltaTime; // 固定计时器
            if (showtime[0] >= 0.1f) // 射击，射击技能计时器
            {
                Shooting(); // 射击方法：每到固定时间就执行一次
                showtime[0] = 0; // 重置计时器
            }
        }
        if (skillboll[1] == true)
        {
            showtime[1] += Time.deltaTime; // 固定计时器
            // Bursts fires every 0.3 s; this accumulator starts at 0.1, so the first burst of the
            // first activation comes about 0.2 s in.
            if (showtime[1] >= 0.3f)//豹蘑，豹蘑技能计时器
            {
                Bursts(); // 豹蘑方法：每到固定时间就执行一次
                showtime[1] = 0; // 重置计时器
            }
        }
    }
    public void ReSkillCd()
    {
    }

    
    /// <summary>
    /// 闪电链技能方法
    /// </summary>
    #region -----> Skill Method (技能方法)
    public void Bursts()
    {
        // Spawns an effect at a random point, then damages every Enemy-tagged object by
        // skill3hurt. With no enemies, only the sound and the effect happen.
        float x = UnityEngine.Random.Range(0.7f, 5.20f); // 随机获取任意一个区间内的Float值
        float y = UnityEngine.Random.Range(0.05f, -0.75f); // 随机获取任意一个区间内的Float值

        Vector3 v3 = new Vector3(x, y);

        GkManage.GkInstance.bgm.PlayOneShot(Resources.Load("SE/Cannon") as AudioClip);
        Instantiate(Resources.Load<GameObject>("Prefab/bz1"), v3, Quaternion.identity);
        GameObject[] enemy = GameObject.FindGameObjectsWithTag("Enemy");
        if (enemy.Length < 1)
        {
            return;
        }
        foreach (GameObject item in enemy)
        {
            item.GetComponent<Enemy>().Diaoxie(skill3hurt);
        }
    }

    /// <summary>
    /// 子弹射击技能方法
    /// </summary> 
    public void Shooting()
    {
        CharacterManager.CmInstance.atkse[0].PlayOneShot(CharacterManager.CmInstance.atkse[0].clip);
        float x = UnityEngine.Random.Range(-3.6f, -0.7f); // 随机获取任意一个区间内的Float值
        float y = UnityEngine.Random.Range(0.5f, -2f); // 随机获取任意一个区间内的Float值

        Vector3 v3 = new Vector3(x, y);
        Instantiate(Resources.Load<GameObject>("Prefab/SQobject"), v3, Quaternion.identity);

        GameObject[] enemy = GameObject.FindGameObjectsWithTag("Enemy");
        if (enemy.Length < 1)
        {
            return;
        }
        // Finds the enemy with the smallest local x by keeping the best one so far in enemy[0],
        // and only that enemy takes skill2hurt. For example, x values 2, -1 and 3 leave the enemy
        // at -1 in enemy[0].
        double firstpositionx = enemy[0].transform.localPosition.x;
        for (int i = 0; i < enemy.Length; i++)
        {
            if (firstpositionx > enemy[i].transform.localPosition.x)
            {
                enemy[0] = enemy[i];
                firstpositionx = enemy[i].transform.localPosition.x;
            }
        }
        enemy[0].GetComponent<Enemy>().Diaoxie(skill2hurt);

    }
    #endregion
    /// <summary>
    /// 技能CD冷却方法
    /// </summary>
    public void SkillCD()
    {
        if (skillcdnow[0] == true)
        {
            skcdtime[0] -= Time.deltaTime;
            // The ring shows the share of cooldown left, so 90 of 180 s gives 0.5. The text rounds
            // to whole seconds, so 89.6 shows as 90.
            cdjs[0].GetComponent<Image>().fillAmount = (float)(skcdtime[0] / oederCD);
            cdjs[0].GetComponentInChildren<Text>().text = skcdtime[0].ToString("F0");
            if (skcdtime[0] <= 0)
            {
                skillcdnow[0] = false;
                cdjs[0].SetActive(false);
                if (Oeder == false)
                {
                    CDhuan[4].fillAmount = 1f;
                }
            }
        }
        if (skillcdnow[1] == true)
        {
            skcdtime[1] -= Time.deltaTime;
            cdjs[1].GetComponent<Image>().fillAmount = (float)(skcdtime[1] / shootingCD);
            cdjs[1].GetComponentInChildren<Text>().text = skcdtime[1].ToString("F0");
            if (skcdtime[1] <= 0)
            {
                skillcdnow[1] = false;
                cdjs[1].SetActive(false);
                if (skillboll[0] == false)
                {
                    CDhuan[5].fillAmount = 1f;
                }
            }
        }
        if (skillcdnow[2] == true)
        {
            skcdtime[2] -= Time.deltaTime;
            cdjs[2].GetComponent<Image>().fillAmount = (float)(skcdtime[2] / burstsCD);
            cdjs[2].GetComponentInChildren<Text>().text = skcdtime[2].ToString("F0");
            if (skcdtime[2] <= 0)
            {
                skillcdnow[2] = false;
                cdjs[2].SetActive(false);
                if (skillboll[1] == false)
                {
                    CDhuan[6].fillAmount = 1f;
                }
            }
        }
    }
    /// <summary>
    /// 技能读条方法
    /// </summary>
    public void SkillJS()
    {
        // While a skill runs, its ring drains as remaining time over total, so 5 of 10 s left
        // gives 0.5.
        if (Oeder == true)
        {
            statusTime[0] -= Time.deltaTime;
            CDhuan[4].fillAmount = (float)(statusTime[0] / sk1continued);
            // When the duration runs out, the skill ends and passes to SkillCD: the full cooldown
            // is loaded and skillcdnow is set. The icon created in UseSkill is destroyed here.
            if (statusTime[0] <= 0)
            {
                Instantiate(Resources.Load<GameObject>("Prefab/buffbz"));
                Oeder = false;
                Destroy(qzicon);
                qzicon = null;
                skcdtime[0] = (float)oederCD;
                skillcdnow[0] = true;
                cdjs[0].SetActive(true);
                if (skillcdnow[0] == true)
                {
                    CDhuan[4].fillAmount = 1f;
                }
            }
        }
        if (skillboll[0] == true)
        {
            statusTime[1] -= Time.deltaTime;
            CDhuan[5].fillAmount = (float)(statusTime[1] / sk2continued);
            if (statusTime[1] <= 0)
            {
                // Stops the shot sound that UseSkill started.
                shotse.Stop();
                skillboll[0] = false;
                skcdtime[1] = (float)shootingCD;
                skillcdnow[1] = true;
                cdjs[1].SetActive(true);
                if (skillcdnow[1] == true)
                {
                    CDhuan[5].fillAmount = 1f;
                }
            }
        }
        if (skillboll[1] == true)
        {
            statusTime[2] -= Time.deltaTime;
            CDhuan[6].fillAmount = (float)(statusTime[2] / sk3continued);
            if (statusTime[2] <= 0)
            {
                skillboll[1] = false;
                skcdtime[2] = (float)burstsCD;
                skillcdnow[2] = true;
                cdjs[2].SetActive(true);
                if (skillcdnow[2] == true)
                {
                    CDhuan[6].fillAmount = 1f;
                }
            }
        }
    }
    #region -----> Skill Activation Method (技能启动方法)
    /// <summary>
    ///启动技能方法 
    //? 这个方法里面包含很多业务逻辑，如果采用c#剥离出来，可能会导致
    //? 很多代码性能消耗 unityAPI依赖量大我为什么我不这么做
    /// </summary>
    public void UseSkill(int id)
    {
        // id must be 0 to 2, because skillcdnow is indexed before the switch and any other id
        // throws. A skill cannot start while it is cooling down or already running.
        if (skillcdnow[id] == true)
        {
            return;
        }
        switch (id)
        {
            case 0: 
                if (Oeder == true) { return; }
                // Loads the full duration that SkillJS will count down.
                statusTime[0] = sk1continued;
                Instantiate(Resources.Load<GameObject>("Prefab/buffbz")); // 技能光环
                GkManage.GkInstance.bgm.PlayOneShot(Resources.Load("SE/FPSM4") as AudioClip, 0.7f);
                GkManage.GkInstance.bgm.PlayOneShot(Resources.Load("SE/BuffU03") as AudioClip, 1.4f);
                // Kept in qzicon so that SkillJS or YaoEnd can destroy it when the skill ends.
                qzicon = Instantiate(Resources.Load<GameObject>("Prefab/qz"));

                Oeder = true;
                break;
            case 1: 
                if (skillboll[0] == true) { return; }
                statusTime[1] = sk2continued;
                skillboll[0] = true;
                shotse.Play();
                break;
            case 2: 
                if (skillboll[1] == true) { return; }
                statusTime[2] = sk3continued;
                skillboll[1] = true; // 激活
                break;
        }
        
    }
    #endregion
    /// <summary>
    /// 技能升级方法
    /// </summary>
    #region -----> Skill Level Up Method (技能升级方法)

    /// <summary>
    /// 欧帝技能升级逻辑方法
    /// </summary>
    /// <param name=type>功能选择</param>
    public void UpSkill1(int type)
    {
        switch (type)
        {
            case 1: //技能欧帝之晴杯 加成提高
                // Each upgrade checks gold first and returns unchanged if there is not enough;
                // after applying the upgrade, its price grows. In this case 500 becomes 500 + (125
                // + 100) = 725.
                if (GameManager.Gmanager.Gamegold < sk1Cost[0]) { return; } // 金钱不满足条件
                increase += 0.5f;
                GameManager.Gmanager.GoldConsumption(sk1Cost[0]);
                sk1Cost[0] += (long)(sk1Cost[0] * 0.25f + 100);
                break;
            case 2:
                if (GameManager.Gmanager.Gamegold < sk1Cost[1]) { return; }
                // The cut grows with each purchase: 180 becomes 179.1 on the first buy, then 179.1
                // minus 0.505% gives about 178.1955 on the second.
                oederCD = oederCD - (oederCD * (0.005 * (1 + cdcz[0] / 100)));
                // Formatting to 10 decimals and parsing back rounds the cooldown to 10 decimal
                // places.
                oederCD = double.Parse(oederCD.ToString("F10"));
                cdcz[0]++;
                GameManager.Gmanager.GoldConsumption(sk1Cost[1]);
                // This price grows by 20% plus 100, so 500 becomes 700; the case 3 price grows by
                // 15% plus 100, so 500 becomes 675.
                sk1Cost[1] += (long)(sk1Cost[1] * 0.2f + 100);
                break;
            case 3:
                if (GameManager.Gmanager.Gamegold < sk1Cost[2]) { return; }
                sk1continued += 0.1;
                GameManager.Gmanager.GoldConsumption(sk1Cost[2]);
                sk1Cost[2] += (long)(sk1Cost[2] * 0.15f + 100);//技能持续时间加强
                break;
        }
    }
    /// <summary>
    /// 射击技能升级逻辑方法
    /// </summary>
    /// <param name=type>功能选择</param>
    public void UpSkill2(int type)
    {
        switch (type)
        {
            case 1:
                if (GameManager.Gmanager.Gamegold < sk2Cost[0]) { return; }
                // The cast truncates, so damage 5 becomes 5 + 5 = 10, then 10 + 6 = 16.
                skill2hurt += (long)(skill2hurt * 0.128 + 5); // (long) 类型强制转换
                GameManager.Gmanager.GoldConsumption(sk2Cost[0]);
                sk2Cost[0] += (long)(sk2Cost[0] * 0.25f + 100);
                break;
            case 2:
                if (GameManager.Gmanager.Gamegold < sk2Cost[1]) { return; }
                shootingCD = shootingCD - (shootingCD * (0.005 * (1 + cdcz[1] / 100)));
                shootingCD = double.Parse(shootingCD.ToString("F10"));
                cdcz[1]++;
                GameManager.Gmanager.GoldConsumption(sk2Cost[1]);
                sk2Cost[1] += (long)(sk2Cost[1] * 0.2f + 100);
                break;
            case 3:
                if (GameManager.Gmanager.Gamegold < sk2Cost[2]) { return; }
                sk2continued += 0.06;
                GameManager.Gmanager.GoldConsumption(sk2Cost[2]);
                sk2Cost[2] += (long)(sk2Cost[2] * 0.15f + 100);
                break;
        }
    }
    /// <summary>
    /// 豹蘑技能升级逻辑方法
    /// </summary>
    /// <param name=type>功能选择</param>
    public void UpSkill3(int type)
    {
        switch (type)
        {
            case 1:
                if (GameManager.Gmanager.Gamegold < sk3Cost[0]) { return; }
                // Damage 35 becomes 35 + (long)(4.48 + 35) = 74.
                skill3hurt += (long)(skill3hurt * 0.128 + 35);
                GameManager.Gmanager.GoldConsumption(sk3Cost[0]);
                sk3Cost[0] += (long)(sk3Cost[0] * 0.25f + 100);
                break;
            case 2:
                if (GameManager.Gmanager.Gamegold < sk3Cost[1]) { return; }
                burstsCD = burstsCD - (burstsCD * (0.005 * (1 + cdcz[2] / 100)));
                burstsCD = double.Parse(burstsCD.ToString("F10"));
                cdcz[2]++;
                GameManager.Gmanager.GoldConsumption(sk3Cost[1]);
                sk3Cost[1] += (long)(sk3Cost[1] * 0.2f + 100);
                break;
            case 3:
                if (GameManager.Gmanager.Gamegold < sk3Cost[2]) { return; }
                sk3continued += 0.03;
                GameManager.Gmanager.GoldConsumption(sk3Cost[2]);
                sk3Cost[2] += (long)(sk3Cost[2] * 0.15f + 100);
                break;
        }
    }
    #endregion

    #region -----> Statustime (药剂持续时间管理器)
    /// <summary> 药剂持续时间管理器</summary>
    public void StatusTimeManger()
    {
        // Runs after Update's decrement, so a flag turns off on the same frame its timer reaches
        // 0.
        LongxueTime();
        AirenTime();
        BaozhenTime();
        ZhenchaTime();
    }
    /// <summary>
    /// 吸血持续时间方法
    /// </summary>
    public void LongxueTime()
    {
        if (longxue == true)
        {
            // Items last 30 s, so the ring shows remaining time over 30; 15 s left gives 0.5.
            CDhuan[0].fillAmount = ((float)statusTime[3] / 30f);
            if (statusTime[3] <= 0)
            {
                Longxue = false;
            }
        }
    }
    /// <summary>
    /// 嗲扒持续时间方法
    /// </summary>
    public void AirenTime()
    {
        if (Airen == true)
        {
            CDhuan[1].fillAmount = ((float)statusTime[4] / 30f);
            if (statusTime[4] <= 0)
            {
                Airen = false;
            }
        }
    }
    /// <summary>
    /// 豹枕持续时间方法
    /// </summary>
    public void BaozhenTime()
    {
        if (Baozhen == true)
        {
            CDhuan[2].fillAmount = ((float)statusTime[5] / 30f);
            if (statusTime[5] <= 0)
            {
                Baozhen = false;
            }
        }
    }
    /// <summary>
    /// 诊察持续时间方法
    /// </summary>
    public void ZhenchaTime()
    {
        if (Zhencha == true)
        {
            CDhuan[3].fillAmount = ((float)statusTime[6] / 30f);
            if (statusTime[6] <= 0)
            {
                Zhencha = false;
            }
        }
    }
    #endregion
    /// <summary>
    /// 药剂按钮激活方法
    /// </summary>
    /// <param name="id">对应id</param>
    #region -----> The medicine (药剂方法)
    /// <summary>
    /// 药剂方法
    /// </summary>
    public void YaojiButton(int id)
    {
        // Only indices 3 to 6 carry real flags, while 0 to 2 are fixed at false. An item that is
        // already running is ignored rather than refreshed.
        bool[] fal = new bool[7] { false, false, false, Longxue, Airen, Baozhen, Zhencha };
        if (fal[id] == true) { return; }
        if (GameManager.Gmanager.item[id] <= 0)
        {
            // When stock is empty, a confirmation window offers the shop button's click action
            // instead of using the item.
            UiManger.UIInstance.ConFirmationWindow("道具数量不足，是否前往商场？", UiManger.UIInstance.shangcheng.onClick.Invoke);
        }
        else
        {
            GameManager.Gmanager.item[id]--;
            // Each use sets the timer to 30 s, matching the divisor used by the ring updates.
            statusTime[id] = 30f;
            switch (id)
            {
                case 3:
                    Longxue = true;
                    break;
                case 4:
                    Airen = true;
                    break;
                case 5:
                    Baozhen = true;
                    break;
                case 6:
                    Zhencha = true;
                    break;
            }
        }
    }
    #endregion
    /// <summary>
    /// 重置为 默认状态
    /// </summary>
    #region -----> Reset (设置为默认状态)
    public void YaoEnd()
    {
        // Zeroing an active skill's duration lets the next SkillJS end it and start its normal
        // cooldown.
        if (skillboll[0] == true)
        {
            statusTime[1] = 0;
        }
        if (skillboll[1] == true)
        {
            statusTime[2] = 0;
        }
        if (Oeder == true)
        {
            statusTime[0] = 0;
        }
        // Skill rings are set to full, and countdowns are shown only for skills that are already
        // cooling down.
        CDhuan[4].fillAmount = 1;
        CDhuan[5].fillAmount = 1;
        CDhuan[6].fillAmount = 1;
        if (skillcdnow[0] == true)
        {
            cdjs[0].SetActive(true);
        }
        else
        {
            cdjs[0].SetActive(false);
        }
        if (skillcdnow[1] == true)
        {
            cdjs[1].SetActive(true);
        }
        else
        {
            cdjs[1].SetActive(false);
        }
        if (skillcdnow[2] == true)
        {
            cdjs[2].SetActive(true);
        }
        else
        {
            cdjs[2].SetActive(false);
        }
        #region set all statustime default
        // Writes the fields directly, turning every item off and emptying its ring; the item
        // timers keep their values.
        longxue = false;
        airen = false;
        baozhen = false;
        zhencha = false;
        CDhuan[0].fillAmount = 0;
        CDhuan[1].fillAmount = 0;
        CDhuan[2].fillAmount = 0;
        CDhuan[3].fillAmount = 0;
        #endregion
        // Removes the first skill's icon at once rather than waiting for SkillJS to end the skill.
        if (qzicon != null)
        {
            Destroy(qzicon);
        }
    }
    #endregion
    public void NewDalibao()
    {
    }
}
