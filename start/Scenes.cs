/*
 * Builds in code everything the title and town scenes need. Register fills Resources with blank
 * sounds and objects, creates the shared prefabs and hands the two scene builders to SceneManager,
 * so it has to run before a scene is loaded. Town creates the camera, managers, enemy prefabs and
 * canvas, then wires buttons with persistent listeners that name a method or property setter by
 * string on a manager. The UI arrays are filled in fixed index layouts that UiManger and the
 * managers read by position.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The scenes and prefabs that the Unity editor would hold: the title and the town, every object
/// and field value the scripts read, and the buttons with the handlers the scene gives them.
/// Missing art and sounds are blank placeholders.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Each name is added as SE/name with a blank clip; both the character shot sound and the UI
    /// shot sound load SE/shot from here.
    /// </summary>
    public static readonly string[] Sounds =
    {
        "BUFF", "BuffU03", "Cannon", "Element", "FPSM4", "Fanfare1", "Finger_Candy__Sting", "Throw", "buy_click",
        "coin1", "fengling1", "fengling2", "hy", "mio", "qrvoice", "warning1", "shot"
    };

    public static void Register()
    {
        // Saves go under this directory, so it is created before anything can save.
        Directory.CreateDirectory(Application.persistentDataPath);
        foreach (string se in Sounds)
        {
            Resources.Add("SE/" + se, new AudioClip(se, 1));
        }
        // Each path gets an empty object named after its last part, e.g. Prefab/bz1 becomes an
        // object named bz1.
        foreach (string blank in new[] { "Prefab/bz1", "Prefab/buffbz", "Prefab/qz", "Prefab/SQobject", "Prefab/GuangShu", "Prefab/gunsj1", "Prefab/jinbi", "bg/bg1", "bg/bg2", "bg/bg3" })
        {
            Resources.Add(blank, new GameObject(Path.GetFileName(blank)));
        }
        GameObject gunsj = Resources.Load<GameObject>("Prefab/gunsj1");
        gunsj.AddComponent<AnimEvents>();
        // 动画：1秒时在右边生成下一个，2秒时删除自己
        Animator gunanim = gunsj.AddComponent<Animator>();
        gunanim.length = 2;
        gunanim.events.Add(new AnimationEvent { time = 1, functionName = "Scsx" });
        gunanim.events.Add(new AnimationEvent { time = 2, functionName = "Dethis" });
        // Damage, Gift and Coupon each add one prefab under Prefab/ before either scene is built.
        Damage();
        Gift();
        Coupon();
        // Title and Town are passed as delegates, not called here.
        SceneManager.Add("title", Title);
        SceneManager.Add("town", Town);
    }

    // 以下为搭建场景用的小方法
    static GameObject Go(string name, Transform parent, bool active = true)
    {
        // Parenting happens first and activation last, so active = false gives a child that is
        // inactive from the start.
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent);
        go.SetActive(active);
        return go;
    }

    static GameObject Prefab(string name)
    {
        GameObject go = new GameObject(name);
        // The key is Prefab/ plus the name, the same path the scripts load, e.g. Prefab/Damage.
        Resources.Add("Prefab/" + name, go);
        return go;
    }

    static Text Label(string name, Transform parent, string text = "", bool active = true)
    {
        Text t = Go(name, parent, active).AddComponent<Text>();
        t.text = text;
        // Text in braces is a localization key such as {chars} and gets a UILocalization
        // component; other text is shown as given.
        if (text.StartsWith("{"))
        {
            t.gameObject.AddComponent<UILocalization>();
        }
        return t;
    }

    static Image Picture(string name, Transform parent, string sprite = "blank", bool active = true)
    {
        Image i = Go(name, parent, active).AddComponent<Image>();
        // The sprite path is pictures/ plus the name, so the default loads pictures/blank.
        i.sprite = Resources.Load<Sprite>("pictures/" + sprite);
        return i;
    }

    /// <summary>A button whose click calls target.method(args) as the scene's listener.</summary>
    static Button Btn(string name, Transform parent, Object target, string method, params object[] args)
    {
        Button b = Go(name, parent).AddComponent<Button>();
        // A null target leaves the button without a listener from this code, as with the stage row
        // and confirmation buttons.
        if (target != null)
        {
            b.onClick.AddPersistentListener(target, method, args);
        }
        return b;
    }

    static Slider Bar(string name, Transform parent, bool active = true)
    {
        return Go(name, parent, active).AddComponent<Slider>();
    }

    static void Title()
    {
        GameObject root = new GameObject("Title");
        // Stargame on the root gets every title object through its fields: the hidden logo, the
        // name label, the hidden menu holding Start, and the loading text.
        Stargame sg = root.AddComponent<Stargame>();
        sg.se = root.AddComponent<AudioSource>();
        sg.logo = Picture("Logo", root.transform, "logo", false).gameObject;
        sg.startui1 = Label("Name", root.transform, "Idle Town").gameObject;
        sg.startui1.AddComponent<TextVerticalGradientTwoColor>();
        sg.startui1.GetComponent<Text>().text = "Idle Town";
        sg.startui2 = Go("Menu", root.transform, false);
        Btn("Start", sg.startui2.transform, sg, "JiaZaiTown");
        sg.lodtex = Label("Loding", root.transform, "Loding");
        sg.loding = sg.lodtex.gameObject;
        new GameObject("Blog").AddComponent<blogtest>();
    }

    static void Town()
    {
        GameObject cam = new GameObject("Main Camera");
        // Camera.main finds this camera by the MainCamera tag, and GkManage casts its touch rays
        // from it.
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();

        // 管理器：角色管理器在前，先于生成敌人的脚本刷新
        GameObject managers = new GameObject("Managers");
        CharacterManager cm = Go("CharacterManager", managers.transform).AddComponent<CharacterManager>();
        AudioSource shot = cm.gameObject.AddComponent<AudioSource>();
        shot.clip = Resources.Load<AudioClip>("SE/shot");
        cm.atkse = new[] { shot };
        GkManage gk = Go("GkManage", managers.transform).AddComponent<GkManage>();
        gk.bgm = gk.gameObject.AddComponent<AudioSource>();
        StageController sc = Go("StageController", managers.transform).AddComponent<StageController>();
        StatusManager sm = Go("StatusManager", managers.transform).AddComponent<StatusManager>();
        TalkManager tk = Go("TalkManager", managers.transform).AddComponent<TalkManager>();
        tk.tktype = 2;

        // GkManage spawns town enemies as children of this root and checks its child count to
        // decide when a new one is needed.
        gk.nowenemyelist = new GameObject("Enemylistnow");
        GameObject player = new GameObject("Sixian");
        player.transform.position = new Vector3(-3, 0, 0);
        player.AddComponent<BoxCollider>().size = new Vector3(1, 3, 1);
        // Vector3 is a struct, so dxd keeps this position and does not follow later moves of the
        // player.
        gk.dxd = player.transform.position;
        // 48 prefabs e_00 to e_47, each tagged Enemy so the auto-attack, the touch raycast and
        // Enemyclear find them; enemy numbers in the tables must stay below 48.
        gk.enemylist = new GameObject[48];
        for (int i = 0; i < 48; i++)
        {
            GameObject e = Prefab("e_" + i.ToString("00"));
            e.tag = "Enemy";
            e.AddComponent<Enemy>();
            e.AddComponent<Animator>();
            e.AddComponent<BoxCollider>();
            e.AddComponent<SpriteRenderer>();
            // Only e_34 gets a Rigidbody and the starting position (4, 2, 0).
            if (i == 34)
            {
                e.AddComponent<Rigidbody>();
                e.transform.localPosition = new Vector3(4, 2, 0);
            }
            gk.enemylist[i] = e;
        }

        // 关卡背景与音乐
        GameObject bg = Go("Bg", sc.transform);
        sc.bg = new[] { Go("Sky", bg.transform).AddComponent<SpriteRenderer>(), Go("Hill", bg.transform).AddComponent<SpriteRenderer>(), Go("Ground", bg.transform).AddComponent<SpriteRenderer>() };
        sc.bgcolor = new Color[18];
        for (int i = 0; i < 18; i++)
        {
            // Integer steps set the channels: i % 3 raises red, i / 3 lowers green, i / 6 raises
            // blue; e.g. i = 7 gives (0.5, 0.7, 0.6).
            sc.bgcolor[i] = new Color(0.3f + i % 3 * 0.2f, 0.9f - i / 3 * 0.1f, 0.5f + i / 6 * 0.1f);
        }
        sc.musicbg = new AudioClip[5];
        for (int i = 0; i < 5; i++)
        {
            // The second argument is 20 + 5 × i, from 20 for bgm0 to 40 for bgm4.
            sc.musicbg[i] = new AudioClip("bgm" + i, 20 + 5 * i);
        }
        new GameObject("Sun").AddComponent<Rogta>();
        Go("Cloud", sc.transform).AddComponent<Weiyi>().transform.localPosition = new Vector3(-1.36f, 2, 0);
        // One copy of the gunsj1 object, with its Animator and AnimEvents, is placed at (-6.4, 3,
        // 0).
        Object.Instantiate(Resources.Load<GameObject>("Prefab/gunsj1"), new Vector3(-6.4f, 3, 0), Quaternion.identity);

        GameObject canvas = new GameObject("Canvas");
        UiManger ui = canvas.AddComponent<UiManger>();
        Transform c = canvas.transform;

        // 市镇设施
        GameObject townui = Go("TownUI", c);
        // textui holds two labels per building, Effect at i × 2 and Cost at i × 2 + 1, and the Up
        // button passes i; e.g. Government (i = 3) uses 6 and 7.
        ui.towning = new[] { townui };
        ui.textui = new Text[12];
        string[] buildings = { "CommandCenter", "Treasury", "CombatLabor", "Government", "CentralRadar", "AlchemyInstitute" };
        for (int i = 0; i < 6; i++)
        {
            Transform b = Go(buildings[i], townui.transform).transform;
            Go("lv", b);
            ui.textui[i * 2] = Label("Effect", b);
            ui.textui[i * 2 + 1] = Label("Cost", b);
            Btn("Up", b, ui, "UpFacilitiesButton", i);
        }
        Btn("Field", townui.transform, ui, "Tabtowning");
        // Both the Field button and this Town button call Tabtowning; exing keeps the Town one.
        ui.exing = Btn("Town", c, ui, "Tabtowning").gameObject;
        // Digit prefabs n0 to n9, each with its pictures/n sprite, so lvnub[d] is digit d.
        ui.lvnub = new GameObject[10];
        for (int i = 0; i < 10; i++)
        {
            ui.lvnub[i] = Prefab("n" + i);
            ui.lvnub[i].AddComponent<Image>().sprite = Resources.Load<Sprite>("pictures/n" + i);
        }

        // 顶部信息
        Transform hud = Go("Hud", c).transform;
        ui.goldtxt = Label("Gold", hud).gameObject;
        ui.demotxt = Label("Diamonds", hud).gameObject;
        ui.addgoldtxt = Label("GoldPerSec", hud).gameObject;
        ui.dpstext = Label("Dps", hud);
        // The initial text uses the same STAGE LV format LoadGame writes.
        ui.exlvtxt = Label("StageLv", hud, "STAGE LV 0");
        ui.expointUi = Bar("Explore", hud).gameObject;
        ui.goldjian = Label("Spent", hud);
        Slider ehp = Bar("EnemyHP", hud);
        ui.EnemyHP = ehp.gameObject;
        Go("Fill", Go("Back", ehp.transform).transform);
        Label("Name", ehp.transform);
        Label("Hp", ehp.transform);
        // The boss bar starts hidden; GkManage.Update shows it only while Bosshpnow is set and
        // bossgo exists.
        Slider bhp = Bar("BossHP", hud, false);
        ui.bosshpui = bhp.gameObject;
        Go("Fill", bhp.transform);
        Label("Name", bhp.transform);
        Label("Hp", bhp.transform);
        Image tip = Picture("Tip", c, "tip", false);
        ui.tishitex = tip.gameObject;
        Label("Text", tip.transform);

        // 技能与药剂
        Transform skills = Go("Skills", c).transform;
        // CDhuan slots 0 to 3 are the potion buttons and 4 to 6 the skill buttons; YaojiButton
        // receives i + 3, so the potions are numbered 3 to 6.
        ui.CDhuan = new Image[7];
        ui.cdjs = new GameObject[3];
        ui.itemnub = new Text[4];
        for (int i = 0; i < 4; i++)
        {
            Button p = Btn("Potion" + (i + 3), skills, sm, "YaojiButton", i + 3);
            ui.CDhuan[i] = p.gameObject.AddComponent<Image>();
            ui.CDhuan[i].fillAmount = 0;
            ui.itemnub[i] = Label("Count", p.transform);
        }
        for (int i = 0; i < 3; i++)
        {
            // Skill i calls UseSkill(i), and its hidden cooldown overlay is cdjs[i].
            Button s = Btn("Skill" + i, skills, sm, "UseSkill", i);
            ui.CDhuan[i + 4] = s.gameObject.AddComponent<Image>();
            ui.cdjs[i] = Picture("Cooldown", s.transform, "cd", false).gameObject;
            Label("Seconds", ui.cdjs[i].transform);
        }
        ui.shotse = skills.gameObject.AddComponent<AudioSource>();
        ui.shotse.clip = Resources.Load<AudioClip>("SE/shot");

        // 底部功能栏与窗口
        Transform windows = Go("Windows", c, false).transform;
        // The window container starts hidden; Close calls the Inwindow property setter with false.
        ui.window = windows;
        Btn("Close", windows, ui, "set_Inwindow", false);
        GameObject bottom = Go("Bottom", c);
        bottom.transform.anchoredPosition = new Vector2(0, -68);
        ui.bottom = bottom;
        Btn("Toggle", bottom.transform, ui, "Bottombtn");
        // ZxTalkButton gets false from the Story button and true from the Chat button.
        ui.talkbutton = new[] { Btn("Story", bottom.transform, tk, "ZxTalkButton", false), Btn("Chat", bottom.transform, tk, "ZxTalkButton", true) };
        tk.jt = Picture("ChatArrow", bottom.transform, "arrow", false).gameObject;
        tk.jt2 = Picture("StoryArrow", bottom.transform, "arrow", false).gameObject;
        Dictionary<string, GameObject> win = new Dictionary<string, GameObject>();
        // Each window is tagged window and titled with its lower-case key such as {shop}. A bottom
        // button with the same name has two listeners, in the order added: set Inwindow to true,
        // then OpenWindow with that window.
        foreach (string w in new[] { "Chars", "Skills", "Bag", "Shop", "Battle", "Saves", "Setting" })
        {
            win[w] = Go(w, windows, false);
            win[w].tag = "window";
            Label("Title", win[w].transform, "{" + w.ToLowerInvariant() + "}");
            Button open = Btn(w, bottom.transform, ui, "set_Inwindow", true);
            open.onClick.AddPersistentListener(ui, "OpenWindow", win[w]);
            Label("Label", open.transform, "{" + w.ToLowerInvariant() + "}");
        }
        // These lookups depend on the bottom buttons being named exactly like the windows; each
        // adds a refresh listener after the two opening ones, e.g. Battle also calls
        // ReBattleWindos(0).
        ui.shangcheng = bottom.transform.Find("Shop").GetComponent<Button>();
        bottom.transform.Find("Chars").GetComponent<Button>().onClick.AddPersistentListener(ui, "CharWindosRe");
        bottom.transform.Find("Bag").GetComponent<Button>().onClick.AddPersistentListener(ui, "ItemnubRe");
        bottom.transform.Find("Battle").GetComponent<Button>().onClick.AddPersistentListener(ui, "ReBattleWindos", 0);
        bottom.transform.Find("Skills").GetComponent<Button>().onClick.AddPersistentListener(ui, "SkillRE", 0);
        ui.shangcheng.onClick.AddPersistentListener(ui, "ShopRE");

        // 角色窗口
        Transform ch = win["Chars"].transform;
        // charimag holds the character buttons at 0 to 6, their voice marks at 7 to 13, and met
        // marks for the first six at 14 to 19; e.g. i = 2 is button C03 calling
        // RefreshCharer("03") with marks at 9 and 16.
        ui.charimag = new GameObject[20];
        for (int i = 0; i < 7; i++)
        {
            Button b = Btn("C0" + (i + 1), ch, ui, "RefreshCharer", "0" + (i + 1));
            // The seventh slot shows pictures/extra; the others start on pictures/lockc.
            b.gameObject.AddComponent<Image>().sprite = Resources.Load<Sprite>(i == 6 ? "pictures/extra" : "pictures/lockc");
            ui.charimag[i] = b.gameObject;
            ui.charimag[i + 7] = Picture("Voice", b.transform, "voice", false).gameObject;
            if (i < 6)
            {
                ui.charimag[i + 14] = Picture("Met", b.transform, "met", false).gameObject;
            }
        }
        // charertext follows the cht order, so index 2 is Atk and 10 is CrtAdd.
        ui.charertext = new Text[11];
        string[] cht = { "Name", "Info", "Atk", "AtkCost", "AtkAdd", "Hit", "HitCost", "HitAdd", "Crt", "CrtCost", "CrtAdd" };
        for (int i = 0; i < 11; i++)
        {
            ui.charertext[i] = Label(cht[i], ch);
        }
        Btn("UpAtk", ch, ui, "UpAttributesC", 1);
        Btn("UpHit", ch, ui, "UpAttributesC", 2);
        Btn("UpCrt", ch, ui, "UpAttributesC", 3);

        // 技能窗口
        Transform sk = win["Skills"].transform;
        ui.skihuan = new GameObject[3];
        for (int i = 1; i <= 3; i++)
        {
            Btn("Tab" + i, sk, ui, "SkillRE", i);
            // Only the first tab's mark starts visible.
            ui.skihuan[i - 1] = Picture("Mark" + i, sk, "mark", i == 1).gameObject;
        }
        ui.skilltext = new Text[8];
        string[] skt = { "Name", "Info", "Cost1", "Cost2", "Cost3", "Effect", "Cd", "Lasts" };
        for (int i = 0; i < 8; i++)
        {
            ui.skilltext[i] = Label(skt[i], sk);
        }
        for (int i = 1; i <= 3; i++)
        {
            Btn("Up" + i, sk, ui, "SkillUpButton", i);
        }

        // 背包
        ui.itemnubui = new Text[7];
        for (int i = 0; i < 7; i++)
        {
            ui.itemnubui[i] = Label("Item" + i, win["Bag"].transform);
        }

        // 商城
        Transform shop = win["Shop"].transform;
        ui.itemlb = Go("Items", shop);
        // shopbutton alternates button and Sold mark: Extra 0/1, Gift 2/3, Revenue 4/5, Touch 6/7,
        // with ShopTS getting 0 to 3.
        ui.shopbutton = new GameObject[8];
        string[] shopn = { "Extra", "Gift", "Revenue", "Touch" };
        for (int i = 0; i < 4; i++)
        {
            ui.shopbutton[i * 2] = Btn(shopn[i], ui.itemlb.transform, ui, "ShopTS", i).gameObject;
            ui.shopbutton[i * 2 + 1] = Picture(shopn[i] + "Sold", ui.itemlb.transform, "sold", false).gameObject;
        }
        // Indices 4 and 6 are the Revenue and Touch buttons, the ones that get Price and Amount
        // labels.
        foreach (int i in new[] { 4, 6 })
        {
            Label("Price", ui.shopbutton[i].transform);
            Label("Amount", ui.shopbutton[i].transform);
        }
        // i from 4 to 7 makes Potion3 to Potion6 and i = 8 the GoldCoupon, each passing i to
        // ShopTS, so the ShopTS arguments 0 to 8 are all distinct.
        for (int i = 4; i <= 8; i++)
        {
            Btn(i == 8 ? "GoldCoupon" : "Potion" + (i - 1), ui.itemlb.transform, ui, "ShopTS", i);
        }
        ui.dmbutton = Btn("AdDiamond", shop, ui, "AdvertisingDiamond");
        ui.dmtimetext = Label("Cooldown", ui.dmbutton.transform, "", false);

        // 战斗关卡窗口
        Transform bw = win["Battle"].transform;
        ui.battlebutton = new GameObject[6];
        ui.battlehuan = new GameObject[6];
        for (int i = 0; i < 6; i++)
        {
            // Group i calls ReBattleWindos(i), the method the bottom Battle button calls with 0.
            ui.battlebutton[i] = Btn("Group" + i, bw, ui, "ReBattleWindos", i).gameObject;
            ui.battlehuan[i] = Picture("Mark", ui.battlebutton[i].transform, "mark", false).gameObject;
        }
        ui.battletex = new[] { Label("Chapter", bw), Label("About", bw) };
        ui.battlelist = Go("List", bw);
        // Attributes is a prefab row; its Sweep and Fight buttons get no listener here.
        ui.Attributes = Prefab("Attributes");
        Picture("Bg", ui.Attributes.transform, "stage");
        Label("Name", ui.Attributes.transform);
        Label("Lv", ui.Attributes.transform);
        Btn("Sweep", ui.Attributes.transform, null, null);
        Btn("Fight", ui.Attributes.transform, null, null);

        // 存档
        Transform sv = win["Saves"].transform;
        ui.savebuttontext = new Text[3];
        for (int i = 1; i <= 3; i++)
        {
            // Slot i calls Saveidset(i), and its label is savebuttontext[i - 1].
            ui.savebuttontext[i - 1] = Label("Label", Btn("Slot" + i, sv, ui, "Saveidset", i).transform);
        }
        string[] svn = { "Save", "Load", "NewGame", "SaveQuit" };
        for (int i = 0; i < 4; i++)
        {
            // SaveButtonType receives the svn index: 0 Save, 1 Load, 2 NewGame, 3 SaveQuit.
            Btn(svn[i], sv, ui, "SaveButtonType", i);
        }

        // 设置
        Transform st = win["Setting"].transform;
        Btn("LangNext", st, ui, "LanguageSwitch", true);
        Btn("LangBack", st, ui, "LanguageSwitch", false);
        ui.languagetext = Label("Language", st);
        Slider vol = Bar("Volume", st);
        // The slider starts at 1 and its text at 100; SliderTest listens for changes.
        vol.value = 1;
        vol.onValueChanged.AddPersistentListener(ui, "SliderTest");
        ui.musictex = Label("VolumeText", st, "100");

        // 战斗界面
        Transform bt = Go("Battle", c, false).transform;
        ui.battleingui = bt.gameObject;
        ui.myhp = Bar("MyHP", bt);
        ui.myhpvalue = Label("HP", bt);
        ui.battlejdui = Bar("Progress", bt);
        ui.battlename = Label("Stage", bt);
        ui.bjdmilion = Label("Percent", bt);
        ui.bettleitemnub = Label("Drops", bt);
        // Exit calls the Battle property setter with false, which clears enemies and returns to
        // town.
        ui.exingui_2 = Btn("Exit", bt, gk, "set_Battle", false).gameObject;

        // 结算界面
        GameObject js = Go("Result", c, false);
        ui.jiesuanwin = js;
        Picture("Bg", js.transform, "result");
        Label("Text", Go("Title", js.transform).transform);
        Picture("GoldIcon", js.transform, "gold");
        // Both result back buttons also call the Battle setter with false.
        Btn("LoseBack", js.transform, gk, "set_Battle", false);
        Btn("WinBack", js.transform, gk, "set_Battle", false);
        ui.itmehdlist = Go("Items", js.transform).transform;
        Label("GoldLabel", js.transform, "{get}");
        Label("Gold", js.transform);
        Label("Diamonds", js.transform);
        Label("DiamondLabel", js.transform, "{demo}");
        // JxButton receives 2 from the paid revive and 1 from Continue.
        Btn("PaidRevive", js.transform, ui, "JxButton", 2);
        Label("Text", Btn("Continue", js.transform, ui, "JxButton", 1).transform);
        Btn("Double", js.transform, ui, "JbFanBei");
        ui.itemhdgo = Prefab("itemhdgo");
        Picture("Bg", ui.itemhdgo.transform, "itembg");
        Picture("Icon", ui.itemhdgo.transform);
        Label("Name", ui.itemhdgo.transform);
        Label("Count", ui.itemhdgo.transform);

        // 确认窗口
        ui.QRwindow = Prefab("QRwindow");
        Picture("Bg", ui.QRwindow.transform, "window");
        Label("Title", ui.QRwindow.transform, "!");
        Btn("OK", ui.QRwindow.transform, null, null);
        Btn("Cancel", ui.QRwindow.transform, null, null);
        Label("Text", ui.QRwindow.transform);

        // 谈话
        Button talk = Btn("Talk", c, tk, "OnClick");
        talk.gameObject.SetActive(false);
        tk.tkgo = talk.gameObject;
        tk.takltext = Label("Line", talk.transform);
        tk.Rname = Go("LeftName", talk.transform);
        Label("Text", tk.Rname.transform);
        tk.Bname = Go("RightName", talk.transform);
        Label("Text", tk.Bname.transform);
        tk.Rimage = Picture("LeftPortrait", talk.transform);
        tk.Bimage = Picture("RightPortrait", talk.transform);
        tk.xiab = Picture("Next", talk.transform, "arrow", false).gameObject;
        // The talk panel and the tutorial start hidden; jctp shows tutorial1 and jctp2 holds
        // tutorial2.
        Button tutorial = Btn("Tutorial", c, tk, "XinShouJiaoCheng");
        tk.jctp = tutorial.gameObject.AddComponent<Image>();
        tk.jctp.sprite = Resources.Load<Sprite>("pictures/tutorial1");
        tk.jctp2 = Resources.Load<Sprite>("pictures/tutorial2");
        tutorial.gameObject.SetActive(false);

        // 警告
        GameObject warning = Go("Warning", c, false);
        // GkManage hides this object through sc.bw when a battle ends.
        sc.bw = warning;
        WarningEs we = warning.AddComponent<WarningEs>();
        we.ugm = new RectTransform[6];
        for (int i = 0; i < 6; i++)
        {
            we.ugm[i] = Picture("Band" + i, warning.transform, "warning").transform;
        }
    }

    static void Damage()
    {
        GameObject d = Prefab("Damage");
        // The Text sits on the same object because Damagetext.Insdamage reads it with
        // GetComponent<Text>.
        d.AddComponent<Text>();
        d.AddComponent<Damagetext>();
    }

    static void Gift()
    {
        GameObject g = Prefab("gift1");
        NewGift ng = g.AddComponent<NewGift>();
        // Open passes 0 to UseGift; OpenAll calls UseGiftTwo.
        Btn("Open", g.transform, ng, "UseGift", 0);
        Btn("OpenAll", g.transform, ng, "UseGiftTwo");
    }

    static void Coupon()
    {
        GameObject g = Prefab("coupon1");
        // LoadGame looks for Coupon and NewGift components when it removes old entries under
        // itemlb.
        Coupon cp = g.AddComponent<Coupon>();
        Picture("Bg", g.transform, "coupon");
        Label("Name", g.transform, "{gold}");
        Btn("Use", g.transform, cp, "Use");
        Label("Count", g.transform);
    }
}
