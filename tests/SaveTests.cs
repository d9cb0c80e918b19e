/*
 * Drives the save window's slots and checks what comes back: saved gold, buildings and gifts; the
 * overwrite and empty-slot messages; new games from the template; the newest slot loading at
 * start; offline income; and save-and-quit. Slot opens the window, picks a slot and presses an
 * action button. Restart keeps Play.Data, so the scene reopens over the files written earlier
 * instead of a new folder.
 */
using System;
using UnityEngine;
using Xunit;

public class SaveTests
{
    private static GameManager Gm
    {
        get { return GameManager.Gmanager; }
    }

    /// <summary>
    /// Action names the button under the save window, such as Save, Load, NewGame or SaveQuit.
    /// </summary>
    private static void Slot(int id, string action)
    {
        Play.Click("Canvas/Bottom/Saves");
        Play.Click("Canvas/Windows/Saves/Slot" + id);
        Play.Click("Canvas/Windows/Saves/" + action);
    }

    private static void Restart()
    {
        Play.Fresh(Play.Data);
        Player.OpenScene("town");
        Player.Frame();
    }

    [Fact]
    public void SavedSlotLoadsBackWithItsGoldBuildingsGiftAndTheLanguage()
    {
        Play.Town();
        Play.Click("Canvas/Bottom/Shop");
        Play.Click("Canvas/Windows/Shop/Items/Gift");
        Play.Confirm();
        Play.Confirm();
        Gm.Gamegold = 500;
        Slot(2, "Save");
        // The slot label shows the slot number and LV0 right after saving.
        Assert.StartsWith("存档2  LV0  ", Play.Text("Canvas/Windows/Saves/Slot2/Label"));

        Gm.Gamegold = 900;
        // Changes made after the save (command level 2, opened gifts, the language) tell apart
        // what Load restores from what it keeps.
        Play.Click("Canvas/TownUI/CommandCenter/Up");
        Assert.Equal(2, Gm.commandlv);
        Play.Click("Canvas/Windows/Shop/Items/gift1(Clone)/OpenAll");
        Play.Click("Canvas/Bottom/Setting");
        Play.Click("Canvas/Windows/Setting/LangNext");
        Slot(2, "Load");
        // The load confirmation is already English, and after the load the labels stay English.
        // The language switched after saving is kept, while gold, command level and the gift come
        // back from the slot. The next LangNext restores the first label.
        Assert.Equal("Load2 slot?", Play.Confirm());
        // The range leaves room for income earned during the frames after the load.
        Assert.InRange(Gm.Gamegold, 500, 510);
        Assert.Equal(1, Gm.commandlv);
        Assert.Equal("Max HP 110", Play.Text("Canvas/TownUI/CommandCenter/Effect"));
        Assert.Equal("Saves", Play.Text("Canvas/Bottom/Saves/Label"));
        Assert.StartsWith("Slot 2  LV0", Play.Text("Canvas/Windows/Saves/Slot2/Label"));
        Play.Click("Canvas/Bottom/Shop");
        Assert.NotNull(GameObject.Find("Canvas/Windows/Shop/Items/gift1(Clone)"));
        Play.Click("Canvas/Bottom/Setting");
        Play.Click("Canvas/Windows/Setting/LangNext");
        Assert.Equal("存档", Play.Text("Canvas/Bottom/Saves/Label"));
    }

    [Fact]
    public void FilledSlotAsksBeforeOverwritingAndEmptySlotSaysSo()
    {
        Play.Town();
        Gm.Gamegold = 100;
        Slot(1, "Save");
        Gm.Gamegold = 200;
        // Saving into a filled slot only asks first: the in-memory save[0] still holds 100 until
        // OK is pressed. Loadsavedata("1") then reads 200 from disk.
        Slot(1, "Save");
        Assert.Equal(100, Gm.save[0].gamemanager.Gamegold);
        Assert.Equal("1号存档已有数据，是否覆盖？", Play.Confirm());
        Assert.Equal(200, Loadsave.Loadsavedata("1").gamemanager.Gamegold);

        Slot(3, "Load");
        Assert.Equal("3号存档没有数据", Play.Confirm());
        Assert.Equal(200, Gm.Gamegold);
    }

    [Fact]
    public void NewGameStartsFromTheTemplate()
    {
        Play.Town();
        Gm.Gamegold = 700;
        CharacterManager.CmInstance.Cavate[3] = true;
        // The template's timedate is set five hours back. The new game still starts at 0 gold,
        // without member 3, and opens the ms_0 talk.
        Loadsave neo = Loadsave.Loadsavedata("Neo");
        neo.timedate = DateTime.Now.AddHours(-5).ToString("o");
        neo.SaveGame(neo);
        Slot(2, "NewGame");
        Assert.Equal("开始新游戏？", Play.Confirm());
        Assert.Equal(0, Gm.Gamegold);
        Assert.False(CharacterManager.CmInstance.Cavate[3]);
        Assert.True(TalkManager.TKInstance.intalk);
        Assert.Equal("ms_0", TalkManager.TKInstance.id);
    }

    [Fact]
    public void NewestSlotLoadsAtStart()
    {
        Play.Town();
        Gm.Gamegold = 333;
        // Slot 3 is saved first and slot 1 later, so the newer save is in the lower-numbered slot.
        // After Restart its 111 gold (plus a little income), chunlook and talk queue are back:
        // after the C02 talk the queue holds only ts_3.
        Slot(3, "Save");
        Gm.Gamegold = 111;
        TalkManager.TKInstance.chunlook[1] = 1;
        TalkManager.TKInstance.mstalkid.Add("ts_3");
        Slot(1, "Save");
        Restart();
        Assert.InRange(Gm.Gamegold, 111, 120);
        Play.Click("Canvas/Bottom/Chars");
        Play.Click("Canvas/Windows/Chars/C02");
        Play.EndTalks();
        Assert.Equal(new[] { "ts_3" }, TalkManager.TKInstance.mstalkid.ToArray());
    }

    [Fact]
    public void OfflineIncomeIsCappedByTheBoughtHours()
    {
        Play.Town();
        Gm.Gamegold = 0;
        Gm.GoldMax = 100000;
        Slot(1, "Save");
        Loadsave s = Loadsave.Loadsavedata("1");
        // Offline time of five hours yields exactly 7200 gold, far below the GoldMax of 100000,
        // and the confirmation shows it as 7,200G.
        s.timedate = DateTime.Now.AddHours(-5).ToString("o");
        s.SaveGame(s);
        Restart();
        Assert.Equal(7200, Gm.Gamegold);
        Assert.Equal("离线收益 7,200G", Play.Confirm());
    }

    [Fact]
    public void SaveAndQuitWritesTheSlotInUseThenAsks()
    {
        Play.Town();
        Gm.Gamegold = 42;
        // Although slot 3 is picked, the save goes to slot 1, the one in use, since Play.Fresh
        // sets Loadsave.Sid to 1. Player.quit becomes true only after the question is confirmed.
        Slot(3, "SaveQuit");
        Assert.Equal(42, Loadsave.Loadsavedata("1").gamemanager.Gamegold);
        Assert.False(Player.quit);
        Assert.Equal("是否退出游戏？", Play.Confirm());
        Assert.True(Player.quit);
    }
}
