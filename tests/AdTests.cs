/*
 * Drives the town scene through the shop's diamond ad, the doubled victory gold and the revives
 * after a lost fight, checking game singletons and UI paths after each step. Each test starts from
 * Play.Town. Play.Click runs one frame after the click, so the asserted state is what the game did
 * in response to it.
 */
using Together;
using UnityEngine;
using Xunit;

public class AdTests
{
    /// <summary>
    /// Sets zerobattle before the clicks, so the flag is already in place when the first listed
    /// stage's Fight button is pressed.
    /// </summary>
    private static void Fight()
    {
        StageController.Instance.zerobattle = true;
        Play.Click("Canvas/Bottom/Battle");
        Play.Click("Canvas/Windows/Battle/List/0/Fight");
    }

    [Fact]
    public void DiamondAdPaysThenCoolsDownForFiveMinutes()
    {
        Play.Town();
        Play.Click("Canvas/Bottom/Shop");
        Play.Click("Canvas/Windows/Shop/AdDiamond");
        Assert.Equal("获得 钻石x20.", Play.Confirm());
        Assert.True(UiManger.UIInstance.DmCD);
        // Play.Click passes on Player.Click's result, so false means the button took no click
        // while DmCD is on.
        Assert.False(Play.Click("Canvas/Windows/Shop/AdDiamond"));
        // After 290 seconds the cooldown label still starts with "0:". Another 15 seconds brings
        // the total to 305, past the five minutes (300 s), so DmCD is off and the button works
        // again.
        Player.Wait(290);
        Assert.StartsWith("0:", Play.Text("Canvas/Windows/Shop/AdDiamond/Cooldown"));
        Player.Wait(15);
        Assert.False(UiManger.UIInstance.DmCD);
        Assert.True(Play.Click("Canvas/Windows/Shop/AdDiamond"));
    }

    [Fact]
    public void VictoryGoldIsDoubledOnce()
    {
        Play.Town();
        // Such a large attack lets the fight end in a win well inside the 4000-frame loop below.
        CharacterManager.CmInstance.McList["mc_01"].matkl = 100000;
        Fight();
        for (int i = 0; i < 4000 && !UiManger.UIInstance.Jiesuan; i++)
        {
            Player.Frame();
        }
        // Both values are read before Double is pressed, so after the click the expected total is
        // the old gold plus the stage's winnings.
        long won = StageController.Instance.goldnublj;
        long gold = GameManager.Gmanager.Gamegold;
        Play.Click("Canvas/Result/Double");
        Assert.Equal(gold + won, GameManager.Gmanager.Gamegold);
        Assert.EndsWith("+" + won + "(金币翻倍)", Play.Text("Canvas/Result/Gold"));
        Assert.Null(GameObject.Find("Canvas/Result/Double"));
    }

    [Fact]
    public void AdReviveAfterALostFight()
    {
        Play.Town();
        Fight();
        // Dropping hpnow to 0 and running one frame brings up the lost-fight result.
        GameManager.Gmanager.hpnow = 0;
        Player.Frame();
        Play.Click("Canvas/Result/Continue");
        Assert.Equal("复活机会已获得，请按继续", Play.Confirm());
        // The second Continue uses the revive that the first one granted: HP is back at MyHP,
        // fuhuo is 0, time runs again and the battle goes on.
        Play.Click("Canvas/Result/Continue");
        Assert.Equal(GameManager.Gmanager.MyHP, GameManager.Gmanager.hpnow);
        Assert.Equal(0, StageController.Instance.fuhuo);
        Assert.Equal(1f, Time.timeScale);
        Assert.Null(GameObject.Find("Canvas/Result"));
        Assert.True(GkManage.GkInstance.Battle);

        // A second loss in the same fight leaves Continue without effect; only PaidRevive restores
        // HP and closes the result.
        GameManager.Gmanager.hpnow = 0;
        Player.Frame();
        Assert.NotNull(GameObject.Find("Canvas/Result"));
        Assert.Equal("战斗失败", Play.Text("Canvas/Result/Title/Text"));
        Assert.False(Play.Click("Canvas/Result/Continue"));
        Play.Click("Canvas/Result/PaidRevive");
        Assert.Equal(GameManager.Gmanager.MyHP, GameManager.Gmanager.hpnow);
        Assert.Null(GameObject.Find("Canvas/Result"));
    }

    [Fact]
    public void FailedAdPaysNothing()
    {
        Play.Town();
        Play.Click("Canvas/Bottom/Shop");
        // FailNextAd makes the next ad fail, so no cooldown starts and adtype stays 0.
        TGSDK.FailNextAd();
        Play.Click("Canvas/Windows/Shop/AdDiamond");
        Assert.Equal("广告播放失败", Play.Confirm());
        Assert.False(UiManger.UIInstance.DmCD);
        Assert.Equal(0, UiManger.UIInstance.adtype);
    }
}
