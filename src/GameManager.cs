/*
 * Holds the player's progress and settings in one shared instance: gold and its cap, six building
 * levels with their upgrade costs, material counts, language and three save slots. The first read
 * of Gmanager builds the instance and fills its empty save slots from disk, and later calls use
 * that same instance. A town upgrade takes two steps. TownUpPanduan checks gold and materials
 * against the current level, then an Up… method spends them through GoldConsumption and raises the
 * level and the next cost. Text and sprites are chosen by the current language, and text comes
 * from a Localization table read from Resources when the instance is built.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using LitJson;
using UnityEngine;
using UnityEngine.SceneManagement;

[System.Serializable]
public class GameManager
{
    /// <summary>
    /// Instance behind Gmanager; it stays null until the property is first read or assigned.
    /// </summary>
    private static volatile GameManager GManager;
    [System.Serializable]
    public enum Language
    {
        ch, en, jp, ko
    }
    [SerializeField]
    private long gamegold;
    [SerializeField]
    private int explorelv;
    [System.NonSerialized]
    public Dictionary<string, JsonData> Localization = DatJson("Localization");
    [SerializeField]
    private int incestp;
    private Language gamelanguage;
    /// <summary>
    /// Material counts; the upgrade checks and methods below use slots 0, 1 and 2.
    /// </summary>
    public int[] item = new int[8];
    public int commandlv = 1;
    [SerializeField]
    private int myHP = 100;
    /// <summary>
    /// Gold for the next command level. After each upgrade it grows by 50 plus 10.5% rounded down,
    /// so 100 becomes 160 and then 226; the other *upgold costs grow the same way.
    /// </summary>
    public long comandupgold = 100;
    public int administrativelv = 1;
    [SerializeField]
    public long adupgold = 100;
    public int treasurylv = 1;
    [SerializeField]
    private long goldMax = 50000;
    public long tupgold = 100;
    public int combatlaboratorylv = 1;
    [SerializeField]
    public long combatupgold = 100;
    public int radarlv = 1;
    [SerializeField]
    public long rupgold = 100;
    public int alchemylv = 1;
    public long atkgold = 2;
    public long alupgold = 100;
    [SerializeField]
    private int incestpmax = 200;
    public int hpnow;
    [SerializeField]
    private int gamediamonds;
    [System.NonSerialized]
    public Loadsave[] save = new Loadsave[3];
    /// <summary>
    /// Slot picked in the UI, counted from 1, so valid values are 1 to 3.
    /// </summary>
    [SerializeField]
    public int saveid = 1;
    public int DaitimeMax = 3600;
    public int dtmjg = 25;
    public float bgmnub=1f;
    public float senub=1f;
    public bool buygift;
    public bool usegift;
    private UiManger.voqr dispatchers;


    /// <summary>
    /// The first read creates the instance and loads its save slots. Assigning a new instance also
    /// loads that instance's slots.
    /// </summary>
    public static GameManager Gmanager
    {
        get
        {
            if (GManager == null)
            {
                GManager = new GameManager();
                GManager.SaveDataLoad();  
            }
            return GManager;
        }
        set
        {
            GManager = value;
            GManager.SaveDataLoad();
        }
    }


    /// <summary>
    /// The setter calls every handler in Dispatchers first, then relabels the language text with
    /// the localized entry whose key is the enum name, such as "en".
    /// </summary>
    public Language Gamelanguage
    {
        get { return gamelanguage; }
        set
        {
            gamelanguage = value;
            Dispatchers.Invoke();
            UiManger.UIInstance.languagetext.text = LocalizationString(Gamelanguage.ToString());
        }
    }

    /// <summary>
    /// A value at or above GoldMax is stored as GoldMax; lower values, negatives included, are
    /// stored as given.
    /// </summary>
    public long Gamegold
    {
        get { return gamegold; }
        set
        {
            if (value >= GoldMax)
            {
                gamegold = GoldMax;
            }
            else
            {
                gamegold = value;
            }
        }
    }

    /// <summary>
    /// Setting the level also reruns SaveDataLoad, which fills only slots that are still empty and
    /// refreshes the save UI.
    /// </summary>
    public int Explorelv
    {
        get { return explorelv; }
        set
        {
            explorelv = value;
            GManager.SaveDataLoad();
        }
    }

    /// <summary>
    /// The change from the current value is boosted by Ipsup percent, doubled while Zhencha is on,
    /// and cast to int. Example: radarlv 5, current 100, set to 120 gives a change of 20, which
    /// adds 20*5/100 = 1, so 121 is stored, or 122 with Zhencha. A requested value of 0 or below
    /// forces 0.
    /// </summary>
    public int Incestp
    {
        get { return incestp; }
        set
        {
            if (StatusManager.SManager.Zhencha)
            {

                incestp = value + (int) (((value - incestp) * Ipsup/100) * 2);
            }
            else
            {
                incestp = value + (int) ((value - incestp) * Ipsup / 100);
            }
            if(value <= 0)
            {
                incestp = 0;
            }
        }
    }

    public int Gamediamonds
    {
        get { return 888888888; }
        set { gamediamonds = value; }
    }

    /// <summary>
    /// Base 200 plus lv*(50 + lv/2) with integer division; at exploration level 4 this is 200 +
    /// 4*52 = 408.
    /// </summary>
    public int IncestpMax
    {
        get { return incestpmax + (Explorelv * (50 + Explorelv / 2));}
    }

    /// <summary>
    /// Base HP plus 10 per command level, so level 1 gives 110.
    /// </summary>
    public int MyHP
    {
        get
        {
            return myHP + commandlv * 10;
        }
    }

    /// <summary>
    /// Discount percent used by GoldConsumption: 0.1 per administrative level, so level 10 gives
    /// 1%. From level 1000 on it is held at 99.9.
    /// </summary>
    public double GoldConsume
    {
        get
        {
            if (administrativelv * 0.1 >= 100)
            {
                return 99.9;
            }
            else
            {
                return administrativelv * 0.1;
            }
        }
    }

    /// <summary>
    /// Caps the limit at 999999999999999999, which is within long's range; UpTreasurylv stops once
    /// goldMax reaches this value.
    /// </summary>
    public long GoldMax
    {
        get { return goldMax; }
        set
        {
            if (value > 999999999999999999)
            {
                value = 999999999999999999;
            }
            goldMax = value;
        }
    }

    public double Dpsup
    {
        get { return combatlaboratorylv * 0.1; }
    }

    /// <summary>
    /// Percent bonus applied to Incestp changes, equal to the radar level.
    /// </summary>
    public double Ipsup
    {
        get { return radarlv; }
    }

    /// <summary>
    /// Reads as double the stored value while Airen is on; the setter stores the value unscaled.
    /// </summary>
    public long Atkgold
    {
        get {
            if (StatusManager.SManager.Airen)
            {
                return atkgold * 2;
            }
            else
            {
                return atkgold;
            }
        }

        set
        {
            atkgold = value;
        }
    }

    public UiManger.voqr Dispatchers
    {
        get { return dispatchers; }
        set { dispatchers = value; }
    }

    /// <summary>
    /// Writes the field directly, so unlike the Gamelanguage setter it neither calls Dispatchers
    /// nor updates the language label.
    /// </summary>
    public void LanguageRe()
    {
         // Any English culture ("en", "en-US" …) selects English. Every other language falls
         // back to Chinese.
         string nowLanguage = CultureInfo.InstalledUICulture.TwoLetterISOLanguageName;
         if (nowLanguage == "en")
         {
             gamelanguage = Language.en;
         }
         else
         {
             gamelanguage = Language.ch;
         }
    }

    /// <summary>
    /// 创建存档
    /// </summary>
    /// <param name="id"></param>
    public void CreateSave(int id)
    {
        // id is a slot number counted from 1 and becomes the current slot. The new slot object is
        // written to disk before SaveDataLoad, and SaveDataLoad keeps it because it reloads only
        // null slots.
        Loadsave.Sid = id;
        save[id - 1] = new Loadsave(id.ToString());
        save[id - 1].SaveGame(save[id - 1]);
        SaveDataLoad();
    }

    /// <summary>
    /// type picks the action on slot saveid: 0 save, 1 load, 2 new game, 3 save and quit. If the
    /// slot holds a save, save and new game ask before overwriting and load asks to confirm. If it
    /// is empty, saving happens at once and loading shows only a no-data message.
    /// </summary>
    public void SaveDataPanduan(int type)
    {
        if (save[saveid - 1] != null)
        {
            switch (type)
            {
                case 0:
                    UiManger.UIInstance.ConFirmationWindow(saveid + LocalizationString("tsfg"), GManager.CreateSave, saveid);
                    break;
                case 1:
                    UiManger.UIInstance.ConFirmationWindow(LocalizationString("whetherload") + (saveid + LocalizationString("tsdatasave")), save[saveid - 1].LoadGame);
                    break;
                case 2:
                    UiManger.UIInstance.ConFirmationWindow(saveid + LocalizationString("tsfg"), GManager.NewGame);
                    break;
                case 3:
                    // Quitting first saves to the current slot Loadsave.Sid rather than the
                    // selected saveid, then asks whether to exit.
                    CreateSave(Loadsave.Sid);
                    UiManger.UIInstance.ConFirmationWindow(LocalizationString("whetheroutgame"), GManager.ExitGame);
                    break;
            }
        }
        else
        {
            switch (type)
            {
                case 0:
                    CreateSave(saveid);
                    break;
                case 1:
                    UiManger.UIInstance.ConFirmationWindow(saveid + LocalizationString("idnodata"));
                    break;
                case 2:
                    UiManger.UIInstance.ConFirmationWindow(LocalizationString("createnewg"), GManager.NewGame);
                    break;
                case 3:
                    CreateSave(Loadsave.Sid);
                    UiManger.UIInstance.ConFirmationWindow(LocalizationString("whetheroutgame"), GManager.ExitGame);
                    break;
            }
        }
    }

    public void ExitGame()
    {
        Application.Quit();
    }

    public void NewGame()
    {
        // If a starter save named Neo exists, it is loaded and TalkManager's MS is reset to 0;
        // otherwise the town scene opens. Either way the selected slot becomes the current one for
        // later saves.
        if (File.Exists(Loadsave.SavePath + "/SaveDataNeo.sd"))
        {
            Loadsave Newsave = Loadsave.Loadsavedata("Neo");
            Newsave.LoadGame();
            TalkManager.TKInstance.MS = 0;
        }
        else
        {
            SceneManager.LoadScene("town");
        }
        Loadsave.Sid = saveid;
        SaveDataLoad();
    }

    public bool NewGameSave()
    {
        // Checked before writing, so the result says whether a Neo save existed before this call,
        // not whether the write worked.
        bool existed = File.Exists(Loadsave.SavePath + "/SaveDataNeo.sd");
        Loadsave Newsave = new Loadsave("Neo");
        Newsave.SaveGame(Newsave);
        return existed;
    }



    /// <summary>
    /// Collects the filled slots, keeps the one with the latest timedate and loads it; with no
    /// filled slot it returns without loading.
    /// </summary>
    public void LoadNewestSave()
    {
        List<int> loadsavenub = new List<int>();
        if (save[0] != null)
        {
            loadsavenub.Add(0);
        }
        if(save[1] != null)
        {
            loadsavenub.Add(1);
        }
        if (save[2] != null)
        {
            loadsavenub.Add(2);
        }
        
        if (loadsavenub.Count == 0 )
        {
            return;
        }
        
        if (loadsavenub.Count > 1)
        {
            Debug.Log("存档数量"+loadsavenub.Count);
            for(int i = 1;i < loadsavenub.Count; i++)
            {
                // timedate must parse with DateTime.Parse under the current culture, or this
                // throws.
                System.TimeSpan ts1 = System.DateTime.Parse(save[loadsavenub[0]].timedate).Subtract(System.DateTime.Parse(save[loadsavenub[i]].timedate));
                double diff = ts1.TotalSeconds;
                Debug.Log("相差时间"+diff);
                // diff <= 0 means the kept slot is not newer than slot i, so i replaces it, and on
                // equal times the later slot wins. Example: slot 0 at 10:00 and slot 2 at 11:00
                // give diff -3600, so slot 2 is loaded.
                if (diff <= 0)
                {
                    loadsavenub[0] = loadsavenub[i];
                }
            }
        }
        Debug.Log("读取存档编号"+loadsavenub[0]);
        //读取最新的存档
        save[loadsavenub[0]].LoadGame();
        
    }

    /// <summary>
    /// 读取该目录下存档数据
    /// </summary>
    public void SaveDataLoad()
    {
        // Only empty slots are read, so a slot already in memory is not reloaded here. The files
        // are SaveData1.sd to SaveData3.sd under Loadsave.SavePath.
        if (save[0] == null)
        {
            if (File.Exists(Loadsave.SavePath + "/SaveData1.sd"))
            {
                save[0] = Loadsave.Loadsavedata("1");
            }
            else
            {
                save[0] = null;
                Debug.Log("未找到文件1");
            }
        }
        if (save[1] == null)
        {
            if (File.Exists(Loadsave.SavePath + "/SaveData2.sd"))
            {

                save[1] = Loadsave.Loadsavedata("2");
            }
            else
            {
                save[1] = null;
            }
        }
        if (save[2] == null)
        {
            if (File.Exists(Loadsave.SavePath + "/SaveData3.sd"))
            {
                save[2] = Loadsave.Loadsavedata("3");
            }
            else
            {
                save[2] = null;
            }
        }
        UiManger.UIInstance.ReSaveLan(false);
    }

    public string LocalizationString(string lkey)
    {
        string Lsystem;
        switch (Gamelanguage)
        {
            case Language.ch:
                 Lsystem = "ch";
                break;
            case Language.en:
                Lsystem = "en";
                break;
            case Language.jp:
                Lsystem = "jp";
                break;
            case Language.ko:
                Lsystem = "ko";
                break;
            default:
                Lsystem = "en";
                break;
        }
        // A key missing from the table throws KeyNotFoundException. An unmatched language falls
        // back to English here but to Chinese for sprites.
        JsonData nodes = Localization[lkey];
        return (string) nodes[Lsystem];
    }

    public Sprite LocalizationSprite(string name)
    {
            string Lsystem;
        switch (Gamelanguage)
        {
            case Language.ch:
                Lsystem = "ch";
                break;
            case Language.en:
                Lsystem = "en";
                break;
            case Language.jp:
                Lsystem = "jp";
                break;
            case Language.ko:
                Lsystem = "ko";
                break;
            default:
                Lsystem = "ch";
                break;
        }
        // The resource path is the name with the language code appended, "pictures/" + name + "en"
        // for English; a missing asset yields null.
        return Resources.Load("pictures/"+name+Lsystem,typeof(Sprite))as Sprite;
    }


    /// <summary>
    /// nub picks the building: 0 command and 2 combat laboratory use item[2], 1 treasury and 3
    /// administration use item[0], 4 radar and 5 alchemy use item[1]. Gold is compared with the
    /// full cost before the GoldConsume discount, and any other nub returns false.
    /// </summary>
    public bool TownUpPanduan(int nub)
    {
        switch (nub)
        {
                case 0:
                    if (gamegold < comandupgold || item[2] < CalculateItem(commandlv))
                    {
                        return false;
                    }
                    else
                    {
                        return true;
                    }

                case 1:
                    if (gamegold < tupgold || item[0] < CalculateItem(treasurylv))
                    {
                       return false;
                    }
                    else
                    {
                        return true;
                    }
                case 2:
                    if (gamegold < combatupgold|| item[2] < CalculateItem(combatlaboratorylv))
                    {
                        return false;
                    }
                    else
                    {
                        return true;
                    }
                case 3:
                    if (gamegold < adupgold || item[0] < CalculateItem(administrativelv))
                    {
                        return false;
                    }
                    else
                    {
                        return true;
                    }
                case 4:
                    if (gamegold < rupgold || item[1] < CalculateItem(radarlv))
                    {
                        return false;
                    }
                    else
                    {
                        return true;
                    }
                case 5:
                    if (gamegold < alupgold || item[1] < CalculateItem(alchemylv))
                    {
                        return false;
                    }
                    else
                    {
                        return true;
                    }
                default: return false;
        }
    }

    /// <summary>
    /// Meant to follow a true TownUpPanduan(0); it spends gold and item[2] without checking them
    /// itself, then raises the level and the next cost.
    /// </summary>
    public void UpCommandlv()
    {
        GoldConsumption(comandupgold);
        int lvup =  CalculateItem(commandlv);
        item[2] -= lvup;
        commandlv++;
        comandupgold += 50 + (long)(comandupgold * 0.105);
    }

    /// <summary>
    /// Advances the level and the next cost without spending gold or materials, like the other
    /// overloads that take a bool.
    /// </summary>
    public void UpCommandlv(bool dmup)
    {
        commandlv++;
        comandupgold += 50 + (long)(comandupgold * 0.105);
    }

    public void UpAdministrativelv()
    {
  
        GoldConsumption(adupgold);
        int lvup =  CalculateItem(administrativelv);
        item[0] -= lvup;
        administrativelv++;
        adupgold += 50 + (long)(adupgold * 0.105);
    }
    
    public void UpAdministrativelv(bool dmup)
    {
        administrativelv++;
        adupgold += 50 + (long)(adupgold * 0.105);
    }


    public void UpTreasurylv()
    {
        // Once goldMax has reached the cap, no level is gained and only a MAX notice is shown.
        if (goldMax >= 999999999999999999)
        {
            UiManger.UIInstance.ConFirmationWindow("MAX!!");
            return;
        }
        GoldConsumption(tupgold);
        int lvup =  CalculateItem(treasurylv);
        item[0] -= lvup;
        treasurylv++;
        tupgold += 50 + (long)(tupgold * 0.105);
        // Each level raises the gold cap by 14% plus 25000, so 50000 becomes 82000 and then
        // 118480.
        goldMax = (long) (goldMax * 1.14 + 25000);
    }
    
    public void UpTreasurylv(bool dmup)
    {
        if (goldMax >= 999999999999999999)
        {
            UiManger.UIInstance.ConFirmationWindow("MAX!!");
            return;
        }
        treasurylv++;
        tupgold += 50 + (long)(tupgold * 0.105);
        goldMax = (long) (goldMax * 1.14 + 25000);
    }
    
    public void UpCombatlaboratorylv()
    {
        GoldConsumption(combatupgold);
        int lvup =  CalculateItem(combatlaboratorylv);
        item[2] -= lvup;
        combatlaboratorylv++;
        combatupgold += 50 + (long)(combatupgold * 0.105);
    }
    
    public void UpCombatlaboratorylv(bool dmup)
    {
        combatlaboratorylv++;
        combatupgold += 50 + (long)(combatupgold * 0.105);
    }

    public void UpRadarlv()
    {
        GoldConsumption(rupgold);
        int lvup =  CalculateItem(radarlv);
        item[1] -= lvup;
        radarlv++;
        rupgold += 50 + (long)(rupgold * 0.105);
    }
    
    public void UpRadarlv(bool dmup)
    {
        radarlv++;
        rupgold += 50 + (long)(rupgold * 0.105);
    }

    public void UpAlchemylv()
    {
        GoldConsumption(alupgold);
        int lvup =  CalculateItem(alchemylv);
        item[1] -= lvup;
        alchemylv++;
        alupgold += 50 + (long)(alupgold * 0.105);
        // Gold per attack grows by 7.8% of the stored value, halved under Airen, at least 1, plus
        // 2. Starting from 2, 0.156 is raised to 1, giving 2 + 1 + 2 = 5.
        double Lvup = atkgold * 0.078;
        if (StatusManager.SManager.Airen)
        {
            Lvup = Lvup / 2;
        }
        if (Lvup < 1)
        {
            Lvup = 1;
        }
        atkgold += (long)Lvup + 2;
    }
    
    public void UpAlchemylv(bool dmup)
    {
        alchemylv++;
        alupgold += 50 + (long)(alupgold * 0.105);
        double Lvup = atkgold * 0.078;
        if (StatusManager.SManager.Airen)
        {
            Lvup = Lvup / 2;
        }
        
        if (Lvup < 1)
        {
            Lvup = 1;
        }
        atkgold += (long)Lvup + 2;
    }

    //道具计算公式
    public static int CalculateItem(int lv)
    {
        // Below level 15 no material is needed. From 15 on, lv becomes lv/40 with integer
        // division, and the cost is that plus 1.1 to its power, truncated: levels 15 to 39 need 1,
        // 40 needs 1 + 1 = 2 and 80 needs 2 + 1 = 3.
        int itemUpValue =0;
        
        if (lv >= 15)
        {
            lv /= 40;
            itemUpValue = 0;
            itemUpValue += lv;
            itemUpValue += (int)Mathf.Pow(1.1f, lv);
        }
        else
        {
            itemUpValue = 0;
        }
        return itemUpValue;
    }

    public void GoldConsumption(long goldction)
    {
        // Applies the GoldConsume discount and truncates, so a cost of 160 at 1% becomes 158. The
        // amount is subtracted from the field directly, so Gamegold's cap is not applied again.
        goldction = (long)(goldction * (1-GoldConsume / 100));
        UiManger.UIInstance.GoldjianText(goldction);
        GkManage.GkInstance.bgm.PlayOneShot(Resources.Load("SE/buy_click")as AudioClip);
        GkManage.GkInstance.bgm.PlayOneShot(Resources.Load("SE/qrvoice")as AudioClip);
        gamegold -= goldction;
    }
    
    public static Dictionary<string,JsonData> DatJson(string jsonname)
     {
             // Reads a TextAsset from a Resources path and parses its top-level JSON object into a
             // dictionary. A missing asset leaves jsonData null, and the .text access then throws.
             TextAsset jsonData = Resources.Load(jsonname) as TextAsset;
             return JsonMapper.ToObject<Dictionary<string,JsonData>>(new JsonReader(jsonData.text));
     }
    
    public static List<JsonData> ListJson(string jsonname)
    {
            // Same as DatJson, but for a JSON array at the top level.
            TextAsset jsonData = Resources.Load(jsonname) as TextAsset;
            return JsonMapper.ToObject<List<JsonData>>(new JsonReader(jsonData.text));
    }
    
    public static string Datapath(string namepath)
    {
        // Builds a jar:file URL into the assets folder inside the application archive, the form
        // used to reach bundled files on Android.
        return "jar:file://" + Application.dataPath + "!/assets/" + namepath;
    }
    
}
