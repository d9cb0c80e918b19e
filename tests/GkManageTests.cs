/*
 * Covers fighting in the town and in stages: touch damage and gold on the town enemy, a full stage
 * run through its waves, warning and boss to the result and back, and a loss from contact damage.
 * TownEnemy reads the first child of nowenemyelist, and the first test calls it again after a kill
 * to get the replacement enemy.
 */
using UnityEngine;
using Xunit;

public class GkManageTests
{
    private static Enemy TownEnemy()
    {
        return GkManage.GkInstance.nowenemyelist.transform.GetChild(0).GetComponent<Enemy>();
    }

    [Fact]
    public void HeldTouchHitsTheTownEnemyAndItsDeathPays()
    {
        Play.Town();
        // Member 0 is turned off so that only the touch hurts the enemy.
        CharacterManager.CmInstance.Cavate[0] = false;
        Enemy e = TownEnemy();
        e.maxhp = e.ehp = 1000;
        GameManager.Gmanager.Gamegold = 0;
        // A one-second hold is expected to earn 8 gold and take 40 to 80 HP.
        Player.Touch(Player.PathOf(e.gameObject), 1);
        Assert.Equal(8, GameManager.Gmanager.Gamegold);
        Assert.InRange(e.ehp, 920, 960);

        // With 5 HP left, a 0.3-second touch kills the enemy. Gold then reaches 10 plus the
        // enemy's dgold, and Incestp reaches 10.
        e.ehp = 5;
        Player.Touch(Player.PathOf(e.gameObject), 0.3f);
        Assert.Equal(10 + e.dgold, GameManager.Gmanager.Gamegold);
        Assert.Equal(10, GameManager.Gmanager.Incestp);
        Player.Wait(1.1f);
        // Unity's overloaded == reports a destroyed object as null, and TownEnemy then finds a new
        // enemy in its place.
        Assert.True(e == null);
        Assert.NotNull(TownEnemy());
        Assert.Equal(0, Player.errors);
    }

    [Fact]
    public void StageIsFoughtThroughWavesWarningAndBossToTheResultAndBack()
    {
        Play.Town();
        GkManage.GkInstance.BattIdList.Add(0);
        StageController.Instance.zerobattle = true;
        Play.Click("Canvas/Bottom/Battle");
        Play.Click("Canvas/Windows/Battle/List/0/Fight");
        Assert.True(GkManage.GkInstance.Battle);
        Assert.NotNull(GameObject.Find("Canvas/Battle"));
        bool warned = false, boss = false;
        // The flags OR in each frame because the warning and the boss bar appear only for part of
        // the fight.
        for (int i = 0; i < 4000 && !UiManger.UIInstance.Jiesuan; i++)
        {
            Player.Frame();
            warned |= GameObject.Find("Canvas/Warning") != null;
            boss |= GameObject.Find("Canvas/Hud/BossHP") != null;
        }
        Assert.True(warned && boss);
        Assert.Equal(5, GkManage.GkInstance.BattleJD);
        Assert.Equal("胜利", Play.Text("Canvas/Result/Title/Text"));
        Assert.Contains(0, StageController.Instance.clearid);
        Assert.Contains("ts_3", TalkManager.TKInstance.mstalkid);
        // Time stays stopped while the result shows. WinBack restores a time scale of 1 and closes
        // the battle UI.
        Assert.Equal(0f, Time.timeScale);

        Play.Click("Canvas/Result/WinBack");
        Assert.False(GkManage.GkInstance.Battle);
        Assert.Null(GameObject.Find("Canvas/Result"));
        Assert.Null(GameObject.Find("Canvas/Battle"));
        Assert.Equal(1f, Time.timeScale);
        // After 0.1 seconds the town holds exactly one enemy again.
        Player.Wait(0.1f);
        Assert.Equal(1, GkManage.GkInstance.nowenemyelist.transform.childCount);
        Assert.Equal(0, Player.errors);
    }

    [Fact]
    public void ContactDamageLosesTheFight()
    {
        Play.Town();
        CharacterManager.CmInstance.Cavate[0] = false;
        StageController.Instance.zerobattle = true;
        Play.Click("Canvas/Bottom/Battle");
        Play.Click("Canvas/Windows/Battle/List/0/Fight");
        // With 5 HP and member 0 off, hpnow must be unchanged after 8 seconds and at or below 0 by
        // 10 seconds, during the first wave (BattleJD 1).
        GameManager.Gmanager.hpnow = 5;
        Player.Wait(8);
        Assert.Equal(5, GameManager.Gmanager.hpnow);
        Player.Wait(2);
        Assert.True(GameManager.Gmanager.hpnow <= 0);
        Assert.Equal(1, GkManage.GkInstance.BattleJD);
        Assert.Equal("战斗失败", Play.Text("Canvas/Result/Title/Text"));
        Assert.Equal("继续挑战 1", Play.Text("Canvas/Result/Continue/Text"));
        Assert.NotNull(GameObject.Find("Canvas/Result/LoseBack"));
        Assert.Null(GameObject.Find("Canvas/Result/WinBack"));
    }
}
