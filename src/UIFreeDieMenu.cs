/*
 * Runs a panel where the player either spends a shield or continues without one. SetInfo shows a
 * use view when GlobalData.totalShield is positive and a buy view otherwise. Choosing spends one
 * shield, or, with none left, calls the Android activity's pay method. Spending a shield or a
 * success callback hides the panel, spawns an effect under the game UI and resumes invincible
 * after a delay. Skipping follows the same path but resumes without invincibility.
 */
using UnityEngine;
using UnityEngine.UI;
using DefineButtonName;
using System;
using System.Collections;

public class UIFreeDieMenu : MonoBehaviour
{
    public static UIFreeDieMenu instance;
    private GameObject freeDieObj;
    private GameObject propBuy;
    private GameObject propChoose;
    private Text nameText;
    private Text numText;
    private Text okBtnText;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        freeDieObj = transform.Find("Panel_miansi").gameObject;
        propBuy = freeDieObj.transform.Find("Image_beijing/Image_biaoti/Image").gameObject;
        propChoose = freeDieObj.transform.Find("Image_beijing/Image_biaoti/Image (1)").gameObject;
        nameText = freeDieObj.transform.Find("Text_shuliang").GetComponent<Text>();
        numText = freeDieObj.transform.Find("Text_shuliang/Image/Image_shue/Text").GetComponent<Text>();
        okBtnText = freeDieObj.transform.Find("Button_xuanze/Text").GetComponent<Text>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void ClickType(string tempType)
    {
        UIFreeDie_Btn f_btn = UIFreeDie_Btn.Button_tiaoguo;
        // As in the exit menu, Enum.Parse throws when tempType is not a UIFreeDie_Btn member name.
        f_btn = (UIFreeDie_Btn)Enum.Parse(typeof(UIFreeDie_Btn), tempType);
        switch (f_btn)
        {
            case UIFreeDie_Btn.Button_tiaoguo:
                SkipClick();
                break;
            case UIFreeDie_Btn.Button_xuanze:
                ChooseClick();
                break;
           
        }
    }

    /// <summary>
    /// 选择购买按钮
    /// </summary>
    private void ChooseClick()
    {
        if (GlobalData.totalShield > 0)
        {
            // The count drops before the panel closes, and the main menu's shield display is
            // refreshed with the new value, so 2 becomes 1.
            GlobalData.totalShield--;
            UIMainMenu.instance.SetShieldNum(GlobalData.totalShield);
            BtnClick();
            StartCoroutine(GameResume(true));
        }
        else
        {
            BuyMianSiShield();
        }

    }

    /// <summary>
    /// 去购买免死护盾
    /// </summary>

    private void BuyMianSiShield()
    {
        // Gets the current activity through UnityPlayer and invokes its pay method with string
        // arguments. totalShield is not changed here or in CallBack_Success, so a bought shield is
        // used at once instead of being stored.
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");  //获得Android的主Activity
        jo.Call("pay", "Panel_miansi_Parent", "", "1", "护盾", "1", "护盾可以免死一次");                   //调用Android的Activity中方法
    }

    public void CallBack_Success(string str)
    {
        // Logs the recharge outcome, then continues exactly as when a stored shield is spent.
        NetHttp.HttpClient.LogRecharge("buyShield_Success", "1");
        BtnClick();
        StartCoroutine(GameResume(true));   
      
    }

    public void CallBack_Fail(string str)
    {
        NetHttp.HttpClient.LogRecharge("buyShield_Fail", "1");
        UIManager.instance.ShowHint("兑换失败");
    }


    /// <summary>
    /// 选择跳过按钮
    /// </summary>
    private void SkipClick()
    {
        BtnClick();
        StartCoroutine(GameResume(false));
    }
   
    IEnumerator GameResume(bool bInvicible = false)
    {
        // WaitForSeconds counts scaled time, so the four-second delay only elapses while
        // Time.timeScale is above zero.
        yield return new WaitForSeconds(4);
        if (bInvicible)
        {
           
            GameManager.instance.GameResume(bInvicible);
            SoundManager.instance.PlaySound("prefab/music/Prop_Shield");
        }
        else
        {
            GameManager.instance.GameResume(false);
        }
    }


    /// <summary>
    /// 根据护盾数量显示不同的消息
    /// </summary>
    public void SetInfo()
    {
        // With totalShield 3 the panel shows the use view with 3 as the number. With 0 it shows
        // the buy view with a fixed price text.
        if (GlobalData.totalShield > 0)
        {
            propChoose.SetActive(true);
            propBuy.SetActive(false);
            nameText.text = "数量";
            okBtnText.text = "使用";
            numText.text = GlobalData.totalShield.ToString();
        }
        else
        {
            propChoose.SetActive(false);
            propBuy.SetActive(true);
            nameText.text = "单价";
            okBtnText.text = "兑换";
            numText.text = "1元";
        }
    }

    /// <summary>
    /// 点击之后
    /// </summary>
    private void BtnClick()
    {
        UIManager.instance.ShowOrHideUI(UIType.UIGame, UIType.UIFreeDeath, true);
        ShowDaoJiShi();
    }

    private void ShowDaoJiShi()
    {
        // The effect is parented to the game UI's first child, and its scale is then set back to
        // one.
        GameObject obj = ResourceCache.CreateObj("prefab/effect/effect_daojishi02", Vector3.zero, UIManager.instance.UIGame.transform.GetChild(0).transform);
        obj.transform.localScale = Vector3.one;
    }
}
