/*
 * Defines the MonoBehaviour that runs one enemy on the field: it loads the enemy's stats from
 * JSON, scales them to the current level, moves the enemy and runs a per-name special skill in
 * battle, takes and deals damage, and pays out rewards on death. Awake loads and grows the stats.
 * Start then applies boss multipliers, so boss bonuses are applied on top of the already grown
 * values. Update calls Enemydie every frame and, in battle, advances the shared timer t that each
 * BossRun skill compares against and resets. Enemies affect each other by finding every object
 * tagged "Enemy" and changing that enemy's hp, speed, crit or wudi flag.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;



    /// <summary>
    /// Per-enemy state lives in public fields so that other enemies' skills can read and change
    /// them directly through GetComponent&lt;Enemy&gt;().
    /// </summary>
    [System.Serializable]
    public class Enemy : MonoBehaviour
    {
        public string ename;  //敌人名字
        public string img;  //敌人图片名字
        public long maxhp; //敌人最大血量
        /// <summary>
        /// Writes through the Ehp property are capped at maxhp. Direct writes to this field, as in
        /// AtkEnemy and Diaoxie, are not capped and can push it below zero.
        /// </summary>
        public long ehp;  //敌人血量
        /// <summary>
        /// Units per second moved left in battle. AtkEnemy and Diaoxie knock the enemy back by a
        /// tenth of this value.
        /// </summary>
        public double espeed; //敌人移动速度
        public int growjg;  //敌人成长阶段
        public long dgold;  //敌人死亡获得金币
        public int dzc;  //敌人死亡获得历练
        public double fdown;//怪物概率掉落道具
        public int eatk;  //敌人攻击力
        /// <summary>
        /// Added to the 100 in Criticalhit's roll range, so a higher value lowers the player's
        /// chance of a critical hit on this enemy.
        /// </summary>
        public double kcrt;  //敌人必杀率
        public bool bosstag; //敌人是不是Boss

        /// <summary>
        /// When true, killing this enemy in battle adds one to GkManage.BattleJD.
        /// </summary>
        public bool battleadd;//是不是计入闯关进度

        public GameObject damage; //伤害预制体
        private Animator anim;  //敌人动画播放器
        /// <summary>
        /// Advances only while in battle and still tagged. BossRun compares it with each skill's
        /// interval and resets it to 0, or to a negative value to lengthen the next wait.
        /// </summary>
        public float t;  //时间
        /// <summary>
        /// Base factor in EnemyAutoGrow's per-stage multiplier. Nothing in this class changes it
        /// from 1.
        /// </summary>
        private double growfd = 1;  //敌人成长幅度

        /// <summary>
        /// While set, a normal hit deals 1 and a critical hit deals 2, whatever the attack would
        /// have dealt. Several skills turn it on or off for other enemies.
        /// </summary>
        public bool wudi;//无敌
        public Enemy()
        {
        }

        public long Maxhp
        {
            get
            {
                return maxhp;
            }
            set
            {
                maxhp = value;
            }
        }
        /// <summary>
        /// The setter caps the value at maxhp, so healing through RestoreHP can never raise hp
        /// above the maximum.
        /// </summary>
        public long Ehp
        {
            get
            {
                return ehp;
            }
            set
            {

                if (value > maxhp)
                {
                    value = maxhp;
                }
                ehp = value;
            }
        }


        /// <summary>
        /// Runs before Start, so the stats are already grown by the time Start applies the boss
        /// multipliers.
        /// </summary>
        void Awake()
        {

          // Fills the stat fields from the shared enemy data held by GkManage. This must come
          // first because EnemyAutoGrow scales the loaded values.
          NewEnemy(GkManage.ejson);
            if (this.gameObject.tag == "Boss")
            {
                bosstag = true;
            }

            // Outside battle the enemy grows by the player's Explorelv. In battle it grows by the
            // stage's battlelv instead.
            if (!GkManage.GkInstance.Battle)
            {
                EnemyAutoGrow();
            }
            else
            {
                EnemyAutoGrow(GkManage.GkInstance.battlelv);
            }
        }

        /// <summary>
        /// Copies stats from a single JSON record. Only these nine fields are assigned; ename, eatk
        /// and battleadd keep their serialized values.
        /// </summary>
        public void NewEnemy(JsonData enemyjson)
        {
            Debug.Log(enemyjson);
            img = (string)enemyjson["img"];
            maxhp = (long)enemyjson["maxhp"];
            ehp = (long)enemyjson["ehp"];
            espeed = (double)enemyjson["espeed"];
            growjg = (int)enemyjson["growjd"];
            dgold = (long)enemyjson["dgold"];
            dzc = (int)enemyjson["dzc"];
            fdown= (double)enemyjson["fdown"];
            kcrt = (double)enemyjson["kcrt"];
        }

        /// <summary>
        /// 创建新敌人
        /// </summary>
        /// <param name="ed">从主机获取的敌人数据</param>
        public void NewEnemy(Dictionary<string, JsonData> ed)
        {
            // Looks up the record under this object's name with the clone suffix removed. For
            // example, "e_26(Clone)" looks up key "e_26". A name with no matching key makes the
            // dictionary indexer throw.
            JsonData ej = ed[name.Replace("(Clone)", null)];
            ename = (string)ej["name"];
            img = (string)ej["img"];
            // These values are read as int and then widened into the long fields.
            maxhp = (int)ej["maxhp"];
            ehp = (int)ej["ehp"];
            espeed = (double)ej["espeed"];
            growjg = (int)ej["growjg"];
            dgold = (int)ej["dgold"];
            dzc = (int)ej["dzc"];
            fdown = (double)ej["fdown"];
            kcrt = (double)ej["kcrt"];
            battleadd = (bool)ej["badd"];
            eatk = (int)ej["eatk"];
        }

        /// <summary>
        /// Grows the enemy by the player's Explorelv. Awake calls this overload outside battle.
        /// </summary>
        public void EnemyAutoGrow()
        {
            EnemyAutoGrow(GameManager.Gmanager.Explorelv);
        }

        /// <summary>
        /// 敌人自动成长
        /// </summary>
        public void EnemyAutoGrow(int btlv)
        {
            // Integer division gives the number of completed growth stages. growjg must be
            // nonzero. If btlv is below growjg, jd is 0 and fdgrow is 1, so hp and gold stay the
            // same while crit and attack still change.
            int jd = btlv / growjg;
            // growfd is a double, so this division is done in floating point. For example, growjg
            // 5 and btlv 20 give 1 + 100/28 ≈ 4.571.
            double castparm = 1 + growfd * growjg *20 / (btlv+8);
            // The per-stage factor compounds once per stage. Continuing the example, 4.571^4 ≈
            // 436.6, so a maxhp of 100 becomes about 43,660.
            double fdgrow = Mathf.Pow((float)castparm, jd);
            maxhp = (long)(maxhp * fdgrow);
            ehp = (long)(ehp * fdgrow);
            // The grown crit value is divided by 1 + 2.3·btlv. For example, at btlv 20 the divisor
            // is 47, so with fdgrow 436.6 a kcrt of 5 becomes about 46.4.
            kcrt = kcrt * fdgrow/(1+btlv*2.3);


            // Applies diminishing returns in tiers, each tier acting on the value the previous
            // tier left. For example, a raw 1000 becomes 100 + 900/3 = 400, then 200 + 200/2 =
            // 300; it is not above 500, so it stops there.
            if (kcrt > 100)
            {
                kcrt = 100 + (kcrt-100)/3;
                if (kcrt > 200)
                {
                    kcrt = 200 + (kcrt-200)/2;
                }
                if (kcrt>500)
                {
                    kcrt = 500 + (kcrt - 500) / 2;
                }
                if (kcrt>1000)
                {
                    kcrt = 1000 + (kcrt - 1000) / 2;
                }
            }

            // Gold grows 1.6 times faster than hp. For example, dgold 10 with fdgrow 436.6 becomes
            // about 6,985.
            dgold =(long)( dgold * fdgrow*1.6);
            // Attack grows linearly with level, by 15% of the base per level. At btlv 20 it is
            // multiplied by 4.
            eatk = (int)(eatk * (1+ btlv * 0.15f));
            // Experience always grows with Explorelv, even when EnemyAutoGrow was called with
            // battlelv. For example, dzc 40 at Explorelv 80 becomes 40 + 80 = 120.
            dzc += (int)(((float)GameManager.Gmanager.Explorelv * dzc) / 40);
        }

        // Start is called before the first frame update
        void Start()
        {
            // A boss prefab is recognized by its "Boss" tag. It is retagged "Enemy" at the end of
            // this block, so it can be found, hit and killed like any other enemy, while bosstag
            // keeps the boss status.
            if (tag == "Boss")
            {
                //体积变大1.5倍
                transform.localScale = transform.localScale * 1.5f;
                bosstag = true;
                // These multipliers apply to the already grown stats. For example, a grown maxhp
                // of 43,660 becomes 436,600.
                maxhp = maxhp * 10;
                ehp = ehp * 10;
                fdown = fdown * 5;

                dgold = dgold * 10;
                // Bosses move at a quarter of their normal speed.
                espeed = espeed / 4;

                // The attack multiplier is applied once here. BossRun and Peng later use eatk as
                // the damage dealt to the player.
                eatk = eatk * 99999;
               tag = "Enemy";
            }
        // Every damage and heal popup this enemy creates uses this prefab, so it must load before
        // any hit, heal or skill fires.
        damage = Resources.Load<GameObject>("Prefab/Damage");
            anim = GetComponent<Animator>();

          
        }


        // Update is called once per frame
        void Update()
        {
            // Runs every frame before movement. Enemydie does nothing unless hp is at or below
            // zero and the tag is still "Enemy".
            Enemydie();

            // A dead enemy is retagged "Untagged" by Enemydie, so it stops moving and stops using
            // skills while its death animation plays.
            if(GkManage.GkInstance.Battle && this.tag != "Untagged")
            {
                t+= Time.deltaTime;
               // A negative x translation moves the enemy left. For example, an espeed of 2 moves
               // it 2 units per second.
               float distance = -1 * Time.deltaTime * (float)espeed;
                transform.Translate(distance, 0, 0);
                BossRun(ename);
                // Knockback from hits pushes the enemy right. This clamp stops it from being
                // pushed past x = 6.5.
                if (gameObject.transform.localPosition.x >= 6.5f)
                {
                    gameObject.transform.localPosition = new Vector3(6.5f, gameObject.transform.localPosition.y, gameObject.transform.localPosition.z);
                }
            }

            //当动画播放完成后销毁

                if(anim.GetCurrentAnimatorStateInfo(0).IsName("die2"))
            {
                // normalizedTime reaches 1 when the first loop of the death clip has finished
                // playing. Only then is the object removed.
                if (anim.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1.0f)
                {
                    if (bosstag)
                    {
                        // Clears the UI's boss-hp flag before the boss object is destroyed.
                        UiManger.UIInstance.Bosshpnow = false;
                    }
                    DestroyImmediate(gameObject);
                }

            }
        }

        /// <summary>
        /// Picks a special skill by the enemy's ename; names with no case do nothing. Most cases
        /// wait for t to pass an interval, act, then reset t. A case that returns early on an empty
        /// enemy list skips that reset, so it tries again on the next frame.
        /// </summary>
        public void BossRun(string id)
        {
            switch (id)
            {
                case "MonsterScarecrow":
                    // Every 3 seconds, spawns the prefab at enemylist index 27 under the live
                    // enemy list, at this enemy's x position.
                    if (t >= 3)
                {
                        GameObject cr = Instantiate(GkManage.GkInstance.enemylist[27]);

                        cr.transform.SetParent(GkManage.GkInstance.nowenemyelist.transform);
                        cr.transform.localPosition = new Vector3(this.gameObject.transform.localPosition.x, cr.transform.localPosition.y);
                        t = 0;
                    }


                    break;
                case "erlan":
                 
                    // Every 4 seconds, heals itself by 1% of maxhp through RestoreHP, so hp never
                    // rises above maxhp.
                    if (t >=4)
                    {
                        RestoreHP((long)(maxhp*0.01));
                        t = 0;
                    }
                    break;
                case "devilerlan":
                    if (t >= 3)
                    {
                        GkManage.GkInstance.bgm.PlayOneShot(Resources.Load("SE/BUFF") as AudioClip);
                        GameObject[] elist = GameObject.FindGameObjectsWithTag("Enemy");
                        if (elist.Length < 1)
                        {
                            return;
                        }
                        long ellhp = 0;
                        // At full hp, this skill buffs allies. Otherwise it drains each ally and
                        // heals itself by the total drained.
                        if(ehp >= maxhp)
                        {

                            foreach (GameObject ec in elist)
                            {
                                if (ec.GetComponent<Enemy>().ename != "devilerlan")
                                {
                                    ec.GetComponent<Enemy>().RestoreHP((long)(ec.GetComponent<Enemy>().Maxhp* 0.1));
                                    ec.GetComponent<Enemy>().espeed += 0.1;
                                }
                            }
                        }
                        else
                        {
                            foreach (GameObject ec in elist)
                            {
                                if (ec.GetComponent<Enemy>().ename != "devilerlan")
                                {
                                    ec.GetComponent<Enemy>().Diaoxie((long)(ec.GetComponent<Enemy>().Maxhp * 0.1));
                                    // The self-heal adds up the nominal 10% of each ally's maxhp,
                                    // even when Diaoxie actually removed 1, 2 or a doubled amount.
                                    // For example, two allies with maxhp 1000 and a self maxhp of
                                    // 5000 heal it by 50 + 200 = 250.
                                    ellhp += (long)(ec.GetComponent<Enemy>().Maxhp * 0.1);
                                }
                            }

                            RestoreHP((long)(maxhp * 0.01 + ellhp));
                        }


                        t = 0;
                    }
                    break;
                case "Ibuki":
                    if (t >= 5)
                    {
                        GkManage.GkInstance.bgm.PlayOneShot(Resources.Load("SE/Throw") as AudioClip);
                        RestoreHP((long)(maxhp * 0.01));
                        // At half hp or below, three projectiles are thrown instead of two. Each
                        // is the prefab at index 34, pushed left by a random force.
                        if (ehp <= maxhp*0.5)
                        {
                           GameObject bbl = Instantiate(GkManage.GkInstance.enemylist[34]);
                            bbl.GetComponent<Rigidbody>().AddForce(Random.Range(-25, 0), 5f, 0f);
                           GameObject bbm = Instantiate(GkManage.GkInstance.enemylist[34]);
                            bbm.GetComponent<Rigidbody>().AddForce(Random.Range(-25, 0), 5f, 0f);
                           GameObject bbr = Instantiate(GkManage.GkInstance.enemylist[34]);
                            bbr.GetComponent<Rigidbody>().AddForce(Random.Range(-20, 0), 5f, 0f);
                        }
                        else
                        {
                         GameObject bbl = Instantiate(GkManage.GkInstance.enemylist[34]);
                            bbl.GetComponent<Rigidbody>().AddForce(Random.Range(-25, 0), 5f, 0f);
                            GameObject bbr = Instantiate(GkManage.GkInstance.enemylist[34]);
                            bbr.GetComponent<Rigidbody>().AddForce(Random.Range(-25, 0), 5f, 0f);
                        }
                        t = 0;
                    }
                    break;
                case "Gers":
                    if (t >= 7)
                    {
                        GkManage.GkInstance.bgm.PlayOneShot(Resources.Load("SE/BUFF") as AudioClip);
                        RestoreHP((long)(maxhp * 0.01));
                        // Each cast divides its own speed by 10 and multiplies its crit by 10. The
                        // Nuclear Reactor case and the Reactor's death undo this for every Gers on
                        // the field.
                        espeed = espeed / 10;
                        kcrt = kcrt * 10;

                        GameObject gersamok = Instantiate(GkManage.GkInstance.enemylist[35], gameObject.transform.position,Quaternion.identity);
                        gersamok.transform.SetParent(GkManage.GkInstance.nowenemyelist.transform);
                        // Places the spawned object 2.28 units left of and 0.5 units below this
                        // enemy in world space.
                        gersamok.transform.position = new Vector3(gameObject.transform.position.x - 2.28f, gersamok.transform.position.y - 0.5f);
                        t = 0;
                    }
                    break;
                case "Nuclear Reactor":
                    // A single shot: after 4.5 seconds it damages the player by eatk, restores
                    // every Gers' speed and crit, and destroys itself.
                    if (t >= 4.5)
                    {
                        GkManage.GkInstance.bgm.PlayOneShot(Resources.Load("SE/Cannon") as AudioClip);
                        Instantiate<GameObject>(Resources.Load<GameObject>("Prefab/GuangShu"), gameObject.transform.position, Quaternion.identity);
                        Instantiate<GameObject>(damage, Camera.main.WorldToScreenPoint(GkManage.GkInstance.dxd), Quaternion.identity).GetComponent<Damagetext>().Insdamage(3, eatk);
                        GameManager.Gmanager.hpnow -= eatk;
                        GameObject[] elist = GameObject.FindGameObjectsWithTag("Enemy");
                        if (elist.Length < 1)
                        {
                            return;
                        }
                        foreach (GameObject ec in elist)
                        {
                            if (ec.GetComponent<Enemy>().ename == "Gers")
                            {
                                ec.GetComponent<Enemy>().espeed = ec.GetComponent<Enemy>().espeed * 10;
                                ec.GetComponent<Enemy>().kcrt = ec.GetComponent<Enemy>().kcrt / 10;
                            }
                        }

                        Destroy(gameObject);
                        t = 0;
                    }
                    break;
                case "Fellerphils":
                    // Keeps this enemy permanently in the wudi state with zero attack. Every
                    // second it heals to full and speeds up by 0.05.
                    if (wudi == false)
                    {
                        wudi = true;
                    }
                    if (eatk > 0)
                    {
                        eatk = 0;
                    }
                    if (t >= 1)
                    {
                        RestoreHP(maxhp);
                        espeed += 0.05;
                        t = 0;
                    }
                    break;
                case "Orochi":
                    if (t >= 7)
                    {
                        GkManage.GkInstance.bgm.PlayOneShot(Resources.Load("SE/BUFF") as AudioClip);
                        GameObject wa = Instantiate(GkManage.GkInstance.enemylist[45]);
                        wa.transform.SetParent(GkManage.GkInstance.nowenemyelist.transform);
                        wa.transform.localPosition = new Vector3(wa.transform.localPosition.x, wa.transform.localPosition.y + Random.Range(-0.2f, 1.0f));
                        t = 0;
                    }
                    break;
                case "PoisonFog":
                    // Every half second it speeds up by 0.02 and deals 30% of eatk to the player.
                    // It also heals the child named "e_33(Clone)" under "Enemylistnow", if one
                    // exists, by 5% of this enemy's own maxhp.
                    if (t >= 0.5)
                    {
                        espeed += 0.02;
                        Instantiate<GameObject>(damage, Camera.main.WorldToScreenPoint(GkManage.GkInstance.dxd), Quaternion.identity).GetComponent<Damagetext>().Insdamage(3, (int)(eatk * 0.3));
                        GameManager.Gmanager.hpnow -= (int)(eatk * 0.3);
                        GameObject wave = GameObject.Find("Enemylistnow");
                        // Transform.Find returns null when no child has that name, so a missing
                        // target is simply skipped.
                        Transform wavet = wave.transform.Find("e_33(Clone)");
                        GameObject wavee = wavet != null ? wavet.gameObject : null;
                        if (wavee != null)
                        {
                            wavee.GetComponent<Enemy>().RestoreHP((long)(maxhp * 0.05));
                        }

                        t = 0;
                    }
                    break;
                case "Explosive Fruit":
                    // Here wudi serves as a once-only flag. The first frame this enemy is at or
                    // below y = -2.3, it spawns the prefab at index 46 and destroys itself.
                    if (wudi == false)
                    {
                        if (transform.position.y <= -2.3)
                        {
                            GkManage.GkInstance.bgm.PlayOneShot(Resources.Load("SE/BUFF") as AudioClip);
                            GameObject good = Instantiate(GkManage.GkInstance.enemylist[46]);
                            good.transform.SetParent(GkManage.GkInstance.nowenemyelist.transform);
                            good.transform.localPosition = new Vector3(gameObject.transform.localPosition.x, good.transform.localPosition.y + Random.Range(0.2f, 0.4f));
                            wudi = true;
                            Destroy(gameObject);
                        }
                    }
                    break;
                case "Gatekeeper":
                    // Every 6 seconds it spawns the prefab at index 37, heals itself by 1%, and
                    // flips wudi on every enemy, itself included. Turning wudi off also fully
                    // heals the other enemies.
                    if (t >= 6)
                    {
                        t = 0;
                        GkManage.GkInstance.bgm.PlayOneShot(Resources.Load("SE/BUFF") as AudioClip);
                        GameObject gatefellerphilsbuff = Instantiate(GkManage.GkInstance.enemylist[37]);
                        gatefellerphilsbuff.transform.SetParent(GkManage.GkInstance.nowenemyelist.transform);
                        RestoreHP((long)(maxhp * 0.01));
                        GameObject[] elist = GameObject.FindGameObjectsWithTag("Enemy");
                        if (elist.Length < 1)
                        {
                            return;
                        }
                        if (wudi == true)
                        {
                            foreach (GameObject ec in elist)
                            {
                                long echp = ec.GetComponent<Enemy>().maxhp;
                                if (ec.GetComponent<Enemy>().ename != "Gatekeeper")
                                {
                                    ec.GetComponent<Enemy>().RestoreHP(echp);
                                }
                                ec.GetComponent<Enemy>().wudi = false;
                            }
                        }
                        else
                        {
                            foreach (GameObject ec in elist)
                            {
                                // Deals each other enemy its current hp minus 20, so without a
                                // crit or wudi it is left at 20. For example, an ehp of 500 takes
                                // 480 damage. A crit doubles the damage, so the enemy can still
                                // die.
                                long echp = ec.GetComponent<Enemy>().ehp - 20;
                                if (ec.GetComponent<Enemy>().ename != "Gatekeeper")
                                {
                                    ec.GetComponent<Enemy>().Diaoxie(echp);
                                }
                                // Set after the hit, so the Diaoxie call above is not reduced by
                                // this new wudi flag.
                                ec.GetComponent<Enemy>().wudi = true;
                            }
                        }

                    }

                    break;
                case "DevilFellerphils":
                    // Works like the devilerlan case but repeats every 2.5 seconds.
                    if (t >= 2.5f)
                    {
                        GkManage.GkInstance.bgm.PlayOneShot(Resources.Load("SE/BUFF") as AudioClip);
                        GameObject[] elist = GameObject.FindGameObjectsWithTag("Enemy");
                        if (elist.Length < 1)
                        {
                            return;
                        }
                        long ellhp = 0;
                        if ((ehp) >= maxhp)
                        {

                            foreach (GameObject ec in elist)
                            {
                                if (ec.GetComponent<Enemy>().ename != "DevilFellerphils")
                                {
                                    ec.GetComponent<Enemy>().RestoreHP((long)(ec.GetComponent<Enemy>().Maxhp * 0.1));
                                    ec.GetComponent<Enemy>().espeed += 0.1;
                                }
                            }
                        }
                        else
                        {
                            foreach (GameObject ec in elist)
                            {
                                if (ec.GetComponent<Enemy>().ename != "DevilFellerphils")
                                {
                                    ec.GetComponent<Enemy>().Diaoxie((long)(ec.GetComponent<Enemy>().Maxhp * 0.1));
                                    ellhp += (long)(ec.GetComponent<Enemy>().Maxhp * 0.1);
                                }
                            }

                            RestoreHP((long)(maxhp * 0.01 + ellhp));
                        }


                        t = 0;
                    }
                    break;
                case "Clematis":
                    if (t > 2)
                    {
                        t = 0;
                        GkManage.GkInstance.bgm.PlayOneShot(Resources.Load("SE/BUFF") as AudioClip);
                        GameObject[] elist = GameObject.FindGameObjectsWithTag("Enemy");
                        if (elist.Length < 1)
                        {
                            return;
                        }
                        foreach (GameObject ec in elist)
                        {
                            // The heal is 35% of this enemy's own maxhp for every enemy, itself
                            // included, and is capped by each target's Ehp setter.
                            long echp = (long)(maxhp * 0.35);
                            ec.GetComponent<Enemy>().RestoreHP(echp);
                        }


                    }
                    break;
                case "Architect":
                    if (t > 1.5f)
                    {
                        GkManage.GkInstance.bgm.PlayOneShot(Resources.Load("SE/BUFF") as AudioClip);
                        GameObject[] elist = GameObject.FindGameObjectsWithTag("Enemy");
                        if (elist.Length < 1)
                        {
                            return;
                        }
                        foreach (GameObject ec in elist)
                        {
                            // Heals only enemies named "Motorized chariot", by 10% of this enemy's
                            // maxhp.
                            if (ec.GetComponent<Enemy>().ename == "Motorized chariot")
                            {
                                long echp = (long)(maxhp * 0.1);
                                ec.GetComponent<Enemy>().RestoreHP(echp);
                            }
                        }

                        t = 0;
                    }
                    break;
                case "HeroRodfels":
                    if (t > 5.5f)
                    {
                        t = 0;
                        GkManage.GkInstance.bgm.PlayOneShot(Resources.Load("SE/BUFF") as AudioClip);
                        // The integer form of Random.Range excludes its upper bound, so these
                        // indices are 39 to 43. Each extra spawn rerolls until it differs from the
                        // earlier picks, and there are always enough indices left for the loop to
                        // end.
                        int hx = Random.Range(39, 44);
                        int rx = 0;
                        int mx = 0;
                        int lx = 0;
                        GameObject hu = Instantiate(GkManage.GkInstance.enemylist[hx]);
                        hu.transform.SetParent(GkManage.GkInstance.nowenemyelist.transform);
                        hu.transform.localPosition = new Vector3(hu.transform.localPosition.x + Random.Range(-0.3f, 0.3f), hu.transform.localPosition.y + Random.Range(-0.3f, 0.3f), hu.transform.localPosition.z);
                        // The hp thresholds add up. At 25% hp or below, all three blocks run, four
                        // summons appear, and t ends at -1.5, so the next cast waits 5.5 + 1.5 = 7
                        // seconds.
                        if ((float)ehp / maxhp <= 0.75f)
                        {
                            rx = Random.Range(39, 44);
                            while (rx == hx)
                            {
                                rx = Random.Range(39, 44);
                            }
                            GameObject ru = Instantiate(GkManage.GkInstance.enemylist[rx]);
                            ru.transform.SetParent(GkManage.GkInstance.nowenemyelist.transform);
                            ru.transform.localPosition = new Vector3(ru.transform.localPosition.x + Random.Range(-0.3f, 0.3f), ru.transform.localPosition.y + Random.Range(-0.3f, 0.3f), ru.transform.localPosition.z);
                            t = -0.5f;
                        }
                        if ((float)ehp / maxhp <= 0.5f)
                        {
                           mx = Random.Range(39, 44);
                            while (mx == hx || mx == rx)
                            {
                                mx = Random.Range(39, 44);
                            }
                            GameObject ru = Instantiate(GkManage.GkInstance.enemylist[mx]);
                            ru.transform.SetParent(GkManage.GkInstance.nowenemyelist.transform);
                            ru.transform.localPosition = new Vector3(ru.transform.localPosition.x + Random.Range(-0.3f, 0.3f), ru.transform.localPosition.y + Random.Range(-0.3f, 0.3f), ru.transform.localPosition.z);
                            t = -1;
                        }
                        if ((float)ehp / maxhp <= 0.25f)
                        {
                            lx = Random.Range(39, 44);
                            while (lx == hx || lx == rx || lx == mx)
                            {
                                lx = Random.Range(39, 44);
                            }
                            GameObject ru = Instantiate(GkManage.GkInstance.enemylist[lx]);
                            ru.transform.SetParent(GkManage.GkInstance.nowenemyelist.transform);
                            ru.transform.localPosition = new Vector3(ru.transform.localPosition.x + Random.Range(-0.3f, 0.3f), ru.transform.localPosition.y + Random.Range(-0.3f, 0.3f), ru.transform.localPosition.z);
                            t = -1.5f;
                        }

                    }
                    break;

                case "Clock sword":
                    if (t >= 1)
                    {
                        t = 0;
                        GkManage.GkInstance.bgm.PlayOneShot(Resources.Load("SE/Element") as AudioClip);
                        //find所有存在Tag为Enemy的游戏对象
                        GameObject[] elist = GameObject.FindGameObjectsWithTag("Enemy");
                        if (elist.Length < 1)
                        {
                            return;
                        }
                        foreach (GameObject ec in elist)
                        {
                            long echp =(long)( maxhp * 0.2);
                            ec.GetComponent<Enemy>().RestoreHP(echp);
                        }

                    }

                    break;
                case "Flame sword":
                    if (t > 1)
                    {
                        GkManage.GkInstance.bgm.PlayOneShot(Resources.Load("SE/hy") as AudioClip);
                        Instantiate<GameObject>(damage, Camera.main.WorldToScreenPoint(GkManage.GkInstance.dxd), Quaternion.identity).GetComponent<Damagetext>().Insdamage(3, (int)(eatk * 0.6));
                        GameManager.Gmanager.hpnow -= (int)(eatk * 0.6);
                        t = 0;


                    }
                    break;
                case "Guardian sword":
                    // Never keeps its own wudi flag. Every second it sets wudi on all other
                    // enemies. Its death in Enemydie clears the flag from everyone.
                    if (wudi == true)
                    {
                        wudi = false;
                    }
                    if (t > 1)
                    {
                        GameObject[] elist = GameObject.FindGameObjectsWithTag("Enemy");
                        if (elist.Length < 1)
                        {
                            return;
                        }
                        foreach (GameObject ec in elist)
                        {
                            if (ec.GetComponent<Enemy>().ename != "Guardian sword")
                            {
                                ec.GetComponent<Enemy>().wudi = true;
                            }
                        }
                        t = 0;
                    }
                    break;
                case "Great sword":
                    if (t > 3)
                    {
                        // Every 3 seconds, spawns the prefab at index 47 at this enemy's x
                        // position.
                        GameObject ball = Instantiate(GkManage.GkInstance.enemylist[47]);
                        ball.transform.SetParent(GkManage.GkInstance.nowenemyelist.transform);
                        ball.transform.localPosition = new Vector3(this.gameObject.transform.localPosition.x, ball.transform.localPosition.y);
                        t = 0;
                    }
                    break;
                case "Magic sword":
                    if (t > 4)
                    {

                        Instantiate<GameObject>(Resources.Load<GameObject>("Prefab/GuangShu"), gameObject.transform.position, Quaternion.identity);
                        Instantiate<GameObject>(damage, Camera.main.WorldToScreenPoint(GkManage.GkInstance.dxd), Quaternion.identity).GetComponent<Damagetext>().Insdamage(3, eatk);
                        GameManager.Gmanager.hpnow -= eatk;
                        t = 0;
                    }
                    break;
                case "Artillery":
                    if (t > 4)
                    {
                        // Plays its attack animation and spawns an explosion prefab at the player
                        // position GkManage.dxd, then deals eatk to the player.
                        anim.Play("hy2");
                        GkManage.GkInstance.bgm.PlayOneShot(Resources.Load("SE/Cannon") as AudioClip);
                        Instantiate<GameObject>(Resources.Load<GameObject>("Prefab/bz1"), GkManage.GkInstance.dxd, Quaternion.identity);
                        Instantiate<GameObject>(damage, Camera.main.WorldToScreenPoint(GkManage.GkInstance.dxd), Quaternion.identity).GetComponent<Damagetext>().Insdamage(3, eatk);
                        GameManager.Gmanager.hpnow -= eatk;
                        t = 0;
                    }
                    break;
                default:
                    break;
            }
                    
        }

        void OnTriggerEnter(Collider collider)
        {
            // Contact damage happens only in battle and only on touching the collider named
            // "Sixian".
            if(collider.name == "Sixian" && GkManage.GkInstance.Battle)
            {
                Peng();
            }
        }



        /// <summary>
        /// 碰撞触发局内玩家换血
        /// </summary>
       public void Peng()
        {
            // Popup type 3 marks damage to the player. In this class, type 1 marks critical hits
            // and type 2 marks heals.
            Instantiate<GameObject>(damage, Camera.main.WorldToScreenPoint(GkManage.GkInstance.dxd), Quaternion.identity).GetComponent<Damagetext>().Insdamage(3, eatk);
            Debug.Log("碰撞伤害"+eatk);
            GameManager.Gmanager.hpnow -= eatk;
            switch (ename)
            {
                case "Crow":
                    GameObject wavecrow = GameObject.Find("Enemylistnow");
                    Transform wavetcrow = wavecrow.transform.Find("e_26(Clone)");
                    GameObject waveecrow = wavetcrow != null ? wavetcrow.gameObject : null;
                    if (waveecrow != null)
                    {
                        // Fully heals the named enemy by this crow's maxhp, capped at that
                        // target's own maximum.
                        waveecrow.GetComponent<Enemy>().RestoreHP(maxhp);
                    }
                    else
                    {
                        Debug.Log("不存在");
                    }
                    break;
                case "Explosive Fruits":
                    Instantiate<GameObject>(Resources.Load<GameObject>("Prefab/buffbz"), transform.position, Quaternion.identity);
                    break;
                case "Fellerphils":
                    ehp = 0;
                    break;
                default:
                    break;
             }
           // Any non-boss dies on contact. A boss survives unless a case above zeroed its hp.
           if(bosstag != true)
            {
                ehp = 0;
            }
            
           // Called directly so the death, with its rewards, happens in the same frame as the
           // contact.
           Enemydie();
        }

        /// <summary>
        /// Heals through the capped Ehp setter. The popup shows the requested amount, which can be
        /// more than the hp actually regained when the enemy is near full.
        /// </summary>
        public void RestoreHP(long nub)
        {
            Ehp += nub;
            Instantiate<GameObject>(damage, Camera.main.WorldToScreenPoint(gameObject.transform.position), Quaternion.identity).GetComponent<Damagetext>().Insdamage(2, nub);
        }


        public void AtkEnemy(string cid)
        {
            long atkghj;
            // A critical hit doubles the character's Ultiaatk. For example, 150 becomes 300, or 2
            // if the enemy is wudi.
            if (Criticalhit(cid) == 2)
            {
                atkghj = (long)(CharacterManager.CmInstance.McList["mc_" + cid].Ultiaatk * 2);
                if (wudi)
                {
                    atkghj = 2;
                }
                Instantiate<GameObject>(damage, Camera.main.WorldToScreenPoint(gameObject.transform.position), Quaternion.identity).GetComponent<Damagetext>().Insdamage(1, atkghj);
                // Knockback after a crit happens only in battle. After a normal hit it depends on
                // the StatusManager Oeder flag instead.
                if (GkManage.GkInstance.Battle)
                {
                    Vector3 pos = gameObject.transform.localPosition;
                    float knockback = (float)espeed /10;
                    gameObject.transform.localPosition = new Vector3(pos.x + knockback, pos.y);
                }
            }
            else
            {
                atkghj = CharacterManager.CmInstance.McList["mc_" + cid].Ultiaatk;
                if (wudi)
                {
                    atkghj = 1;
                }
                Instantiate<GameObject>(damage, Camera.main.WorldToScreenPoint(gameObject.transform.position), Quaternion.identity).GetComponent<Damagetext>().Insdamage(atkghj);
                if (StatusManager.SManager.Oeder)
                {
                    Vector3 pos = gameObject.transform.localPosition;
                    float knockback = (float)espeed / 10;
                    gameObject.transform.localPosition = new Vector3(pos.x+knockback, pos.y, pos.z);
                }
            }
            anim.Play("enemy2");
            // Subtracts directly from ehp with no floor. Death is handled later by Enemydie,
            // through Update or Peng.
            ehp -= atkghj;
        }


        /// <summary>
        /// Only shows a popup near the enemy, jittered by up to 0.5 units on each axis. It does not
        /// change hp.
        /// </summary>
        public void AtkDamage(int hurt,int type)
        {

            Vector3 wavexu = gameObject.transform.position;
            wavexu = new Vector3(wavexu.x + Random.Range(0.5f,-0.5f), wavexu.y + Random.Range(0.5f, -0.5f));
            Instantiate<GameObject>(damage, Camera.main.WorldToScreenPoint(wavexu), Quaternion.identity).GetComponent<Damagetext>().Insdamage(type, hurt);
        }

        public void Diaoxie(long hurt)
        {
            // Wudi is applied before the crit roll, so a wudi enemy takes 1, or 2 on a crit.
            if (wudi)
            {
                hurt = 1;
            }
            // Crit chance here always uses the stats of character "01".
            if (Criticalhit("01") == 2)
            {
                hurt = hurt * 2;
                Instantiate<GameObject>(damage, Camera.main.WorldToScreenPoint(gameObject.transform.position), Quaternion.identity).GetComponent<Damagetext>().Insdamage(1, hurt);
                if (GkManage.GkInstance.Battle)
                {
                    Vector3 pos = gameObject.transform.localPosition;
                    float knockback = (float)espeed / 10;
                    gameObject.transform.localPosition = new Vector3(pos.x + knockback, pos.y);
                }
            }
            else
            {
                Instantiate<GameObject>(damage, Camera.main.WorldToScreenPoint(gameObject.transform.position), Quaternion.identity).GetComponent<Damagetext>().Insdamage(hurt);
               
            }
            anim.Play("enemy2");
            ehp -= hurt;
        }

        /// <summary>
        /// 受击
        /// </summary>
        public void Onclick()
        {
            // A tap hits with character "01" and also grants Atkgold for each tap, whether or not
            // the hit kills.
            AtkEnemy("01");
            GameManager.Gmanager.Gamegold += GameManager.Gmanager.Atkgold;//获得点击击杀奖励
            UiManger.UIInstance.atkEnemy = gameObject;
        }

        /// <summary>
        /// 秒杀
        /// </summary>
        /// <returns>2秒杀一次;1普攻</returns>
        public int Criticalhit(string cid)
        {
            

            // Rolls a float in [0, 100 + kcrt]. For example, with kcrt 100 and mcrt 20, the crit
            // chance is about 20/200 = 10%. An unknown cid makes the McList lookup throw.
            if (Random.Range(0f,(float)(100 + kcrt)) <= CharacterManager.CmInstance.McList["mc_"+cid].mcrt)
            {
                return 2;
            }
            else
            {
                return 1;
            }
        }
        /// <summary>
        /// 敌人死亡
        /// </summary>
        public void Enemydie()
        {
            //死亡动画播放后播放特效然后销毁这个对象
            if (ehp <= 0 && tag == "Enemy")
            {
                
                 // The Airen status doubles the gold from this kill.
                 if (StatusManager.SManager.Airen)
                {
                    GameManager.Gmanager.Gamegold += dgold * 2;
                }
                else
                {
                    GameManager.Gmanager.Gamegold += dgold;
                }


                if (!GkManage.GkInstance.Battle)
                {
                    // Experience points are earned only outside battle. In battle, kills count
                    // toward stage progress and item drops instead.
                    GameManager.Gmanager.Incestp += dzc;
                }
                else
                {
                    if (battleadd)
                    {
                        GkManage.GkInstance.BattleJD++;
                    }
                    // Turns the drop fraction into a percentage. For example, 0.05 becomes 5, so a
                    // roll of 1 to 5 on the 1-to-99 integer roll adds an item. The field stays
                    // scaled, but this block runs only once because the tag changes below.
                    fdown = fdown * 100;
                    if (Random.Range(1, 100) <= fdown)
                        {
                            GkManage.GkInstance.eitemAdd++;
                        }
                   // Also adds the kill's unmultiplied gold to the stage's running gold total.
                   StageController.Instance.goldnublj += dgold;


                }

               
                switch (ename)
                {

                    // The death of a Guardian sword or Gatekeeper clears wudi from all enemies.
                    case "Guardian sword":
                        GameObject[] elist = GameObject.FindGameObjectsWithTag("Enemy");
                        if (elist.Length < 1)
                        {
                            return;
                        }
                        foreach (GameObject ec in elist)
                        {
                            ec.GetComponent<Enemy>().wudi = false;
                        }
                        break;
                    case "Gatekeeper":
                        GameObject[] xlist = GameObject.FindGameObjectsWithTag("Enemy");
                        if (xlist.Length < 1)
                        {
                            return;
                        }
                        foreach (GameObject xc in xlist)
                        {
                            xc.GetComponent<Enemy>().wudi = false;
                        }
                        break;
                    // The Reactor's death undoes Gers' slowdown and crit boost, as its own skill
                    // does.
                    case "Nuclear Reactor":
                        GameObject[] vlist = GameObject.FindGameObjectsWithTag("Enemy");
                        if (vlist.Length < 1)
                            {
                            return;
                        }
                                foreach (GameObject vc in vlist)
                                {
                                    if (vc.GetComponent<Enemy>().ename == "Gers")
                                    {
                                        vc.GetComponent<Enemy>().espeed = vc.GetComponent<Enemy>().espeed*10;
                                        vc.GetComponent<Enemy>().kcrt = vc.GetComponent<Enemy>().kcrt /10;
                                    }
                                }

                            break;

                }

                #region 动画部分
                //死亡动画
                anim.Play("die2");
                //禁用碰撞器(不能点击)
                tag = "Untagged";
                //相当于对象没有tag了
                GetComponent<BoxCollider>().enabled = false;


                //自动计算位置，让金币弹出生成到敌人脚底
                float jinbiy = transform.localPosition.y - GetComponent<SpriteRenderer>().bounds.size.y / 2;
               
                // The coin's y is the enemy's local y minus half the sprite height. For example, y
                // = 1 with a sprite height of 2 places the coin at y = 0.
                Instantiate(Resources.Load("prefab/jinbi"), new Vector3(transform.localPosition.x, jinbiy, transform.localPosition.z), Quaternion.identity);
            GkManage.GkInstance.bgm.PlayOneShot(Resources.Load("SE/coin1") as AudioClip);
            #endregion
        }
        }


    }
