/*
 * Plays endless stage 105 from the battle list to a won result and then sweeps it, and checks that
 * a touch's damage number shows and then disappears. Both tests start from Play.Town and change
 * the game singletons directly to set up each case.
 */
using UnityEngine;
using Xunit;

public class EndlessTests
{
    [Fact]
    public void EndlessStageIsFoughtToTheResultAndSwept()
    {
        Play.Town();
        // Lists stage 105 and sets gkxs[5] so the Group5 tab shows it. The huge attack value lets
        // the fight end within the 6000-frame loop.
        GkManage.GkInstance.BattIdList.Add(105);
        StageController.Instance.gkxs[5] = true;
        CharacterManager.CmInstance.McList["mc_01"].matkl = 10000000000;
        Play.Click("Canvas/Bottom/Battle");
        Play.Click("Canvas/Windows/Battle/Group5");
        Assert.Equal("LV105", Play.Text("Canvas/Windows/Battle/List/105/Lv"));
        Assert.Equal("内心深处 5", Play.Text("Canvas/Windows/Battle/List/105/Name"));
        Play.Click("Canvas/Windows/Battle/List/105/Fight");
        // Starting stage 105 records battlelv 106 and battleMax 10.
        Assert.Equal(106, GkManage.GkInstance.battlelv);
        Assert.Equal(10, GkManage.GkInstance.battleMax);
        for (int i = 0; i < 6000 && !UiManger.UIInstance.Jiesuan; i++)
        {
            Player.Frame();
        }
        Assert.Equal("胜利", Play.Text("Canvas/Result/Title/Text"));
        Assert.Contains(105, StageController.Instance.clearid);
        Play.Click("Canvas/Result/WinBack");

        // Gold is zeroed and GoldMax raised before the sweep. The result must then show more than
        // a million gold, matching the displayed total.
        long gold = GameManager.Gmanager.Gamegold = 0;
        GameManager.Gmanager.GoldMax = 999999999999;
        Play.Click("Canvas/Bottom/Battle");
        Play.Click("Canvas/Windows/Battle/Group5");
        Play.Click("Canvas/Windows/Battle/List/105/Sweep");
        Assert.Equal("扫荡 内心深处 ", Play.Confirm());
        Assert.Equal("胜利", Play.Text("Canvas/Result/Title/Text"));
        Assert.True(GameManager.Gmanager.Gamegold > 1000000);
        Assert.Equal(GameManager.Gmanager.Gamegold.ToString(), Play.Text("Canvas/Result/Gold"));
        // Player.errors is reset to 0 by Play.Fresh, so this requires that the whole run logged
        // none.
        Assert.Equal(0, Player.errors);
    }

    [Fact]
    public void HitNumberShowsAndIsGoneASecondLater()
    {
        Play.Town();
        // With member 0 turned off, only the touch deals damage. It shows either "10" or "20!".
        CharacterManager.CmInstance.Cavate[0] = false;
        GameObject e = GkManage.GkInstance.nowenemyelist.transform.GetChild(0).gameObject;
        Player.Touch(Player.PathOf(e), 0.3f);
        string hit = Play.Text("Canvas/Damage(Clone)");
        Assert.True(hit == "10" || hit == "20!");
        // One second later the damage label has been removed.
        Player.Wait(1);
        Assert.Null(GameObject.Find("Canvas/Damage(Clone)"));
    }
}
