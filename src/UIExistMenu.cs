/*
 * Shows a confirmation panel with a caller-supplied message and routes its two buttons.
 * ShowExistMenu fills in the text and pauses a game that is running. ClickType sends the skip
 * button to closing the panel and resuming. It sends the choose button either from a game back to
 * the main menu or to quitting the application. Start's lookups must run before either public
 * method is called, because both use the panel and text found there.
 */
using UnityEngine;
using System;
using DefineButtonName;
using UnityEngine.UI;

public class UIExistMenu : MonoBehaviour
{
    public static UIExistMenu instance;
    private Transform existObj;
    private Text info;

    void Awake()
    {
        instance = this;
    }
    // Use this for initialization
    void Start()
    {
        existObj = transform.Find("Panel_tishi_tuichu");
        info = existObj.Find("Image_beijing/Text (2)").GetComponent<Text>();
    }

    /// <summary>
    /// 点击退出之后的UI分类
    /// </summary>
    /// <param name="tempType"></param>
    public void  ClickType(string tempType)
    {
        UIExist_Btn  e_btn = UIExist_Btn.Button_tiaoguo;
        // Enum.Parse throws ArgumentException when tempType matches no UIExist_Btn member name, so
        // button names must equal the enum members exactly.
        e_btn = (UIExist_Btn)Enum.Parse(typeof(UIExist_Btn), tempType);
        switch (e_btn)
        {
            case UIExist_Btn.Button_tiaoguo:
                SkipClick();
                break;
            case UIExist_Btn.Button_xuanze:
                ChooseClick();
                break;
        }
    }

    /// <summary>
    /// 选择退出按钮
    /// </summary>
    private void ChooseClick()
    {
        // 其他界面退出到手机主界面
        switch (GlobalData.curType)
        {
            case UIType.UIGame:
                UIBalanceMenu.instance.BackMainMenu();
                UIManager.instance.UIMain.transform.Find("Panel_kaishi").Find("Button_chuzheng/effect_anniu01").gameObject.SetActive(true);
                existObj.gameObject.SetActive(false);
                // Restores the time scale that ShowExistMenu set to zero, so the main menu runs
                // normally.
                Time.timeScale = 1;
                break;
            default:
                Application.Quit();
                break;
        }
    }

    /// <summary>
    /// 选择跳过按钮
    /// </summary>
    private void SkipClick()
    {
        existObj.gameObject.SetActive(false);
        //如果游戏已经暂停了的话 0 表示停止 GameResume
        if (!GameManager.instance.CanMove() && UIManager.instance.UIGame.transform.GetChild(0).gameObject.activeInHierarchy)
        {
            Time.timeScale = 1.0f;
            GameManager.instance.GameResume(false);
        }
        if (UIManager.instance.UIHint.transform.GetChild(0).gameObject.activeInHierarchy)
        {
            UIManager.instance.UIHint.transform.GetChild(0).gameObject.SetActive(false);
        }

    }

    /// <summary>
    /// 点击菜单中的退出，出现一个菜单UI供用户选择是否退出
    /// </summary>
    public void ShowExistMenu(string str)
    {
        info.text = str;
        // Deactivating before activating makes Unity run OnDisable and OnEnable on the panel
        // again, even when it was already open.
        existObj.gameObject.SetActive(false);
        existObj.gameObject.SetActive(true);
        BtnExistEvent btnExist = UIManager.instance.UIExist.transform.Find("Panel_tishi_tuichu/Button_xuanze").GetComponent<BtnExistEvent>();
        btnExist.OnDis();
        if (GameManager.instance.CanMove())
        {
            Time.timeScale = 0;
            GameManager.instance.GamePause();
        }
    }
}
