/*
 * Grants a one-time starter pack of 40000 gold and seven item stacks. UseGift hands it out step by
 * step through chained confirmation windows, while UseGiftTwo gives it all at once.
 * GameManager.usegift records that the pack was claimed, and both paths set it right before adding
 * the gold. The gift object is hidden when the chained path begins and destroyed when either path
 * finishes.
 */
using UnityEngine;
using UnityEngine.UI;

public class NewGift : MonoBehaviour
{

    // Use this for initialization
    private void Start()
    {

    }

    // Update is called once per frame
    private void Update()
    {

    }
    /// <summary>
    /// i is the step: 0 gives the gold, 1 to 7 give item[0] to item[6], and 8 destroys the object.
    /// Each window receives UseGift with i already incremented, so the window for step 3 leads on
    /// to step 4.
    /// </summary>
    public void UseGift(int i)
    {
        switch (i) {
            case 0:
                // 与UseGiftTwo相同：先隐藏并记下已使用，取消窗口也不能再领一次
                gameObject.SetActive(false);
                GameManager.Gmanager.usegift = true;
                GameManager.Gmanager.Gamegold += 40000;
                UiManger.UIInstance.ConFirmationWindow(GameManager.Gmanager.LocalizationString("get") + " " + 40000 + "G!!", new UiManger.Intqr(UseGift), ++i);
                break;
            case 1:
                // Slot amounts: item[0] to item[2] get 20 each, and item[3] to item[6] get 5 each.
                GameManager.Gmanager.item[0] += 20;
                UiManger.UIInstance.ConFirmationWindow(GameManager.Gmanager.LocalizationString("get") + " " + GameManager.Gmanager.LocalizationString("metal")+ "x20 !!", new UiManger.Intqr(UseGift), ++i);
                break;
            case 2:
                GameManager.Gmanager.item[1] += 20;
                UiManger.UIInstance.ConFirmationWindow(GameManager.Gmanager.LocalizationString("get") + " " + GameManager.Gmanager.LocalizationString("bulletin")+ "x20 !!", new UiManger.Intqr(UseGift), ++i);
                break;
            case 3:
                GameManager.Gmanager.item[2] += 20;
                UiManger.UIInstance.ConFirmationWindow(GameManager.Gmanager.LocalizationString("get") + " " + GameManager.Gmanager.LocalizationString("energy")+ "x20 !!", new UiManger.Intqr(UseGift), ++i);
                break;
            case 4:
                GameManager.Gmanager.item[3] += 5;
                UiManger.UIInstance.ConFirmationWindow(GameManager.Gmanager.LocalizationString("get") + " " + GameManager.Gmanager.LocalizationString("longxue")+ "x5 !!", new UiManger.Intqr(UseGift), ++i);
                break;
            case 5:
                GameManager.Gmanager.item[4] += 5;
                UiManger.UIInstance.ConFirmationWindow(GameManager.Gmanager.LocalizationString("get") + " " + GameManager.Gmanager.LocalizationString("airen")+ "x5 !!", new UiManger.Intqr(UseGift), ++i);
                break;
            case 6:
                GameManager.Gmanager.item[5] += 5;
                UiManger.UIInstance.ConFirmationWindow(GameManager.Gmanager.LocalizationString("get") + " " + GameManager.Gmanager.LocalizationString("baozhen")+ "x5 !!", new UiManger.Intqr(UseGift), ++i);
                break;
            case 7:
                GameManager.Gmanager.item[6] += 5;
                UiManger.UIInstance.ConFirmationWindow(GameManager.Gmanager.LocalizationString("get") + " " + GameManager.Gmanager.LocalizationString("zhencha")+ "x5 !!", new UiManger.Intqr(UseGift), ++i);
                break;
            case 8:
                // Returning here ends the chain, and no further window is opened.
                Destroy(gameObject);
                return;
        }
    }
    public void UseGiftTwo()
    {
        // 确认用于领取第二个起始礼包
        if (GameManager.Gmanager.usegift) {
            Destroy(gameObject);
        } else {
            gameObject.SetActive(false);
            GameManager.Gmanager.usegift = true;
            // All eight rewards are added at once, and eight windows open with no callback, so
            // nothing here depends on the player confirming them.
            GameManager.Gmanager.Gamegold += 40000;
            UiManger.UIInstance.ConFirmationWindow(GameManager.Gmanager.LocalizationString("get") + " " + 40000 + "G!!", null);
            GameManager.Gmanager.item[0] += 20;
            UiManger.UIInstance.ConFirmationWindow(GameManager.Gmanager.LocalizationString("get") + " " + GameManager.Gmanager.LocalizationString("metal")+ "x20 !!", null);
            GameManager.Gmanager.item[1] += 20;
            UiManger.UIInstance.ConFirmationWindow(GameManager.Gmanager.LocalizationString("get") + " " + GameManager.Gmanager.LocalizationString("bulletin")+ "x20 !!", null);
            GameManager.Gmanager.item[2] += 20;
            UiManger.UIInstance.ConFirmationWindow(GameManager.Gmanager.LocalizationString("get") + " " + GameManager.Gmanager.LocalizationString("energy")+ "x20 !!", null);
            GameManager.Gmanager.item[3] += 5;
            UiManger.UIInstance.ConFirmationWindow(GameManager.Gmanager.LocalizationString("get") + " " + GameManager.Gmanager.LocalizationString("longxue")+ "x5 !!", null);
            GameManager.Gmanager.item[4] += 5;
            UiManger.UIInstance.ConFirmationWindow(GameManager.Gmanager.LocalizationString("get") + " " + GameManager.Gmanager.LocalizationString("airen")+ "x5 !!", null);
            GameManager.Gmanager.item[5] += 5;
            UiManger.UIInstance.ConFirmationWindow(GameManager.Gmanager.LocalizationString("get") + " " + GameManager.Gmanager.LocalizationString("baozhen")+ "x5 !!", null);
            GameManager.Gmanager.item[6] += 5;
            UiManger.UIInstance.ConFirmationWindow(GameManager.Gmanager.LocalizationString("get") + " " + GameManager.Gmanager.LocalizationString("zhencha")+ "x5 !!", null);
            // Unlike the chained path, this branch destroys the object straight away.
            Destroy(gameObject);
        }
    }
}
