/*
 * Holds one character's display stats and the long-valued working copies used in play. ChuShiHuaL
 * copies the int base values into the long fields. Each Up method raises one stat and returns the
 * price to charge, or 0 when gold is short, and Upgoldmgr then raises the matching price. Gold
 * itself is never deducted in this class. The Ultia properties combine a stored multiplier with
 * StatusManager flags and the GameManager gold bonus each time they are read.
 */
using UnityEngine;

// 以师娘作为基础模板，制作其他老婆的脚本
[System.Serializable]
public class MoCharacter {
    // 老婆的名字
    public string name;
    // 老婆的图片
    public string img;
    // 攻击力（只有显示作用，不会直接参与运算）
    public int matk;
    // 命中速度（只有显示作用，不会直接参与运算）
    public double mhit;
    // 暴击点数（只有显示作用，不会直接参与运算）
    public double mcrt;
    // 老婆攻击力增加量（通过刷新进行同步，不会被解锁技能影响）
    public int zatk;
    // 老婆命中速度增加量（通过刷新进行同步，不会被解锁技能影响）
    public double zhit;
    // 老婆暴击增加量（通过刷新进行同步，不会被解锁技能影响）
    public double zcrt;
    // 攻击力升级费用（只有显示作用）
    public int gatk;
    // 命中速度升级费用（只有显示作用）
    public int ghit;
    // 暴击升级费用（只有显示作用）
    public int gcrt;
    // 老婆攻击力技能等级（只有显示作用）
    public int alv;
    // 老婆命中速度技能等级（只有显示作用）
    public int hlv;
    // 老婆暴击技能等级（只有显示作用）
    public int clv;
    // 是否为主角（通过名字进行匹配）
    public int mint;
    // 实际运算的攻击力
    public long matkl;
    // 实际运算的老婆攻击力增加量
    public long zatkl;
    // 实际运算的攻击力升级费用
    public long gatkl;
    // 实际运算的命中速度升级费用
    public long ghitl;
    // 实际运算的暴击升级费用
    public long gcrtl;
    // 是否初始化完毕（检测实际运算数值是否初始化）
    public bool csh = false;
    // 必杀技用的老婆攻击力基数（是乘数，开局为1，有特殊修改）
    private double ultiaatk = 1;
    // 必杀技用的老婆命中速度基数（是除数，开局为1，有特殊修改）
    private double ultiahit = 1;

    // 老婆的构造函数
    public MoCharacter() {
    }

    // 调用必杀技后实际计算用老婆攻击力数值
    public long Ultiaatk {
        // Worked example: a base of 1 is doubled by Longxue to 2, and Oeder with increase 50 makes
        // it 3. With matkl 1000 and Dpsup 20 the result is 3 × 1000 × 1.2 = 3600.
        get {
            double ultia = ultiaatk;
            if (StatusManager.SManager.Longxue) {
                ultia *= 2;
            }
            // 调用必杀技后调用有效
            if (StatusManager.SManager.Oeder) {
                ultia *= 1 + StatusManager.SManager.increase / 100d;
            }
            // 调用必杀技的计算公式
            return (long)(ultia * matkl * (GameManager.Gmanager.Dpsup / 100d + 1));
        }
        set {
            // Stores the base multiplier; the getter returns the scaled attack, not this value.
            ultiaatk = value;
        }
    }
    // 调用必杀技后实际计算用老婆命中速度数值
    public double Ultiahit {
        // This factor divides mhit, so a larger factor means a shorter hit interval: mhit 1.2 with
        // Baozhen active gives 0.6.
        get {
            double ultia = ultiahit;
            if (StatusManager.SManager.Baozhen) {
                ultia *= 2;
            }
            // 调用必杀技后调用有效
            if (StatusManager.SManager.Oeder) {
                ultia *= 1 + StatusManager.SManager.increase / 100d;
            }
            // 调用必杀技的计算公式
            return (mhit) / ultia;
        }
        set {
            ultiahit = value;
        }
    }

    // 实际数值初始化，在初始化老婆和每次老婆进行突破时进行初始化
    public void ChuShiHuaL() {
        // The upgrade methods read the long fields, so this must run before the first upgrade; csh
        // records that it has run.
        matkl = matk;
        zatkl = zatk;
        gatkl = gatk;
        ghitl = ghit;
        gcrtl = gcrt;
        csh = true;
        Debug.Log(name + "初始化完毕");
    }

    // 老婆突破模块
    // 计算攻击力的话是每次突破按照增加量的40%增加一次。
    public long Upatk() {
        // Returns 0 without changing anything when gold is short; the caller charges the returned
        // price.
        if (GameManager.Gmanager.Gamegold < gatkl) {
            return 0;
        } else {
            matkl += zatkl;
            // Above the cap the value is pinned and 1 is returned instead of the price, and alv
            // does not rise.
            if (matkl > 99999999999999999) {
                matkl = 999999999999999999;
                UiManger.UIInstance.ConFirmationWindow("MAX!", null);
                return 1;
            }
            alv += 1;
            // Every tenth level the step grows by 40%, with a minimum gain of 1: zatkl 5 becomes
            // 7, and zatkl 2 becomes 3.
            if (alv % 10 == 0) {
                double zatkj = zatkl * 0.4;
                if (zatkj <= 1) {
                    zatkj = 1;
                }
                zatkl += (long)zatkj;
            }
            return gatkl;
        }
    }

    // 计算命中速度的话是每次突破按照减少量的80%减少一次。
    public long Uphit() {
        // The floor check uses the value from before this step, so mhit can dip below 0.26 once;
        // the next call clamps it back and returns 1.
        if (mhit > 0.26) {
            if (GameManager.Gmanager.Gamegold < ghitl) {
                return 0;
            } else {
                mhit += zhit;
                // Rounded to five decimals so that float error doesn't build up.
                mhit = double.Parse(mhit.ToString("f5"));
                hlv += 1;
            }
        } else {
            mhit = 0.26;
            return 1;
        }
        // The price charged is the one checked above, even when the step and price reset below.
        long ghitnow = ghitl;
        // Every tenth level the step shrinks to 80%, so -0.03 becomes -0.024. If the step would
        // fall below 0.0001 in size, it is held at -0.0001. Up to level 150, that case instead
        // restores the -0.03 step and the base price ghit.
        if (hlv % 10 == 0) {
            float zhitj = (float)zhit * 0.8f;
            // 变化量最低不能等于-0.0001
            if (zhitj > -0.0001) {
                zhitj = -0.0001f;
            }
            // 150次以内减少量重设为-0.03
            if (hlv <= 150 && zhitj == -0.0001f) {
                ghitl = ghit;
                zhitj = -0.03f;
            }
            zhit = double.Parse(zhitj.ToString("f4"));
        }
        return ghitnow;
    }

    // 计算暴击点的话是每次突破按照增加量的20%增加一次。
    public long Upcrt() {
        if (GameManager.Gmanager.Gamegold < gcrtl) {
            return 0;
        } else {
            mcrt += zcrt;
            double.Parse(mcrt.ToString("f2"));
            clv += 1;
            // Every fiftieth level the step grows by 20% rounded to two decimals, so zcrt 0.5
            // becomes 0.6.
            if (clv % 50 == 0) {
                double zcrtj = zcrt * 0.2;
                zcrt += double.Parse(zcrtj.ToString("f2"));
            }
            return gcrtl;
        }
    }

    // 老婆升级费用计算设置
    public void Upgoldmgr(int a) {
        // a picks the stat: 0 is attack, 1 is hit speed and 2 is crit; any other value leaves
        // every price unchanged. The growth rate shrinks as the level rises. For attack at level 0
        // the rate is 0.5 × 8/40 = 10%, plus 35, so a price of 100 becomes 145.
        switch (a) {
            case 0:
                float ttnow1 = 0.5f;
                ttnow1 *= (8f + alv * 0.09f) / (alv + 40);
                gatkl += (long)(gatkl * ttnow1) + 35;
                break;
            case 1:
                float ttnow2 = 0.5f;
                ttnow2 *= (15f + hlv * 0.20f) / (hlv + 40);
                ghitl += (long)(ghitl * ttnow2) + 50;
                break;
            case 2:
                float ttnow3 = 0.5f;
                ttnow3 *= (10f + clv * 0.12f) / (clv + 40);
                gcrtl += (long)(gcrtl * ttnow3) + 25;
                break;
            default:
                break;
        }
    }
    public override string ToString() {
        // Shows only the int and double base fields; the long working values are left out.
        return "{ name = " + name + " img = " + img + " matk = " + matk + " mhit = " + mhit + " mcrt = " + mcrt + " zatk = " + zatk +
            " zhit = " + zhit + " zcrt = " + zcrt + " gatk = " + gatk + " ghit = " + ghit + " gcrt = " + gcrt +
            " alv = " + alv + " hlv = " + hlv + " clv = " + clv + " mint = " + mint + " }";
    }
}
