/*
 * Checks the game's data tables against one another and against the program's source. The static
 * fields load the localization, talk, enemy and stage tables once. Code walks up from the test's
 * base directory to the first folder that holds src, then joins the text of every .cs file there.
 * The tests pull localization keys and talk ids out of that text with regexes and require each one
 * to exist in the tables. They also check stage rows, including endless stages built from code,
 * and which talks carry stage events.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using LitJson;
using Xunit;

public class DataTests
{
    private static readonly Dictionary<string, JsonData> Localization = GameManager.DatJson("Localization");
    private static readonly Dictionary<string, JsonData> Talk = GameManager.DatJson("TalkText");
    private static readonly Dictionary<string, JsonData> Enemies = GameManager.DatJson("EnemyTable");
    private static readonly List<JsonData> Stages = GameManager.ListJson("BattleStage");

    private static string Code()
    {
        string dir = AppContext.BaseDirectory;
        // At the file system root GetDirectoryName returns null, and Path.Combine then throws, so
        // a missing src folder fails the test.
        while (!Directory.Exists(Path.Combine(dir, "src")))
        {
            dir = Path.GetDirectoryName(dir);
        }
        return string.Concat(Directory.GetFiles(Path.Combine(dir, "src"), "*.cs").Select(File.ReadAllText));
    }

    [Fact]
    public void EveryLookedUpKeyHasBothLanguages()
    {
        string code = Code();
        // Takes the first string-literal argument of calls to LocalizationString, LoCait or
        // ReTiShi when the literal is followed by a comma or a parenthesis. Group 2 holds only
        // word characters, so LoCait("ok") yields ok. The second regex takes assignments to text,
        // okname or okinf not preceded by a dot or a word character, so x.text = "y"; is skipped.
        List<string> keys = Regex.Matches(code, "(LocalizationString|LoCait|ReTiShi)\\(\"(\\w+)\"[,)]").Select(m => m.Groups[2].Value)
            .Concat(Regex.Matches(code, "(?<![.\\w])(text|okname|okinf) = \"(\\w+)\";").Select(m => m.Groups[2].Value)).ToList();
        keys.AddRange(new[] { "ch", "en" });
        // Adds keys that the code builds at run time: i = 1 gives ba01 and ba01mac, up to ba06 and
        // ba06mac.
        for (int i = 1; i <= 6; i++)
        {
            keys.Add("ba0" + i);
            keys.Add("ba0" + i + "mac");
        }
        keys.AddRange(Stages.Select(s => (string)s["name"]));
        keys.AddRange(Enemies.Values.Select(e => (string)e["name"]));
        foreach (JsonData c in GameManager.DatJson("CharacterList").Values)
        {
            keys.Add((string)c["name"]);
            // A character whose mint is 3 adds the key mcin3.
            keys.Add("mcin" + (int)c["mint"]);
        }
        foreach (JsonData line in Talk.Values)
        {
            keys.Add((string)line["tname"]);
            keys.Add((string)line["talk"]);
        }
        foreach (string key in keys.Distinct())
        {
            // The key is passed as the message, so a failure names the missing or incomplete
            // entry.
            Assert.True(Localization.ContainsKey(key), key);
            Assert.True(Localization[key]["ch"].IsString && Localization[key]["en"].IsString, key);
        }
    }

    [Fact]
    public void EveryNamedTalkHasItsLines()
    {
        // Collects quoted ids such as "ms_12". The ranges below add ids the code builds at run
        // time: ms_0 to ms_29 plus ms_132, ts_1 to ts_9, zx_1 to zx_35 and ew_0 to ew_18.
        List<string> ids = Regex.Matches(Code(), "\"((ms|ts|zx|ew)_\\d+)\"").Select(m => m.Groups[1].Value).ToList();
        ids.AddRange(Enumerable.Range(0, 30).Select(i => "ms_" + i).Append("ms_132"));
        ids.AddRange(Enumerable.Range(1, 9).Select(i => "ts_" + i));
        ids.AddRange(Enumerable.Range(1, 35).Select(i => "zx_" + i));
        ids.AddRange(Enumerable.Range(0, 19).Select(i => "ew_" + i));
        foreach (string id in ids.Distinct())
        {
            // A talk's lines are keyed id_1, id_2 and so on. The first line's nub gives the count,
            // and each of those lines must exist with a boolean right and an integer timage.
            Assert.True(Talk.ContainsKey(id + "_1"), id);
            for (int n = 1; n <= (int)Talk[id + "_1"]["nub"]; n++)
            {
                JsonData line = Talk[id + "_" + n];
                Assert.True(line["right"].IsBoolean && line["timage"].IsInt, id);
            }
            Assert.InRange((int)Talk[id + "_1"]["event"], 0, 26);
        }
    }

    [Fact]
    public void EveryStageFightsEnemiesOfTheTable()
    {
        List<JsonData> stages = Stages.ToList();
        // Endless stages 101 to 140 come from the BattleStage constructor. JsonUtility serializes
        // each one and LitJson parses it back, so they are checked exactly like the table rows.
        for (int lvid = 101; lvid <= 140; lvid++)
        {
            stages.Add(JsonMapper.ToObject(UnityEngine.JsonUtility.ToJson(new BattleStage(lvid))));
        }
        for (int i = 0; i < stages.Count; i++)
        {
            JsonData s = stages[i];
            Assert.Equal(s["enemy"].Count, s["enemyhit"].Count);
            foreach (JsonData e in s["enemy"])
            {
                // Enemy ids are formatted with "e_00": 7 becomes e_07 and 12 becomes e_12.
                Assert.True((bool)Enemies[((int)e).ToString("e_00")]["badd"]);
            }
            Assert.True((bool)Enemies[((int)s["boss"]).ToString("e_00")]["badd"]);
            Assert.True((double)Enemies[((int)s["boss"]).ToString("e_00")]["espeed"] > 0);
            // The last entry of itemerate must be 100.
            Assert.Equal(100, (int)s["itemerate"][s["itemerate"].Count - 1]);
            Assert.InRange((int)s["color"], 0, 5);
            Assert.Equal("0", (string)s["spr"]);
        }
    }

    [Fact]
    public void EveryStageEventSitsOnceOnATalkThatPlayReachesAndEachOpensOneStage()
    {
        // The talks the game itself queues or plays: Tevent 1 and 4, StageEvent 0, 10 and 11, members
        // joining, explore levels 3 and 6, and the party checks of Tevent 14, 6 and 19 passed.
        string[] reached = { "ms_0", "ms_2", "ts_1", "ts_2", "ts_8", "ts_3", "zx_2", "zx_1", "zx_3", "zx_6", "zx_8", "zx_15",
            "ts_6", "zx_4", "ms_3", "ms_4", "ms_15", "ms_6", "ms_22" };
        // Range(11, 16) gives 11 to 26, so stageevents holds 3, 4, 6 and 11 to 26: 19 values.
        int[] stageevents = new[] { 3, 4, 6 }.Concat(Enumerable.Range(11, 16)).ToArray();
        // Maps each talk id to its first line's event. Key[..^2] drops the "_1", so "ms_0_1"
        // becomes "ms_0".
        Dictionary<string, int> events = Talk.Where(t => t.Key.EndsWith("_1") && t.Value.ContainsKey("event"))
            .ToDictionary(t => t.Key[..^2], t => (int)t.Value["event"]);
        // The reached talks' stage events, sorted, must equal stageevents exactly, so each of the
        // 19 events sits on exactly one reached talk.
        Assert.Equal(stageevents, reached.Select(id => events[id]).Where(stageevents.Contains).OrderBy(e => e));
        Assert.Equal(new[] { 6, 14, 19 }, new[] { "ms_5", "ms_14", "ms_21" }.Select(id => events[id]));
        // 19 reached plus 3 gives 22 talks with stage events in all. So besides the three talks
        // checked above, which repeat 6, 14 and 19, no talk carries one.
        Assert.Equal(reached.Length + 3, events.Count(t => stageevents.Contains(t.Value)));
        // One stage row per stage event: 19 rows.
        Assert.Equal(stageevents.Length, Stages.Count);
    }
}
