/*
 * Builds an endless-mode stage from its number alone. Every field comes from n = lvid − 100
 * through integer division and modulo over the two enemy-number tables, so the same lvid always
 * gives the same stage.
 */
using System;

/// <summary>
/// 无尽模式的关卡：lvid 100 以上的关卡按列表关卡的样式生成
/// </summary>
[Serializable]
public class BattleStage
{
    public int lvid;
    public string name;
    public int battlev;
    public int[] enemy;
    public int[] enemyhit;
    public int bossnub;
    public int boss;
    public int[] itemerate;
    public int[] iteme;
    public int color;
    public string spr;

    // 普通敌人与首领的编号（敌人表中没有技能的敌人）
    private static readonly int[] putong = { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15 };
    private static readonly int[] shouling = { 16, 19, 21, 22, 26, 28, 29, 30 };

    public BattleStage(int lvid)
    {
        // Worked example: lvid 125 gives n = 25. That means 14 waves, normal enemies putong[75 %
        // 16 … 77 % 16] = 11, 12, 13, boss shouling[25 % 8] = 19 and colour 25 % 6 = 1.
        int n = lvid - 100;
        this.lvid = lvid;
        name = "InnerSenses";
        // 每10关多2波
        battlev = 10 + n / 10 * 2;
        enemy = new int[3];
        enemyhit = new int[3];
        for (int i = 0; i < 3; i++)
        {
            enemy[i] = putong[(n * 3 + i) % putong.Length];
            enemyhit[i] = 2 + i;
        }
        bossnub = 1;
        boss = shouling[n % shouling.Length];
        itemerate = new int[] { 30, 60, 85, 90, 94, 97, 100 };
        iteme = new int[] { 0, 1, 2, 3, 4, 5, 6 };
        // 背景颜色编号在Bgcolor里的范围
        color = n % 6;
        spr = "0";
    }
}
