/*
 * Plays the story from the start by repeating rounds until gkxs[5] marks the endless group open.
 * Each round clicks through talks, refills gold, then does the first thing available: a queued
 * story or chat talk, a met member not yet recruited, or the lowest stage not yet fought. Fight
 * runs a stage to a won result and records each talk that starts during it. The second test checks
 * that a story talk needing a bigger party is refused and queued again.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class StoryTests
{
    private static GameManager Gm
    {
        get { return GameManager.Gmanager; }
    }

    /// <summary>Fights a listed stage to its result, clicking through its talks, and goes back.</summary>
    private static void Fight(int lvid, List<string> talks)
    {
        Play.Click("Canvas/Bottom/Battle");
        if (lvid > 100)
        {
            Play.Click("Canvas/Windows/Battle/Group5");
        }
        Assert.True(Play.Click("Canvas/Windows/Battle/List/" + lvid + "/Fight"));
        // The talk id is recorded before EndTalks, since clicking through the talk changes what
        // TalkManager shows.
        for (int i = 0; i < 6000 && !UiManger.UIInstance.Jiesuan; i++)
        {
            if (TalkManager.TKInstance.intalk)
            {
                talks.Add(TalkManager.TKInstance.id);
                Play.EndTalks();
            }
            Player.Frame();
        }
        Assert.Equal("胜利", Play.Text("Canvas/Result/Title/Text"));
        Play.Click("Canvas/Result/WinBack");
    }

    [Fact]
    public void StoryUnlocksEveryStageRecruitsThePartyAndOpensTheEndlessGroup()
    {
        Play.Town();
        TalkManager tk = TalkManager.TKInstance;
        foreach (MoCharacter mc in CharacterManager.CmInstance.McList.Values)
        {
            mc.matkl = 1000000000;
        }
        Gm.GoldMax = 1000000000000;
        Gm.radarlv = 1000;
        List<string> battletalks = new List<string>();
        List<int> fought = new List<int>();
        for (int round = 0; round < 200 && !StageController.Instance.gkxs[5]; round++)
        {
            Play.EndTalks();
            Gm.Gamegold = 1000000;
            // n starts at 1 because FirstOrDefault returns 0 when no member qualifies, and met > 0
            // is the test for one.
            int met = Enumerable.Range(1, 5).FirstOrDefault(n => tk.chunlook[n] >= 1 && !CharacterManager.CmInstance.Cavate[n]);
            if (tk.mstalkid.Count > 0 || tk.qtalkid.Count > 0)
            {
                Play.Click(tk.mstalkid.Count > 0 ? "Canvas/Bottom/Story" : "Canvas/Bottom/Chat");
                continue;
            }
            if (met > 0)
            {
                Play.Click("Canvas/Bottom/Chars");
                // met + 1 gives the slot number: met 1 opens C02.
                Play.Click("Canvas/Windows/Chars/C0" + (met + 1));
                Play.EndTalks();
                Assert.StartsWith("是否花费", Play.Confirm());
                continue;
            }
            // DefaultIfEmpty(-1) turns "every listed stage fought" into -1. Stage 0 is then fought
            // again, and that win can queue new talks.
            int next = GkManage.GkInstance.BattIdList.Except(fought).DefaultIfEmpty(-1).Min();
            if (next < 0)
            {
                // Nothing new to do: a won fight queues the talks that new members or levels allow.
                next = 0;
            }
            fought.Add(next);
            // Waits in one-second steps until Incestp reaches IncestpMax before each fight.
            while (Gm.Incestp < Gm.IncestpMax)
            {
                Player.Wait(1);
            }
            Fight(next, battletalks);
        }
        // The story lists stages 0 to 18 and then endless stage 101, recruits members 0 to 5, and
        // plays only the three ex_1 talks inside fights.
        Assert.Equal(Enumerable.Range(0, 19).Append(101), GkManage.GkInstance.BattIdList);
        Assert.All(CharacterManager.CmInstance.Cavate.Take(6), Assert.True);
        Assert.Equal(new[] { "ex_1_s", "ex_1_b", "ex_1_e" }, battletalks);

        Fight(101, battletalks);
        Assert.Contains(102, GkManage.GkInstance.BattIdList);
        Play.Click("Canvas/Bottom/Saves");
        Play.Click("Canvas/Windows/Saves/Slot1");
        Play.Click("Canvas/Windows/Saves/Save");
        // Saving, then reopening the town over the same folder, shows that stage 102, unlocked by
        // winning 101, stays listed with its name.
        Play.Fresh(Play.Data);
        Player.OpenScene("town");
        Player.Frame();
        Play.Click("Canvas/Bottom/Battle");
        Play.Click("Canvas/Windows/Battle/Group5");
        Assert.Equal("内心深处 2", Play.Text("Canvas/Windows/Battle/List/102/Name"));
        Assert.Equal(0, Player.errors);
    }

    [Fact]
    public void SmallPartyIsRefusedAndTheStoryTalkComesBack()
    {
        Play.Town();
        TalkManager tk = TalkManager.TKInstance;
        // With MS at 5 and ms_4 queued, the story talk plays and the party is refused. The queue
        // then holds ms_14 and only stage 0 is listed.
        tk.MS = 5;
        tk.mstalkid.Add("ms_4");
        Player.Frame();
        Play.Click("Canvas/Bottom/Story");
        Play.EndTalks();
        Assert.Equal("队伍人数不足", Play.Confirm());
        Assert.Equal(new[] { "ms_14" }, tk.mstalkid.ToArray());
        Assert.Equal(new[] { 0 }, GkManage.GkInstance.BattIdList.ToArray());

        // With lstnub at 4, the next story talk is ms_6. It is refused again, queues ms_21, and
        // lists stages 0, 1 and 2.
        CharacterManager.CmInstance.lstnub = 4;
        Play.Click("Canvas/Bottom/Story");
        Play.EndTalks();
        Assert.Equal("ms_6", tk.id);
        Assert.Equal("队伍人数不足", Play.Confirm());
        Assert.Equal(new[] { "ms_21" }, tk.mstalkid.ToArray());
        Assert.Equal(new[] { 0, 1, 2 }, GkManage.GkInstance.BattIdList.ToArray());
    }
}
