/*
 * Plays the town scene through its UI paths and checks the shared managers' state after each
 * click, wait or confirm. Each test starts from Play.Town or Play.Title and then reads fields on
 * GameManager.Gmanager, StatusManager.SManager, GkManage.GkInstance, TalkManager.TKInstance and
 * StageController.Instance. Waits use Player.Wait so timed effects such as skill duration, potion
 * duration, music tracks and warnings can be stepped past. Play.Confirm accepts the open dialog
 * and returns its text, so the order of clicks and confirms must match the dialogs the game
 * raises.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TownTests
{
    /// <summary>
    /// Shortcut to the live GameManager instance, so assignments here change the running game's
    /// gold and items directly.
    /// </summary>
    private static GameManager Gm
    {
        get { return GameManager.Gmanager; }
    }

    [Fact]
    public void BuildingUpgradesWithGoldThenWithDiamonds()
    {
        Play.Town();
        // With 1000 gold the first upgrade is paid in gold: 1000 drops to 901, so level 2 costs
        // 99.
        Gm.Gamegold = 1000;
        Play.Click("Canvas/TownUI/CommandCenter/Up");
        Assert.Equal(2, Gm.commandlv);
        Assert.Equal(901, Gm.Gamegold);
        Assert.Equal("最大生命 120", Play.Text("Canvas/TownUI/CommandCenter/Effect"));
        // The level row holds exactly one Image after the first upgrade.
        Assert.Single(GameObject.Find("Canvas/TownUI/CommandCenter/lv").transform.GetComponentsInChildren<Image>());

        Gm.Gamegold = 0;
        // With no gold the click does not upgrade; the level only rises after the diamond dialog
        // is confirmed, and gold stays at 0.
        Play.Click("Canvas/TownUI/CommandCenter/Up");
        Assert.Equal(2, Gm.commandlv);
        Assert.Equal("金币或道具不足，是否花费4钻石升级？", Play.Confirm());
        Assert.Equal(3, Gm.commandlv);
        Assert.Equal(0, Gm.Gamegold);

        // Kill gold grows by 7.8% with diamonds too.
        Gm.atkgold = 100;
        Play.Click("Canvas/TownUI/AlchemyInstitute/Up");
        Play.Confirm();
        Assert.Equal(109, Gm.atkgold);
    }

    [Fact]
    public void SkillIsUsedRunsOutCoolsDownAndUpgrades()
    {
        Play.Town();
        // Using skill 0 sets Oeder; after 10.1 seconds it has expired and the cooldown flag and
        // overlay are on, so a second click does nothing.
        Play.Click("Canvas/Skills/Skill0");
        Assert.True(StatusManager.SManager.Oeder);
        Player.Wait(10.1f);
        Assert.False(StatusManager.SManager.Oeder);
        Assert.True(StatusManager.SManager.skillcdnow[0]);
        Assert.True(GameObject.Find("Canvas/Skills/Skill0/Cooldown").activeSelf);
        Play.Click("Canvas/Skills/Skill0");
        Assert.False(StatusManager.SManager.Oeder);

        Gm.Gamegold = 600;
        Play.Click("Canvas/Bottom/Skills");
        // 600 gold covers the first skill upgrade but not the next 725G price, so the second click
        // leaves increase at 20.5.
        Play.Click("Canvas/Windows/Skills/Up1");
        Assert.Equal(20.5, StatusManager.SManager.increase);
        Assert.Equal("725G", Play.Text("Canvas/Windows/Skills/Cost1"));
        Play.Click("Canvas/Windows/Skills/Up1");
        Assert.Equal(20.5, StatusManager.SManager.increase);
    }

    [Fact]
    public void PotionIsTakenForThirtySecondsAndRefusedWithoutStock()
    {
        Play.Town();
        Gm.item[3] = 1;
        // One potion in stock is consumed on use, and its Longxue effect lasts about thirty
        // seconds.
        Play.Click("Canvas/Skills/Potion3");
        Assert.True(StatusManager.SManager.Longxue);
        Assert.Equal(0, Gm.item[3]);
        Player.Wait(30.1f);
        Assert.False(StatusManager.SManager.Longxue);

        // With the stock at 0 the click only raises a dialog; confirming it opens the shop window.
        Play.Click("Canvas/Skills/Potion3");
        Assert.False(StatusManager.SManager.Longxue);
        Play.Confirm();
        Assert.True(GameObject.Find("Canvas/Windows/Shop") != null);
    }

    [Fact]
    public void ShopSellsRefusesSoldOutAndOpensGiftAndCoupon()
    {
        Play.Town();
        Play.Click("Canvas/Bottom/Shop");
        Play.Click("Canvas/Windows/Shop/Items/Potion4");
        // The diamond purchase adds one potion 4 and is followed by a separate success dialog.
        Assert.StartsWith("是否花费20钻石购买", Play.Confirm());
        Assert.Equal(1, Gm.item[4]);
        Assert.Equal("购买成功", Play.Confirm());

        // Each Touch purchase needs two confirms; after ten, touchtimeLv reaches 0.09, the
        // sold-out marker shows and another click opens no QR window.
        for (int i = 0; i < 10; i++)
        {
            Play.Click("Canvas/Windows/Shop/Items/Touch");
            Play.Confirm();
            Play.Confirm();
        }
        Assert.Equal(0.09f, GkManage.GkInstance.touchtimeLv);
        Assert.True(GameObject.Find("Canvas/Windows/Shop/Items/TouchSold") != null);
        Play.Click("Canvas/Windows/Shop/Items/Touch");
        Assert.Null(GameObject.Find("Canvas/QRwindow(Clone)"));

        Play.Click("Canvas/Windows/Shop/Items/Gift");
        Play.Confirm();
        Play.Confirm();
        // Opening the gift removes its entry at once, sets usegift and queues eight reward
        // dialogs, which must all be confirmed.
        Play.Click("Canvas/Windows/Shop/Items/gift1(Clone)/Open");
        Assert.Null(GameObject.Find("Canvas/Windows/Shop/Items/gift1(Clone)"));
        Assert.True(Gm.usegift);
        for (int i = 0; i < 8; i++)
        {
            Assert.StartsWith("获得", Play.Confirm());
        }
        Assert.Null(GameObject.Find("Canvas/Windows/Shop/Items/gift1(Clone)"));
        Assert.Equal(40000, Gm.Gamegold);
        // The range takes the first seven item counts, compared against what the gift granted.
        Assert.Equal(new[] { 20, 20, 20, 5, 6, 5, 5 }, Gm.item[..7]);

        Play.Click("Canvas/Windows/Shop/Items/GoldCoupon");
        Play.Confirm();
        Play.Confirm();
        Assert.Equal("1", Play.Text("Canvas/Windows/Shop/Items/coupon1(Clone)/Count"));
        Gm.Gamegold = 0;
        // The coupon fills gold to GoldMax from 0, and its entry is removed after its single use.
        Play.Click("Canvas/Windows/Shop/Items/coupon1(Clone)/Use");
        Assert.StartsWith("恭喜获得", Play.Confirm());
        Assert.Equal(Gm.GoldMax, Gm.Gamegold);
        Assert.Null(GameObject.Find("Canvas/Windows/Shop/Items/coupon1(Clone)"));
    }

    [Fact]
    public void TalkIsTypedFinishedAdvancedAndRunsItsEvent()
    {
        Play.Town(false);
        TalkManager tk = TalkManager.TKInstance;
        // After 0.2 seconds the line is only partly typed and the Next marker is still hidden.
        Player.Wait(0.2f);
        string typed = Play.Text("Canvas/Talk/Line");
        Assert.True(typed.Length > 0 && typed.Length < tk.content.Length);
        Assert.False(GameObject.Find("Canvas/Talk/Next") != null);
        // The tagged span comes in one go; the character after it waits for its own turn.
        while (!Play.Text("Canvas/Talk/Line").Contains("</color>"))
        {
            Player.Frame();
        }
        Assert.EndsWith("小镇</color>", Play.Text("Canvas/Talk/Line"));
        // A click while typing shows the whole line at once; only then does Next appear, and the
        // following click advances nextid to 2.
        Play.Click("Canvas/Talk");
        Assert.Equal("欢迎来到<color=#FF5A5AFF>小镇</color>。", Play.Text("Canvas/Talk/Line"));
        Assert.True(GameObject.Find("Canvas/Talk/Next") != null);
        Play.Click("Canvas/Talk");
        Assert.Equal(2, tk.nextid);
        // Ending the talks restores normal time and unlocks battle 0 with zerobattle set.
        Play.EndTalks();
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(new[] { 0 }, GkManage.GkInstance.BattIdList.ToArray());
        Assert.True(StageController.Instance.zerobattle);

        Play.Click("Canvas/Bottom/Chat");
        Play.EndTalks();
        // The first chat leaves these ids queued in this order, with ts_2 waiting in mstalkid; the
        // story talk then unlocks battle 1.
        Assert.Equal(new[] { "ts_8", "ts_7", "ms_2", "ts_1" }, tk.qtalkid.ToArray());
        Assert.Equal(new[] { "ts_2" }, tk.mstalkid.ToArray());
        Play.Click("Canvas/Bottom/Story");
        Play.EndTalks();
        Assert.Equal(new[] { 0, 1 }, GkManage.GkInstance.BattIdList.ToArray());

        Play.Click("Canvas/Bottom/Chat");
        Play.EndTalks();

        Play.Click("Canvas/Bottom/Chat");
        Play.EndTalks();
        // The third chat ends on the tutorial, which pages from tutorial1 to tutorial2 and closes
        // on the next click.
        Assert.Equal("tutorial1", tk.jctp.sprite.name);
        Play.Click("Canvas/Tutorial");
        Assert.Equal("tutorial2", tk.jctp.sprite.name);
        Play.Click("Canvas/Tutorial");
        Assert.Null(GameObject.Find("Canvas/Tutorial"));
    }

    [Fact]
    public void LanguageSwitchTranslatesTheLabels()
    {
        Play.Town();
        Assert.Equal("角色", Play.Text("Canvas/Bottom/Chars/Label"));
        Play.Click("Canvas/Bottom/Setting");
        // LangNext switches to English and relabels the bottom bar; LangBack restores the Chinese
        // label.
        Play.Click("Canvas/Windows/Setting/LangNext");
        Assert.Equal("Party", Play.Text("Canvas/Bottom/Chars/Label"));
        Assert.Equal("English", Play.Text("Canvas/Windows/Setting/Language"));
        Play.Click("Canvas/Windows/Setting/LangBack");
        Assert.Equal("角色", Play.Text("Canvas/Bottom/Chars/Label"));
    }

    [Fact]
    public void MusicMovesOnToTheNextTrackAndVolumeFollowsTheSlider()
    {
        Play.Town();
        Assert.Equal("bgm0", GkManage.GkInstance.bgm.clip.name);
        // After 20.2 seconds the player has moved from bgm0 to bgm2.
        Player.Wait(20.2f);
        Assert.Equal("bgm2", GkManage.GkInstance.bgm.clip.name);
        Play.Click("Canvas/Bottom/Setting");
        // Setting the slider to 0.5 sets the global listener volume and shows it as a whole
        // percentage.
        Player.Slide("Canvas/Windows/Setting/Volume", 0.5f);
        Assert.Equal(0.5f, AudioListener.volume);
        Assert.Equal("50", Play.Text("Canvas/Windows/Setting/VolumeText"));
    }

    [Fact]
    public void BottomBarAndTownFieldToggle()
    {
        Play.Town();
        Assert.Equal(0, GameObject.Find("Canvas/Bottom").transform.anchoredPosition.y);
        // The toggle shifts the bottom bar down by 68 units.
        Play.Click("Canvas/Bottom/Toggle");
        Assert.Equal(-68, GameObject.Find("Canvas/Bottom").transform.anchoredPosition.y);
        Play.Click("Canvas/TownUI/Field");
        Assert.Null(GameObject.Find("Canvas/TownUI"));
        Play.Click("Canvas/Town");
        Assert.NotNull(GameObject.Find("Canvas/TownUI"));
        Assert.Null(GameObject.Find("Canvas/Town"));
        // Opening Chars replaces the Bag window, and Close removes the whole Windows container.
        Play.Click("Canvas/Bottom/Bag");
        Assert.NotNull(GameObject.Find("Canvas/Windows/Bag"));
        Play.Click("Canvas/Bottom/Chars");
        Assert.Null(GameObject.Find("Canvas/Windows/Bag"));
        Play.Click("Canvas/Windows/Close");
        Assert.Null(GameObject.Find("Canvas/Windows"));
    }

    [Fact]
    public void BlogtestWritesAndRereadsItsJsonLines()
    {
        Play.Title();
        Player.Frame();
        string file = Path.Combine(Play.Data, "newjson.txt");
        Assert.Equal(new[] { "{\"Name\":\"Mentor\"}", "{\"Name\":\"Momo\"}", "{\"Name\":\"Rin\"}" }, File.ReadAllLines(file));
        // A fourth line is appended, the data folder is passed to Play.Fresh and the title is
        // reopened; the file still has four lines afterwards.
        File.AppendAllText(file, "{\"Name\":\"Yoka\"}\n");
        Play.Fresh(Play.Data);
        Player.OpenScene("title");
        Player.Frame();
        Assert.Equal(4, File.ReadAllLines(file).Length);
    }

    [Fact]
    public void DecorationsRun()
    {
        Play.Title();
        Player.Frame();
        Text name = ((Stargame)Object.FindObjectOfType(typeof(Stargame))).startui1.GetComponent<Text>();
        // The startui1 text mesh holds six entries per character, and its first and third entries
        // carry full red and full green.
        Assert.Equal(6 * name.text.Length, name.mesh.Count);
        Assert.Equal(255, name.mesh[0].color.r);
        Assert.Equal(255, name.mesh[2].color.g);

        Play.Town();
        float angle = GameObject.Find("Sun").transform.eulerAngles.z;
        Player.Wait(1);
        Assert.NotEqual(angle, GameObject.Find("Sun").transform.eulerAngles.z);
        Assert.InRange(GameObject.Find("Managers/StageController/Cloud").transform.localPosition.x, -1.39f, -1.33f);
        // Activating bw makes the warning appear within 3.5 seconds and disappear one second
        // later.
        StageController.Instance.bw.SetActive(true);
        Player.Wait(3.5f);
        Assert.NotNull(GameObject.Find("Canvas/Warning"));
        Player.Wait(1);
        Assert.Null(GameObject.Find("Canvas/Warning"));

        AnimEvents gun = (AnimEvents)Object.FindObjectOfType(typeof(AnimEvents));
        float x = gun.transform.position.x;
        Player.Wait(1);
        AnimEvents next = (AnimEvents)Object.FindObjectOfType(typeof(AnimEvents));
        // The first AnimEvents object has been destroyed within a second; its replacement sits 2.8
        // units further right, compared to three decimal places.
        Assert.True(gun == null);
        Assert.Equal(x + 2.8f, next.transform.position.x, 3);
    }
}
