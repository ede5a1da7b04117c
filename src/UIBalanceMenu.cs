/*
 * Runs the end-of-level result screen. ShowBalanceInfo shows the win or fail panel with its sound,
 * the level and the score, and button names arriving through ClickType lead either to a random
 * next map or back to the main menu scene. Each exit first saves coins and score into the main
 * menu and shows the loading UI. Returns to the menu also start an async scene load, which Update
 * polls to drive the progress bar. When the load finishes, Update swaps to the main menu and
 * reselects its start button.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;


public class UIBalanceMenu : MonoBehaviour
{
    public static UIBalanceMenu instance;
    Text levelNumText;//关卡数
    Text scoreText;//分数
    GameObject imageSuccess;//胜利图片
    GameObject imageFail;//失败图片
    AsyncOperation loadingRate;//进度

    Button btnOk_Success;//成功按钮
    Button btnBack_Success;//返回按钮
    Button btnOk_Fail;//失败按钮

    private bool isSuccess;
    public bool IsSuccess
    {
        get { return isSuccess; }
        set { isSuccess = value; }
    }
    Transform balanceTra;

    void Awake()
    {
        instance = this;
    }
    // Use this for initialization
    void Start()
    {
        // These are fixed hierarchy names under Panel_cs; if one is missing, the chained Find or
        // GetComponent call throws.
        balanceTra = transform.Find("Panel_cs");
        levelNumText = balanceTra.Find("Image_miaoshu").Find("Text_dijiceng").Find("Text").GetComponent<Text>();
        scoreText = balanceTra.Find("Image_miaoshu").Find("Text (3)").GetComponent<Text>();
        imageSuccess = balanceTra.Find("Image_chenggong").gameObject;
        imageFail = balanceTra.Find("Image_shibai").gameObject;

        btnOk_Success = balanceTra.Find("Image_chenggong/Button_guanbi").GetComponent<Button>();
        btnBack_Success = balanceTra.Find("Image_chenggong/Button_fanhui").GetComponent<Button>();
        btnOk_Fail = balanceTra.Find("Image_shibai/Button_kaizhan").GetComponent<Button>();

    }

    public void ShowBalanceInfo(bool isSuc)
    {
        isSuccess = isSuc;

        if (!isSuc)
        {
            SoundManager.instance.PauseBgm();
            SoundManager.instance.PlayOtherSound("prefab/music/Fail");//3_个失败
            imageFail.gameObject.SetActive(true);
            imageSuccess.gameObject.SetActive(false);
        }

        else
        {
            SoundManager.instance.PauseBgm();
            SoundManager.instance.PlayOtherSound("prefab/music/Victory");//胜利
            imageFail.gameObject.SetActive(false);
            imageSuccess.gameObject.SetActive(true);
        }
        // The level comes from GameManager, but the score shown is the running GlobalData total.
        levelNumText.text = GameManager.instance.CurLevel.ToString();
        scoreText.text = GlobalData.totalScore.ToString();//分数加内存获取数据


    }

    public void ClickType(string tempType)
    {
        DefineButtonName.UIBalance_Btn btn = DefineButtonName.UIBalance_Btn.Button_fanhui;
        // Enum.Parse throws ArgumentException for a name outside UIBalance_Btn; the initial value
        // above is always overwritten.
        btn = (DefineButtonName.UIBalance_Btn)Enum.Parse(typeof(DefineButtonName.UIBalance_Btn), tempType);
        switch (btn)
        {
            case DefineButtonName.UIBalance_Btn.Button_fanhui: BackClick_Success(); break;
            case DefineButtonName.UIBalance_Btn.Button_guanbi: OkClick_Success(); break;
            // The fail panel's Button_kaizhan also returns to the main menu, through
            // BackClick_Fail.
            case DefineButtonName.UIBalance_Btn.Button_kaizhan: BackClick_Fail(); break;
            default: break;
        }
    }

    void OkClick_Success()
    {
        // The int overload excludes the upper bound, so nextMapID is 1, 2, 3 or 4.
        uint nextMapID = (uint)UnityEngine.Random.Range(1, 5);//随机1-4号地图
        SaveCoinNumAndHighScore();

        //开始游戏
        UIManager.instance.ShowOrHideUI(UIType.UILoading, UIType.UIBalance, true);

        GameManager.instance.StartGame(nextMapID, GlobalData.roleID);

        MapConfig.SMapData Data = new MapConfig.SMapData();
        // Music changes only if the map config has an entry for this id; otherwise it stays paused
        // as ShowBalanceInfo left it.
        if (MapConfig.GetInstance().GetMapConfigByID(nextMapID, ref Data))
        {
            SoundManager.instance.PlayBgm(Data.Music);
        }

    }

    void BackClick_Fail()
    {
        UIManager.instance.ShowOrHideUI(UIType.UILoading, UIType.UIBalance, true);
        SaveCoinNumAndHighScore();
        StartCoroutine(LoadMainMenu());
        SoundManager.instance.PlayBgm("prefab/music/Main_1_Bgm");//4_大厅bgm

        GameManager.instance.ResetLevelAndScore();

    }

    void BackClick_Success()
    {

        //加载过程动画（清数据，场景加载，显示界面，创建场景游戏对象等）
        UIManager.instance.ShowOrHideUI(UIType.UILoading, UIType.UIBalance, true);
        SaveCoinNumAndHighScore();
        StartCoroutine(LoadMainMenu());
        SoundManager.instance.PlayBgm("prefab/music/Main_1_Bgm");//4_大厅bgm
        GameManager.instance.ResetLevelAndScore();
    }


    /// <summary>
    /// Hides UIGame instead of UIBalance; the rest matches BackClick_Success.
    /// </summary>
    public void BackMainMenu()
    {

        UIManager.instance.ShowOrHideUI(UIType.UILoading, UIType.UIGame, true);
        SaveCoinNumAndHighScore();
        StartCoroutine(LoadMainMenu());
        SoundManager.instance.PlayBgm("prefab/music/Main_1_Bgm");//4_大厅bgm
        GameManager.instance.ResetLevelAndScore();

    }

    void SaveCoinNumAndHighScore()
    {
        Debug.Log("coin:" + GlobalData.totalCoin + "     totalscore: " + GlobalData.totalScore);
        UIMainMenu.instance.SetCoinNum(GlobalData.totalCoin);
        UIMainMenu.instance.SetHighScore(GlobalData.totalScore);//在这这，因为再跳转场景期间，可能有正在运行的update操作。
    }

    void ShowSelectObj()
    {
        // Calling SetSelectObj on Button_chuzheng's handler restores navigation focus on the main
        // menu after the scene switch.
        BtnMainMenuClickEvent BtnMenu = UIManager.instance.UIMain.transform.Find("Panel_kaishi").Find("Button_chuzheng").GetComponent<BtnMainMenuClickEvent>();
        BtnMenu.SetSelectObj();
    }
    IEnumerator LoadMainMenu()
    {

        // The operation is stored in loadingRate so that Update, not this coroutine, reacts to
        // progress and completion.
        loadingRate = SceneManager.LoadSceneAsync("UI_RetroSnaker");
        yield return loadingRate;

    }

    void Update()
    {
        if (loadingRate != null)
        {
            UIManager.instance.UILoading.GetComponent<UILoadingMenu>().ShowProgress(loadingRate.progress);
        }
        //当场景加载结束时，隐藏加载界面，显示主菜单
        if (loadingRate != null && loadingRate.isDone)
        {
            UIManager.instance.ShowOrHideUI(UIType.UIMain, UIType.UILoading, true);
            ShowSelectObj();
            // Clearing it makes the completion branch run once per load and stops progress updates
            // until the next load.
            loadingRate = null;
        }
    }

}
