/*
 * Plays scripted dialogues from the "TalkText" table, queues story dialogue ids as the game
 * advances, and records every id already handed out. Update bootstraps a save, starts ms_0, queues
 * ms_1, then advances the typewriter each frame. TalkInPlay opens a dialogue, each NextLine shows
 * one line's speaker, portrait and text, and OnClick either finishes the typing or moves on.
 * TalkEnd runs the dialogue's event through Tevent, which always ends with DecideTalkAdd, and then
 * pops the played id from the queue chosen by tktype. The file also holds a two-color text
 * gradient effect and a component that swaps aliased text or sprites for localized ones.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using LitJson;

[Serializable]//序列化这个类
public class TalkManager : MonoBehaviour
{
	

	public bool intalk; //用于判断是否在谈话中

	/// <summary>
	/// Keys follow "&lt;dialogue id&gt;_&lt;line number&gt;"; the "_1" record of each dialogue also
	/// carries its line count "nub" and its event number "event".
	/// </summary>
	public Dictionary<string, JsonData> talk;//谈话内容json表

	public Text takltext;
	public GameObject Rname;
	public GameObject Bname;

	public Image Bimage;
	public Image Rimage;

	public string charname; //为了谈话时显示不同角色读出来的文字不同而使用的
	public string content;

	/// <summary>
	/// Counts from 1 once NextLine runs; 0 means no line is shown yet.
	/// </summary>
	public int nextid;  //指向每一句话的变量，方便观察当前说到哪一句了

	//mstalkid和qtalkid都是存储谈话id的List
	//qtalkid用于存储正常对话的id
	public List<string> mstalkid;
	/// <summary>
	/// Story step counter. Update uses 0 and 1 to bootstrap, TianJiaTalk with typ 0 increments it,
	/// and Tevent cases 6, 14 and 19 increment it after starting a dialogue.
	/// </summary>
	public int MS;

	public List<string> qtalkid;

	public GameObject xiab; //继续的小箭头
	public GameObject tkgo; //教程脚本的UI组

	public string id;
	public float taktime;  

	/// <summary>
	/// Characters of the line now being typed, as filled by TypeText(Text, string).
	/// </summary>
	public char[] cl; //一个char数组，用于TypeText
	/// <summary>
	/// Index in cl of the next character to reveal; also drives the timing threshold nub *
	/// tpyeInterval.
	/// </summary>
	public int nub; //解决最后一行的末尾少字的问题
	/// <summary>
	/// Length of each rich-text tag run in the current line, in order of appearance, so each run
	/// can be revealed in one step.
	/// </summary>
	public int[] charnub;
	/// <summary>
	/// Index into charnub of the next tag run to reveal; reset to 0 before typing starts.
	/// </summary>
	public int charid;

	//剧情对话的话，记录着整个游戏中自己被告知说过的对话的id（基本不删就是了应该）
	//角色闲话本来是要记录已说过的话的，但是因为id是随机选择且id很多，不记录也行
	//只在CharacterManager中的chtalkid进行判断时顺便记录一下说过的随机对话
	//最后改之后，这个list中也会出现随机位置的闲话
	public List<string> talked;

	/// <summary>
	/// Selects which queue TalkEnd pops: 0 removes mstalkid[0], 1 removes qtalkid[0], 2 removes
	/// nothing. TalkEnd resets it to 2 after each dialogue.
	/// </summary>
	public int tktype;

	public int jiaocheng;
	public Image jctp;
	public Sprite jctp2;
	public GameObject jt;
	public GameObject jt2;

	/// <summary>
	/// Lazy singleton: the first read searches the scene for a TalkManager and caches it, and the
	/// setter can replace the cached instance.
	/// </summary>
	public static TalkManager TKInstance
	{
		get
		{
			if (null == tkinstance)
			{
				tkinstance = FindObjectOfType(typeof(TalkManager)) as TalkManager;
				
			}
			return tkinstance;
		}
		set
		{
			tkinstance = value;
		}
		
	}

	protected static TalkManager tkinstance = null;

	//IsAllSet为true时表示已经说完
	private bool isAllSet = true;
	/// <summary>
	/// Seconds per revealed character; at 0.075 the tenth character is due once 0.75 s of unscaled
	/// time has passed.
	/// </summary>
	public float tpyeInterval = 0.075f;//字间隔时间，写的比较丑陋就是了

	//自定义颜色hui，人物没脸的时候使用颜色hui
	//自定义颜色touming，用于表情校对的时候呢
	private Color hui = new Color(0.3764706f, 0.3764706f, 0.3764706f, 255);
	/// <summary>
	/// LiHui and TalkEnd compare alpha against this color's alpha of 0 to tell a hidden portrait
	/// from a shown one.
	/// </summary>
	private Color touming = new Color(230, 230, 230, 0);
	private Color moren = new Color(255, 255, 255, 255);

	public int[] chunlook = new int[7];

	/// <summary>
	/// Setting the flag also shows or hides the continue arrow, so xiab must be assigned before
	/// typing starts.
	/// </summary>
	public bool IsAllSet
	{
		get
		{
			return isAllSet;
		}
		set
		{
			if (value)
            {
				xiab.SetActive(true);
			}
            else
            {
				xiab.SetActive(false);
            }
			isAllSet = value;
		}
	}

    void Start()
    {
		mstalkid = new List<string>();
		qtalkid = new List<string>();

		// The "nub", "right", "tname", "timage", "talk" and "event" fields read later all come
		// from this table.
		talk = GameManager.DatJson("TalkText"); //	talk把Json的"TalkText"装到字典里

	}

    void Update()
    {
		// When dudang is false, a new save is created and the newest save is loaded once, and
		// dudang is then set. The ms_0 step below waits for this flag.
		if (!CharacterManager.CmInstance.dudang)
        {
			GameManager.Gmanager.NewGameSave();

			GameManager.Gmanager.LoadNewestSave();
			CharacterManager.CmInstance.dudang = true;
		}
		// On the first frame with the saves loaded, ms_0 plays directly. tktype 2 means TalkEnd
		// removes nothing from either queue. On the next frame, MS == 1 queues ms_1 into the
		// normal list.
		if (MS == 0&& CharacterManager.CmInstance.dudang)
        {
			tktype = 2;
			MS++;
			TalkInPlay("ms_0");
        }
		if (MS == 1)
        {
			qtalkid.Add("ms_1");
			MS++;
        }

		TypeText();
	}

	//	比较重要的方法
	//	判断增加谈话方法 以及根据游戏进度，使谈话增加
	public void DecideTalkAdd()
    {
		// Every id here goes through TianJiaTalk with the default typ 1, so it lands in qtalkid
		// only the first time. For example, with Explorelv 10 and Cavate[2] set, zx_3, zx_4 and
		// zx_28 are queued on the first call, and later calls add nothing for them. The order of
		// the checks sets the queue order.
		int n = GameManager.Gmanager.Explorelv;
		if (CharacterManager.CmInstance.Cavate[1])
		{
			//剧情旁白1
			TianJiaTalk("zx_1");
		}

		if (CharacterManager.CmInstance.Cavate[2])
		{
			//剧情备忘录3
			TianJiaTalk("zx_3");
			//剧情备忘录4
			if (n >= 6)
			{
				TianJiaTalk("zx_4");
			}
			//剧情备忘录28
			if (n >= 8)
			{
				TianJiaTalk("zx_28");
			}
			//剧情备忘录29
			if (n >= 12)
			{
				TianJiaTalk("zx_29");
			}
			//剧情备忘录35
			if (n >= 37)
			{
				TianJiaTalk("zx_35");
			}
		}

		if (CharacterManager.CmInstance.exCharacter)
		{
			//剧情邪魔0
			TianJiaTalk("ew_0");
			//剧情邪魔1
			if (CharacterManager.CmInstance.Cavate[2]&& n >= 16)
			{
				TianJiaTalk("ew_1");
			}
			//剧情邪魔2
			if (CharacterManager.CmInstance.Cavate[2] && n >= 22)
			{
				TianJiaTalk("ew_2");
			}
			//剧情邪魔3
			if (CharacterManager.CmInstance.Cavate[2] && n >= 29)
			{
				TianJiaTalk("ew_3");
			}
			//剧情邪魔4
			if (CharacterManager.CmInstance.Cavate[2] && n >= 35)
			{
				TianJiaTalk("ew_4");
			}
			//剧情邪魔5
			if (CharacterManager.CmInstance.Cavate[2] && n >= 37)
			{
				TianJiaTalk("ew_5");
			}
			//剧情邪魔6
			if (CharacterManager.CmInstance.Cavate[5] && n >= 44)
			{
				TianJiaTalk("ew_6");
			}
			//剧情邪魔7
			if (CharacterManager.CmInstance.Cavate[5] && n >= 53)
			{
				TianJiaTalk("ew_7");
			}
			//剧情邪魔8
			if (CharacterManager.CmInstance.Cavate[5] && n >= 58)
			{
				TianJiaTalk("ew_8");
			}
			//剧情邪魔9
			if (CharacterManager.CmInstance.Cavate[5] && n >= 66)
			{
				TianJiaTalk("ew_9");
			}
			//剧情邪魔10
			if (CharacterManager.CmInstance.Cavate[5] && n >= 76)
			{
				TianJiaTalk("ew_10");
			}
			//剧情邪魔11
			if (CharacterManager.CmInstance.Cavate[5] && n >= 83)
			{
				TianJiaTalk("ew_11");
			}
			//剧情邪魔12
			if (CharacterManager.CmInstance.Cavate[5] && n >= 85)
			{
				TianJiaTalk("ew_12");
			}
			//剧情邪魔13
			if (CharacterManager.CmInstance.Cavate[5] && n >= 87)
			{
				TianJiaTalk("ew_13");
			}
			//剧情邪魔14
			if (CharacterManager.CmInstance.Cavate[5] && n >= 92)
			{
				TianJiaTalk("ew_14");
			}
			//剧情邪魔15
			if (CharacterManager.CmInstance.Cavate[5] && n >= 93)
			{
				TianJiaTalk("ew_15");
			}
			//剧情邪魔16
			if (CharacterManager.CmInstance.Cavate[5] && n >= 96)
			{
				TianJiaTalk("ew_16");
			}
			//剧情邪魔17
			if (CharacterManager.CmInstance.Cavate[5] && n >= 97)
			{
				TianJiaTalk("ew_17");
			}
			//剧情邪魔18
			if (CharacterManager.CmInstance.Cavate[5] && n >= 98)
			{
				TianJiaTalk("ew_18");
			}
		}
		

		if (CharacterManager.CmInstance.Cavate[3])
		{
			//剧情妖花6
			TianJiaTalk("zx_6");

			if (n >= 15)
			{
				//剧情妖花9
				TianJiaTalk("zx_9");
			}
			if (n >= 23)
			{
				//剧情妖花19
				TianJiaTalk("zx_19");
			}
			if (n >= 26)
			{
				//剧情妖花20
				TianJiaTalk("zx_20");
			}
			if (n >= 44)
			{
				//剧情妖花21
				TianJiaTalk("zx_21");
			}
			if (n >= 54)
			{
				//剧情妖花22
				TianJiaTalk("zx_22");
			}
			if (n >= 93)
			{
				//剧情妖花16
				TianJiaTalk("zx_16");
			}
		}

		if (CharacterManager.CmInstance.Cavate[4])
		{
			//剧情机械8
			TianJiaTalk("zx_8");

			if (n >= 25)
			{
				//剧情机械10
				TianJiaTalk("zx_10");
			}
			if (n >= 28)
			{
				//剧情机械11
				TianJiaTalk("zx_11");
			}
			if (n >= 30)
			{
				//剧情机械12
				TianJiaTalk("zx_12");
			}
			if (n >= 34)
			{
				//剧情机械13
				TianJiaTalk("zx_13");
			}
			if (n >= 46)
			{
				//剧情机械23
				TianJiaTalk("zx_23");
			}
			if (n >= 51)
			{
				//剧情机械24
				TianJiaTalk("zx_24");
			}
			if (n >= 57)
			{
				//剧情机械25
				TianJiaTalk("zx_25");
			}
			if (n >= 68)
			{
				//剧情机械26
				TianJiaTalk("zx_26");
			}
			if (n >= 78)
			{
				//剧情机械27
				TianJiaTalk("zx_27");
			}
		}

		if (CharacterManager.CmInstance.Cavate[5])
		{
			//剧情妖刀15
			TianJiaTalk("zx_15");

			if (n >= 42)
			{
				//剧情妖刀30
				TianJiaTalk("zx_30");
			}
			if (n >= 47)
			{
				//剧情妖刀31
				TianJiaTalk("zx_31");
			}
			if (n >= 50)
			{
				//剧情妖刀32
				TianJiaTalk("zx_32");
			}
			if (n >= 56)
			{
				//剧情妖刀33
				TianJiaTalk("zx_33");
			}
			if (n >= 73)
			{
				//剧情妖刀34
				TianJiaTalk("zx_34");
			}
		}
		
		if (n >= 3)
		{
			//剧情提示6
			TianJiaTalk("ts_6");
		}
		if (n >= 8)
		{
			//剧情提示9
			TianJiaTalk("ts_9");
		}

		if (n >= 57)
		{
			//剧情备忘录18
			TianJiaTalk("zx_18");
		}

		if (MS >= 2)
		{
			//剧情提示8
			TianJiaTalk("ts_8");
		}


	}


	/// <summary>
	/// talked must already be non-null, because Start does not create it. The id is recorded in
	/// talked even when typ is outside 0–2, and in that case it joins no list.
	/// </summary>
	public void TianJiaTalk(string talkid, int typ = 1)
    {
		if (!talked.Exists(c => c == talkid))
        {
			talked.Add(talkid);//talked
			switch (typ)
			{

				case 0:
					Debug.Log(MS);
					mstalkid.Add(talkid);
					MS++;
					break;
			   case 1:
					
					qtalkid.Add(talkid);
					break;
				case 2:
					CharacterManager.CmInstance.chtalkid.Add(talkid);
					break;
			}
			
		}
    }


	/// <summary>
	/// The first call swaps the tutorial picture to jctp2, and any later call hides it.
	/// </summary>
	public void XinShouJiaoCheng()
    {
		if (jiaocheng == 0)
        {

			jctp.sprite = jctp2;
			jiaocheng++;
		}
        else if(jiaocheng>0)
        {
			jctp.gameObject.SetActive(false);
		}
    }

	//剧情事件方法，根据剧情事件的数字id执行，因为是剧本，且并没那么多剧情事件，所以弄那么长
	public void Tevent(int id)
    {
		// TalkEnd calls this before popping the played id, so ids re-added here land behind the
		// one that is about to be removed.
		switch (id)
		{
			//最初引导
			//正常无事件
			//不同的对话框
			case 0:
				break;
			case 1:
				TianJiaTalk("ts_7");
				TianJiaTalk("ms_2");
				TianJiaTalk("ts_1");
				TianJiaTalk("ts_2",0);
				jt2.SetActive(true);
				break;
			case 2:
				// Recruit cases 2, 5, 8, 9 and 10 follow one pattern for slot k: chunlook[k] = 2,
				// charimag[14 + k] is shown, and a confirmation with cost vategold[k] calls
				// Addarmchara.
				chunlook[1] = 2;
				UiManger.UIInstance.charimag[15].SetActive(true);
				UiManger.UIInstance.ConFirmationWindow(LoCait("recruit1") + CharacterManager.CmInstance.vategold[1] + LoCait("recruit2"), CharacterManager.CmInstance.Addarmchara);
				break;
			case 3:
				// The battle cases register stage gkjd - 1 both in the UI stage list and in
				// BattIdList.
				UiManger.UIInstance.Battlestageadd(GkManage.GkInstance.gkjd-1);
				GkManage.GkInstance.BattIdList.Add(GkManage.GkInstance.gkjd - 1);
				UiManger.UIInstance.ReTiShi("cxzy", 3);

				StageController.Instance.zerobattle = true;
				break;
			case 4:
				TianJiaTalk("zx_2");
				UiManger.UIInstance.Battlestageadd(GkManage.GkInstance.gkjd-1);
				GkManage.GkInstance.BattIdList.Add(GkManage.GkInstance.gkjd - 1);
				UiManger.UIInstance.ReTiShi("cxzy", 3);

				
				break;
			case 5:
				
				chunlook[2] = 2;
				UiManger.UIInstance.charimag[16].SetActive(true);
				UiManger.UIInstance.ConFirmationWindow(LoCait("recruit1") + CharacterManager.CmInstance.vategold[2] + LoCait("recruit2"), CharacterManager.CmInstance.Addarmchara);
				break;
			//包含最后的战斗
			case 6:
				// Since Tevent runs inside TalkEnd, this TalkInPlay opens the next dialogue before
				// TalkEnd pops the queue. TalkEnd then sets tktype to 2, so the new dialogue
				// removes nothing when it ends.
				if (CharacterManager.CmInstance.lstnub >= 3)
				{
					TalkInPlay("ms_" + MS);
					MS++;
					UiManger.UIInstance.Battlestageadd(GkManage.GkInstance.gkjd - 1);
					GkManage.GkInstance.BattIdList.Add(GkManage.GkInstance.gkjd - 1);
					UiManger.UIInstance.ReTiShi("cxzy", 3);

				}
				else
                {
					UiManger.UIInstance.ConFirmationWindow(LoCait("unsatisfied"));
					// Trace with tktype 0 and ms_5 at mstalkid[0]: the Add appends a second ms_5,
					// and TalkEnd's RemoveAt(0) drops the first, so ms_5 stays queued.
					mstalkid.Add("ms_5");
				}
				break;

			//教程
			case 7:

				jctp.gameObject.SetActive(true);
				jt.SetActive(true);
				break;
			//正常招募
			case 8:
				chunlook[3] = 2;
				UiManger.UIInstance.charimag[17].SetActive(true);
				UiManger.UIInstance.ConFirmationWindow(LoCait("recruit1") + CharacterManager.CmInstance.vategold[3] + LoCait("recruit2"), CharacterManager.CmInstance.Addarmchara);
				break;
			case 9:

				chunlook[4] = 2;
				UiManger.UIInstance.charimag[18].SetActive(true);
				UiManger.UIInstance.ConFirmationWindow(LoCait("recruit1") + CharacterManager.CmInstance.vategold[4] + LoCait("recruit2"), CharacterManager.CmInstance.Addarmchara);
				break;
			case 10:

				chunlook[5] = 2;
				UiManger.UIInstance.charimag[19].SetActive(true);
				UiManger.UIInstance.ConFirmationWindow(LoCait("recruit1") + CharacterManager.CmInstance.vategold[5] + LoCait("recruit2"), CharacterManager.CmInstance.Addarmchara);
				break;
			//有战斗的
			case 11:
				UiManger.UIInstance.Battlestageadd(GkManage.GkInstance.gkjd - 1);
				GkManage.GkInstance.BattIdList.Add(GkManage.GkInstance.gkjd - 1);
				UiManger.UIInstance.ReTiShi("cxzy", 3);
				break;
			case 12:
				UiManger.UIInstance.Battlestageadd(GkManage.GkInstance.gkjd - 1);
				GkManage.GkInstance.BattIdList.Add(GkManage.GkInstance.gkjd - 1);
				UiManger.UIInstance.ReTiShi("cxzy", 3);
				break;
			case 13:
				UiManger.UIInstance.Battlestageadd(GkManage.GkInstance.gkjd - 1);
				GkManage.GkInstance.BattIdList.Add(GkManage.GkInstance.gkjd - 1);
				UiManger.UIInstance.ReTiShi("cxzy", 3);
				break;
			case 14:
				if (CharacterManager.CmInstance.lstnub >= 4)
				{
					TalkInPlay("ms_15");
					MS++;
					UiManger.UIInstance.Battlestageadd(GkManage.GkInstance.gkjd - 1);
					GkManage.GkInstance.BattIdList.Add(GkManage.GkInstance.gkjd - 1);
					UiManger.UIInstance.ReTiShi("cxzy", 3);

				}
				else
				{
					UiManger.UIInstance.ConFirmationWindow(LoCait("unsatisfied"));
					mstalkid.Add("ms_14");
				}
				break;
			case 15:
				UiManger.UIInstance.Battlestageadd(GkManage.GkInstance.gkjd - 1);
				GkManage.GkInstance.BattIdList.Add(GkManage.GkInstance.gkjd - 1);
				UiManger.UIInstance.ReTiShi("cxzy", 3);
				break;
			case 16:
				UiManger.UIInstance.Battlestageadd(GkManage.GkInstance.gkjd - 1);
				GkManage.GkInstance.BattIdList.Add(GkManage.GkInstance.gkjd - 1);
				UiManger.UIInstance.ReTiShi("cxzy", 3);
				break;
			case 17:
				UiManger.UIInstance.Battlestageadd(GkManage.GkInstance.gkjd - 1);
				GkManage.GkInstance.BattIdList.Add(GkManage.GkInstance.gkjd - 1);
				UiManger.UIInstance.ReTiShi("cxzy", 3);
				break;
			case 18:
				UiManger.UIInstance.Battlestageadd(GkManage.GkInstance.gkjd - 1);
				GkManage.GkInstance.BattIdList.Add(GkManage.GkInstance.gkjd - 1);
				UiManger.UIInstance.ReTiShi("cxzy", 3);
				break;
			case 19:
				if (CharacterManager.CmInstance.lstnub >= 6)
				{
					TalkInPlay("ms_22");
					MS++;
					UiManger.UIInstance.Battlestageadd(GkManage.GkInstance.gkjd - 1);
					GkManage.GkInstance.BattIdList.Add(GkManage.GkInstance.gkjd - 1);
					UiManger.UIInstance.ReTiShi("cxzy", 3);

				}
				else
				{
					UiManger.UIInstance.ConFirmationWindow(LoCait("unsatisfied"));
					mstalkid.Add("ms_21");
				}
				break;
			case 20:
				UiManger.UIInstance.Battlestageadd(GkManage.GkInstance.gkjd - 1);
				GkManage.GkInstance.BattIdList.Add(GkManage.GkInstance.gkjd - 1);
				UiManger.UIInstance.ReTiShi("cxzy", 3);
				break;
			case 21:
				UiManger.UIInstance.Battlestageadd(GkManage.GkInstance.gkjd - 1);
				GkManage.GkInstance.BattIdList.Add(GkManage.GkInstance.gkjd - 1);
				UiManger.UIInstance.ReTiShi("cxzy", 3);
				break;
			case 22:
				UiManger.UIInstance.Battlestageadd(GkManage.GkInstance.gkjd - 1);
				GkManage.GkInstance.BattIdList.Add(GkManage.GkInstance.gkjd - 1);
				UiManger.UIInstance.ReTiShi("cxzy", 3);
				break;
			case 23:
				UiManger.UIInstance.Battlestageadd(GkManage.GkInstance.gkjd - 1);
				GkManage.GkInstance.BattIdList.Add(GkManage.GkInstance.gkjd - 1);
				UiManger.UIInstance.ReTiShi("cxzy", 3);
				break;
			case 24:
				UiManger.UIInstance.Battlestageadd(GkManage.GkInstance.gkjd - 1);
				GkManage.GkInstance.BattIdList.Add(GkManage.GkInstance.gkjd - 1);
				UiManger.UIInstance.ReTiShi("cxzy", 3);
				break;
			case 25:
				UiManger.UIInstance.Battlestageadd(GkManage.GkInstance.gkjd - 1);
				GkManage.GkInstance.BattIdList.Add(GkManage.GkInstance.gkjd - 1);
				UiManger.UIInstance.ReTiShi("cxzy", 3);
				break;
			case 26:
				UiManger.UIInstance.Battlestageadd(GkManage.GkInstance.gkjd - 1);
				GkManage.GkInstance.BattIdList.Add(GkManage.GkInstance.gkjd - 1);
				UiManger.UIInstance.ReTiShi("cxzy", 3);
				break;
			default:
				break;
		}
		DecideTalkAdd();
	}

	/* 每个游戏角色都是有不同表情的对话立绘的，根据角色名查找，根据表情id显示
	 * 此方法显示立绘
	 *  tname参数，不同表情立绘的名称里都带有角色名
	 *  id参数，显示哪种表情的那张立绘
	*/
	public void LiHui(bool right,string tname, int id)
    {
		// id -1 makes that side transparent. Any other id loads "pictures/<tname>_<id>" at full
		// color. Either way the opposite portrait is grayed only if it is visible now, so a hidden
		// one stays hidden.
		if (right)
		{
			if (id == -1)
			{
				Bimage.color = touming;
				if (Rimage.color.a != touming.a)
				{
					Rimage.color = hui;
				}
			}
			else
            {
				Sprite cg = Resources.Load("pictures/" + tname + "_" + id, typeof(Sprite)) as Sprite;

				Bimage.sprite = cg;
				Bimage.color = moren;
				if (Rimage.color.a != touming.a)
				{
					Rimage.color = hui;
				}
			}
		}
		else
		{
			if (id == -1)
			{
				Rimage.color = touming;
				if (Bimage.color.a != touming.a)
				{
					Bimage.color = hui;
				}
			}
			else
            {
				Sprite cg = Resources.Load("pictures/" + tname + "_" + id, typeof(Sprite)) as Sprite;

				Rimage.sprite = cg;
				Rimage.color = moren;
				if (Bimage.color.a != touming.a)
				{
					Bimage.color = hui;
				}
			}
		}
	}

	//根据水果与军火的按钮决定谈话
	public void ZxTalkButton(bool zx)
    {
		// The chosen list must not be empty. tktype records which list TalkEnd will pop.
		if (zx)
        {
			jt.SetActive(false);
			TalkInPlay(qtalkid[0]);
			tktype = 1;
		}
        else
        {
			jt2.SetActive(false);
			TalkInPlay(mstalkid[0]);
			tktype = 0;
		}
    }

	//谈话开始
	public void TalkInPlay(string typeid)//传入的参数为对话段落的id，写死的，每个谈话在TalkText
    {
		intalk = true; //intalk开始
		nextid = 0; //重置为0，NextLine中加一后从第1句开始


		tkgo.SetActive(true);//UI展现

		id = typeid; //被查找的对话参鼓id赋值

		GkManage.GkInstance.Theworld = true; //游戏暂停

		NextLine(); //开始
	}

	//打印文字,第一个参数是谈话文本UI，第二个文本内容
	public void TypeText(Text contentText, string content)
	{
		// Pre-scan of the line. A run starts at a '<' met while nl is 0 and counts every character
		// up to a '>' seen after at least two '<'. For example, "<color=red>hi</color>" is one run
		// of 11 + 2 + 8 = 21 characters, so an opening tag, its text and its closing tag appear
		// together.
		contentText.text = string.Empty;
		cl = content.ToCharArray();
		nub = 0;
		charid = 0;
		taktime = 0f;
		bool isC = false;
		 int nl=0;
		foreach (char c in cl)
		{
			if (c.ToString() == "<")
			{
				isC = true;
				 nl++;
				if (nl <= 1)
				{
					charid++;
					if (charid > 1)
					{
						int[] cs = charnub;
						charnub = new int[charid];
						for (int i = 0; i < cs.Length; i++)
						{
							charnub[i] = cs[i];
						}
					}
					else
					{
						charnub = new int[charid];
					}
				}
			}
			if (isC)
			{
				// Counting happens before the '>' check below, so the closing '>' is included in
				// the run length.
				charnub[charid - 1]++;
			}
			if (c.ToString() == ">" && nl >= 2)
			{
				 isC = false;
				 nl = 0;
			}
		}
		// The scan used charid to count runs, so it is reset here to index the first run during
		// the reveal.
		charid = 0;
		IsAllSet = false;
		

	}

	//这个方法执行打印文字
	public void TypeText()
	{
		// Runs every frame from Update and reveals at most one plain character per frame, using
		// unscaled time so a paused timeScale does not stop typing.
		if (!IsAllSet)
		{
			taktime += Time.unscaledDeltaTime;
			if (cl[nub].ToString() == "<")
			{
				// A whole tag run is appended at once. Its length times the interval is added to
				// taktime because nub jumps by that length. A 21-character run adds 1.575 s, which
				// keeps the next plain character on its usual schedule.
				taktime += charnub[charid] * tpyeInterval;
				for (int ch = 0; ch < charnub[charid]; ch++)
				{
					takltext.text += cl[nub];
					nub++;
				}
				charid++;
				
			}
			// Checked before indexing cl[nub] again, because a tag run that ends the line leaves
			// nub past the last character.
			if (takltext.text == content)
			{
				IsAllSet = true;
				return;
			}
			if (taktime >= nub * tpyeInterval)
			{
				takltext.text += cl[nub];
				nub++;
			}
			if (takltext.text == content)
			{
				IsAllSet = true;
			}

		}
	}

	//换行方法，并且紫在里面判断是否到最后一行
	//如果是最后一行了，执行TalkEnd的方法
	//同时也是显示立绘，判断是什么角色等的方法
	//还有把表情id为-1的角色变灰
	public void NextLine()
	{
		nextid++;
		// The line count is read from the dialogue's first record. With a "nub" of 3, the calls
		// show lines _1, _2 and _3, and the fourth call ends the dialogue.
		if (nextid > (int)talk[id + "_1"]["nub"])//判断是不是最后一行
		{
			TalkEnd();//说完了
		}
		else
		{
			string talkID = id + "_" + nextid;

			//调用LiHui方法，根据角色名查找表情id
			if ((bool)talk[talkID]["right"])
			{
				// A "right" of true uses the B name box and Bimage, and false uses the R pair. The
				// speaker name is localized before display.
				Rname.SetActive(false);
				Bname.SetActive(true);
				Bname.GetComponentInChildren<Text>().text = LoCait((string)talk[talkID]["tname"]);
				LiHui(true, (string)talk[talkID]["tname"], (int)talk[talkID]["timage"]);
			}
			else
			{
				Rname.SetActive(true);
				Bname.SetActive(false);
				Rname.GetComponentInChildren<Text>().text = LoCait((string)talk[talkID]["tname"]);
				LiHui(false, (string)talk[talkID]["tname"], (int)talk[talkID]["timage"]);
			}

			content = LoCait((string)talk[talkID]["talk"]);

			TypeText(takltext, content);
		}
	}

	//	谈话结束执行
	public void TalkEnd()
	{
		// Runs after the last line. The event and queue steps below read id, so id must still name
		// the finished dialogue here.
		tkgo.SetActive(false);//谈话UI组，消失

		intalk = false;//intalk就结束了

		nextid = 0;//nextid重置为0

		Bimage.color = touming;//设置为透明
		Rimage.color = touming;//设置为透明		

		// While Jiesuan is set, the game stays paused after the dialogue closes.
		if (!UiManger.UIInstance.Jiesuan)
        {
			GkManage.GkInstance.Theworld = false;////游戏继续
		}

		//剧情事件
		if ((int)talk[id + "_1"]["event"] != 0)
		{
			// A nonzero event may start another dialogue and queue more ids before the pop below.
			Tevent((int)talk[id + "_1"]["event"]);//查询剧情表是否存在剧情事件，如果有执行
		}

		//如果是列表中的谈话需要将被读过的话语删除
		if(tktype == 2)
        {

        }
        else if(tktype == 0)
        {
			mstalkid.RemoveAt(0);

		}
        else if(tktype==1)
        {
			qtalkid.RemoveAt(0);
		}
		// Resetting here makes any dialogue started without ZxTalkButton, such as one from Tevent
		// or Update, remove nothing from the queues.
		tktype = 2;
	}

	//界面点击时执行本方法
	public void OnClick()
	{
		// The first click while typing shows the whole line, and the next click advances to the
		// following line.
		if (IsAllSet)
		{
			NextLine();//文字都打印完了，执行NextLine
		}
		else
		{
			takltext.text = content;//还剩字，直接打印
			IsAllSet = true;
		}
	}

	//一般要显示角色名或剧情文本都从这里查找
	public string LoCait(string text)
    {
		// Every speaker name and line of text passes through this lookup, so the table stores keys
		// rather than display text.
		return GameManager.Gmanager.LocalizationString(text);
	}

}

/// <summary>
/// UI text arrives as a stream of six vertices per glyph quad (two triangles). Indices 0, 1 and 5
/// are the top corners and 2, 3 and 4 are the bottom, which gives each glyph its own top-to-bottom
/// gradient.
/// </summary>
[RequireComponent(typeof(Text))]
public class TextVerticalGradientTwoColor : BaseMeshEffect
{
	//直接设置颜色的
	public Color colorTop = Color.red;
	public Color colorBottom = Color.green;

	protected TextVerticalGradientTwoColor()
	{
	}

	//更改单个顶点颜色的方法
	static void setColor(List<UIVertex> verts, int index, Color32 c)
	{
		UIVertex vertex = verts[index];
		vertex.color = c;
		verts[index] = vertex;
	}

	//更改所有顶点的方法
	private void ModifyVertices(List<UIVertex> verts)
	{
		for (int i = 0; i < verts.Count; i += 6)
		{
			setColor(verts, i, colorTop);
			setColor(verts, i + 1, colorTop);
			setColor(verts, i + 2, colorBottom);
			setColor(verts, i + 3, colorBottom);
			setColor(verts, i + 4, colorBottom);
			setColor(verts, i + 5, colorTop);
		}
	}

	//BaseMeshEffect方法
	public override void ModifyMesh(VertexHelper vh)
	{
		if (!IsActive())
		{
			return;
		}

		// The triangle stream is read, recolored in place, and written back after Clear, so the
		// vertex count stays the same.
		List<UIVertex> verts = new List<UIVertex>(vh.currentVertCount);
		vh.GetUIVertexStream(verts);

		ModifyVertices(verts);

		vh.Clear();
		vh.AddUIVertexTriangleStream(verts);
	}
}

//本地化文本与图片的类
public class UILocalization : MonoBehaviour
{
	/// <summary>
	/// m_alias holds the lookup key; type records whether it localizes "text" or "image" and stays
	/// empty when neither matches.
	/// </summary>
	public Text m_textCom;
	public string m_alias;

	public Image m_image;

	public string type;

	
	void Start()
	{
		m_textCom = GetComponent<Text>();
		m_image = GetComponent<Image>();
		//判断类型不是空的
		if (m_textCom != null && m_textCom.text.StartsWith("{") && m_textCom.text.EndsWith("}"))
		{

			// A text of "{start}" gives the alias "start"; only text wrapped in braces is
			// localized and subscribed.
			m_alias = m_textCom.text.Substring(1, m_textCom.text.Length - 2);
			m_textCom.text = GameManager.Gmanager.LocalizationString(m_alias);
			type = "text";
			GameManager.Gmanager.Dispatchers += OnLanguageChange;


		}
        else if (m_image!=null && m_image.sprite.name.StartsWith("lc"))
        {

			// The last two characters of the sprite name are dropped: a sprite named "lcMenu01"
			// gives the alias "lcMenu".
			m_alias = m_image.sprite.name.Substring(0, m_image.sprite.name.Length-2);
			m_image.sprite = GameManager.Gmanager.LocalizationSprite(m_alias);
			m_image.SetNativeSize();
			type = "image";
			GameManager.Gmanager.Dispatchers += OnLanguageChange;
		}
	}

	// 销毁时取消订阅，已销毁的组件不再收到语言切换
	void OnDestroy()
	{
		// Runs even if Start never subscribed; removing a handler that is not in a C# delegate
		// leaves it unchanged.
		GameManager.Gmanager.Dispatchers -= OnLanguageChange;
	}


	void OnLanguageChange()
	{
        // The lookup repeats with the stored alias, because the displayed text or sprite has
        // already been replaced and no longer holds the key.
        if (type =="text")
        {
			if (m_textCom != null)
			{
				m_textCom.text = GameManager.Gmanager.LocalizationString(m_alias);
			}
        }
        else if (type == "image")
        {
			if (m_image != null)
			{

				m_image.sprite = GameManager.Gmanager.LocalizationSprite(m_alias);
				m_image.SetNativeSize();

			}
		}
		
	}
}
