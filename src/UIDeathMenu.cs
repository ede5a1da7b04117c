/*
 * Handles the death prompt: button names from BtnDeathEvent choose between buying a revive through
 * an Android activity call and giving up. The success and fail callbacks log the outcome through
 * NetHttp, then either resume play or show a hint. Giving up ends the snake and moves to the
 * balance screen as a loss.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System;

public class UIDeathMenu : MonoBehaviour
{
    public static UIDeathMenu instance;
    GameObject freeDieObj;

    void Awake()
    {
        instance = this;
    }
    // Use this for initialization
    void Start()
    {

        freeDieObj = transform.Find("Panel_tishi_zhenwang").gameObject;

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void ClickType(string tempType)
    {
        DefineButtonName.UIDeath_Btn btn = DefineButtonName.UIDeath_Btn.Button_fangqi;
        // A name outside UIDeath_Btn makes Enum.Parse throw.
        btn = (DefineButtonName.UIDeath_Btn)Enum.Parse(typeof(DefineButtonName.UIDeath_Btn), tempType);
        switch (btn)
        {
            case DefineButtonName.UIDeath_Btn.Button_fangqi: SkipClick(); break;
            case DefineButtonName.UIDeath_Btn.Button_xuanze: ChooseClick(); break;
            default: break;
        }
    }


    void ChooseClick()
    {
        BuyRelive();
    }


    void BuyRelive()
    {
        // Gets the current Android activity through UnityPlayer and calls its pay method with
        // fixed string arguments. Nothing is returned here, and this only runs in an Android
        // player.
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject activity = jc.GetStatic<AndroidJavaObject>("currentActivity");
        activity.Call("pay", "Panel_tishi_zhenwang_Parent", "", "2", "复活", "1", "可以复活一次");
    }

    //回调。判断是否购买成功
    public void CallBack_Success(string str)
    {
        NetHttp.HttpClient.LogRecharge("buyRelive_Success", "1");
        // Setting EGS_Choosing before swapping UIDeath for UIGame puts play back in that state
        // after the revive.
        GameManager.instance.ChangeGameState(GlobalDefine.GameState.EGS_Choosing);
        UIManager.instance.ShowOrHideUI(UIType.UIGame, UIType.UIDeath, true);//
    }
    public void CallBack_Fail(string str)
    {
        NetHttp.HttpClient.LogRecharge("buyRelive_Fail", "1");
        UIManager.instance.ShowHint("复活失败");
    }

    void SkipClick()
    {
        if (GameManager.instance.Snake)//放弃章节，gameManager说游戏失败，导致萝卜被吃完后又跳回balance界面，应该先处理完萝卜再说
        {
            GameManager.instance.Snake.Fail2Death();
        }

        BtnClick();

    }

    //已经在UIGame.cs的ShowDie里面调用，此时pop才会消失
    void BtnClick()
    {
        UIGame.instance.ClearHintObj();//清空前端界面关于比分的东西

        //游戏失败，流失的直接显示结算界面
        UIManager.instance.ShowOrHideUI(UIType.UIBalance, UIType.UIDeath, true);
        UIBalanceMenu.instance.ShowBalanceInfo(false);
    }

}
