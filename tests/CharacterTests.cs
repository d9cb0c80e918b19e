/*
 * Checks recruiting: the story recruit priced in gold, the shop's extra member, stat upgrades and
 * their prices, and the party's automatic attacks on the front enemy. Gm is a short name for
 * GameManager.Gmanager. Members are tracked through CharacterManager.CmInstance, whose Cavate
 * index is one below the C0n slot number (C02 is index 1, C07 is index 6).
 */
using UnityEngine;
using Xunit;

public class CharacterTests
{
    private static GameManager Gm
    {
        get { return GameManager.Gmanager; }
    }

    [Fact]
    public void StoryRecruitJoinsWithEnoughGoldAndIsRefusedWithTooLittle()
    {
        Play.Town();
        // Setting chunlook[1] makes the C02 slot run its talk and then ask the price.
        TalkManager.TKInstance.chunlook[1] = 1;
        Play.Click("Canvas/Bottom/Chars");
        Play.Click("Canvas/Windows/Chars/C02");
        Play.EndTalks();
        Assert.Equal("是否花费3000金币招募？", Play.Text("Canvas/QRwindow(Clone)/Text"));
        // 2999 is one below the asked price of 3000.
        Gm.Gamegold = 2999;
        Assert.Equal("金币不足", ConfirmTwice());
        Assert.False(CharacterManager.CmInstance.Cavate[1]);

        // 5000 minus the 3000 price leaves the 2000 checked below, and lstnub rises to 2 with this
        // recruit.
        Gm.Gamegold = 5000;
        Play.Click("Canvas/Windows/Chars/C02");
        Play.Confirm();
        Assert.True(CharacterManager.CmInstance.Cavate[1]);
        Assert.Equal(2, CharacterManager.CmInstance.lstnub);
        Assert.Equal(2000, Gm.Gamegold);
        Assert.Equal("小桃", Play.Text("Canvas/Windows/Chars/Name"));
        Assert.Equal("mc1", GameObject.Find("Canvas/Windows/Chars/C02").GetComponent<UnityEngine.UI.Image>().sprite.name);
        // Clicking a member who has already joined opens no new confirmation window.
        Play.Click("Canvas/Windows/Chars/C02");
        Assert.Null(GameObject.Find("Canvas/QRwindow(Clone)"));
    }

    /// <summary>
    /// Presses OK on the open question, then returns the text of the window that follows it and
    /// presses OK there too.
    /// </summary>
    private static string ConfirmTwice()
    {
        Play.Confirm();
        return Play.Confirm();
    }

    [Fact]
    public void ShopExtraCharacterJoinsOnce()
    {
        Play.Town();
        Play.Click("Canvas/Bottom/Chars");
        // The C07 slot opens the shop instead of a talk, and the member joins through the shop's
        // Extra item.
        Play.Click("Canvas/Windows/Chars/C07");
        Assert.NotNull(GameObject.Find("Canvas/Windows/Shop"));
        Play.Click("Canvas/Windows/Shop/Items/Extra");
        Play.Confirm();
        Assert.True(CharacterManager.CmInstance.Cavate[6]);
        Assert.True(CharacterManager.CmInstance.exCharacter);
        Assert.Equal(2, CharacterManager.CmInstance.lstnub);
        // Once bought, the shop shows ExtraSold in place of Extra.
        Assert.NotNull(GameObject.Find("Canvas/Windows/Shop/Items/ExtraSold"));
    }

    [Fact]
    public void UpgradesChargeTheirPriceRaiseItAndRefuseShortGold()
    {
        Play.Town();
        MoCharacter mc = CharacterManager.CmInstance.McList["mc_01"];
        Play.Click("Canvas/Bottom/Chars");
        // Starting from 1000 gold, Atk costs 49 and then shows 89G as its next price. Hit costs
        // 79, so 1000 - 49 = 951 and 951 - 79 = 872. Decimal results are compared to 5 places.
        Gm.Gamegold = 1000;
        Play.Click("Canvas/Windows/Chars/UpAtk");
        Assert.Equal(12, mc.matkl);
        Assert.Equal(1000 - 49, Gm.Gamegold);
        Assert.Equal("89G", Play.Text("Canvas/Windows/Chars/AtkCost"));
        Play.Click("Canvas/Windows/Chars/UpHit");
        Assert.Equal(0.97, mc.mhit, 5);
        Assert.Equal(951 - 79, Gm.Gamegold);
        Assert.True(mc.ghitl > 80);
        Play.Click("Canvas/Windows/Chars/UpCrt");
        Assert.Equal(5.5, mc.mcrt, 5);
        Assert.True(mc.gcrtl > 60);

        // 10 gold is below every price here, so none of the three clicks changes a stat or the
        // gold.
        Gm.Gamegold = 10;
        Play.Click("Canvas/Windows/Chars/UpAtk");
        Play.Click("Canvas/Windows/Chars/UpHit");
        Play.Click("Canvas/Windows/Chars/UpCrt");
        Assert.Equal(12, mc.matkl);
        Assert.Equal(0.97, mc.mhit, 5);
        Assert.Equal(5.5, mc.mcrt, 5);
        Assert.Equal(10, Gm.Gamegold);
    }

    [Fact]
    public void PartyHitsTheFrontEnemyAndEarnsGold()
    {
        Play.Town();
        Enemy e = GkManage.GkInstance.nowenemyelist.transform.GetChild(0).GetComponent<Enemy>();
        e.maxhp = e.ehp = 1000;
        Gm.Gamegold = 0;
        // About three seconds of automatic attacks are expected to earn 6 gold and deal 30 to 60
        // damage to an enemy raised to 1000 HP.
        Player.Wait(3.05f);
        Assert.Equal(6, Gm.Gamegold);
        Assert.InRange(e.ehp, 940, 970);
    }
}
