/*
 * Controls a five-page help panel. SelectType shows the page chosen by a button name and sets the
 * left and right arrow hints. ClickBack leaves the panel. The first ClickBack, while the
 * PlayerPrefs key num1 is still 0, stores a nonzero value so that branch runs only once. It
 * refreshes the shield display with two added, opens the shop hint, and returns to the main or
 * role screen depending on GlobalData.index. Later exits go to the main screen and call
 * SetSelectObj on the Button_chuzheng handler.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text.RegularExpressions;

public class UIHelpMenu : MonoBehaviour
{
    public static UIHelpMenu instance;
    private List<GameObject> list;
    private Transform leftBtnHint;
    private Transform rightBtnHint;

    void Awake()
    {
        instance = this;
    }
    // Use this for initialization
    void Start()
    {
        leftBtnHint = transform.Find("Panel_bangzhu/Panel_jiantou/Image_l");
        rightBtnHint = transform.Find("Panel_bangzhu/Panel_jiantou/Image_r");
        list = new List<GameObject>();
        // Collects Button_1 to Button_5 in order, so list[i] belongs to page i + 1 and must have a
        // child named Image(i + 1).
        for (int i = 0; i < 5; ++i)
        {
            GameObject obj = transform.Find("Panel_bangzhu/Button_" + (i + 1).ToString()).gameObject;
            list.Add(obj);
        }
    }

    public void ClickBack()
    {
        if (PlayerPrefs.GetInt("num1", 0) == 0)
        {
            if (GlobalData.index == 2)
            {
                PlayerPrefs.SetInt("num1", 123);
                UIMainMenu.instance.SetShieldNum(GlobalData.totalShield + 2);
                UIManager.instance.ShowOrHideUI(UIType.UIMain, UIType.UIHelp, true);
                UIShopHintMenu.instance.ShowHunDunInfo();
            }
            else
            {
                PlayerPrefs.SetInt("num1", 123);
                UIMainMenu.instance.SetShieldNum(GlobalData.totalShield + 2);
                UIManager.instance.ShowOrHideUI(UIType.UIRole, UIType.UIHelp, true);
                UIShopHintMenu.instance.ShowHunDunInfo();
                // Only this branch resets the index; the index 2 case leaves it unchanged.
                GlobalData.index = 0;
            }
        }
        else
        {
            UIManager.instance.ShowOrHideUI(UIType.UIMain, UIType.UIHelp, true);
            BtnMainMenuClickEvent main_btn = UIManager.instance.UIMain.transform.Find("Panel_kaishi").Find("Button_chuzheng").GetComponent<BtnMainMenuClickEvent>();
            main_btn.SetSelectObj();
        }
        
    }

    public void SelectType(string type)
    {
        // Keeps only the digits of the name, expecting 1 to 5. Button_3 gives 3, which shows both
        // arrows and activates Image3 under list[2]. A name with no digits is ignored.
        string str = Regex.Replace(type, "[^0-9]+", string.Empty);
        if (str == string.Empty)
        {
            return;
        }

        if (int.Parse(str) == 1)
        {
            leftBtnHint.gameObject.SetActive(false);
            rightBtnHint.gameObject.SetActive(true);
        }
        else if (int.Parse(str) == 5)
        {
            leftBtnHint.gameObject.SetActive(true);
            rightBtnHint.gameObject.SetActive(false);
        }
        else
        {
            leftBtnHint.gameObject.SetActive(true);
            rightBtnHint.gameObject.SetActive(true);
        }

        // Every page image is hidden first, so only the selected one stays visible.
        for (int i = 0; i < list.Count; ++i)
        {
            //隐藏之前的物件
            list[i].transform.Find("Image" + (i + 1)).gameObject.SetActive(false);
        }

        list[int.Parse(str) - 1].transform.Find("Image" + str).gameObject.SetActive(true);

       
    }
}
