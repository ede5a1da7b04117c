/*
 * Runs the main menu. Awake caches the panel's labels and buttons, ShowScoreAndCoin loads the
 * saved high score, coin and shield counts from PlayerPrefs into both the labels and GlobalData,
 * and the setters write new values back. Button presses arrive as object names in ClickType, which
 * parses them into DefineButtonName.UIMain_Btn and either switches to the help, role or shop
 * screen through UIManager or edits saved data.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIMainMenu : MonoBehaviour
{
    private int highScore;
    private int coin;
    private int shield;
    private Text highScoreText;
    private Text coinText;
    private Text shieldText;
    private Button btn_Start;
    private Button btn_Shop;
    private Button btn_Help;
    private Transform mainTra;
    public static UIMainMenu instance;

    void Awake()
    {
        instance = this;
        mainTra = transform.Find("Panel_kaishi");

        highScoreText = mainTra.Find("Text (1)").GetComponent<Text>();
        coinText = mainTra.Find("Image_huobiA").Find("Text_a").GetComponent<Text>();
        shieldText = mainTra.Find("Image_hudun").Find("Text_a").GetComponent<Text>();

        btn_Start = mainTra.Find("Button_chuzheng").GetComponent<Button>();
        btn_Shop = mainTra.Find("Button_shop").GetComponent<Button>();
        btn_Help = mainTra.Find("Button_bangzhu").GetComponent<Button>();
    }
    void OnEnable()
    {

    }
    /// <summary>
    /// Until this runs, highScore stays 0, so SetHighScore would store any positive score.
    /// </summary>
    public void ShowScoreAndCoin()
    {
        highScore = PlayerPrefs.GetInt("highscore", 0);
        coin = PlayerPrefs.GetInt("coin", 0);
        shield = PlayerPrefs.GetInt("shield", 0);
        GlobalData.totalCoin = coin;
        GlobalData.totalScore = highScore;
        GlobalData.totalShield = shield;
        highScoreText.text = highScore.ToString();
        coinText.text = coin.ToString();
        shieldText.text = shield.ToString();
    }

    /// <summary>
    /// Keeps the larger of score and the cached highScore: with highScore 100, score 150 stores 150
    /// and score 80 rewrites 100. The cached field itself is not updated here.
    /// </summary>
    public void SetHighScore(int score)
    {
        if (score > highScore)
        {
            PlayerPrefs.SetInt("highscore", score);
        }
        else
        {
            PlayerPrefs.SetInt("highscore", highScore);
        }

    }
    public void SetCoinNum(int coinNum)
    {
        PlayerPrefs.SetInt("coin", coinNum);
    }
    public void SetShieldNum(int shieldNum)
    {
        PlayerPrefs.SetInt("shield", shieldNum);
        GlobalData.totalShield = shieldNum;
    }
    void Update()
    {

    }

    public void ClickType(string tempType)
    {
        DefineButtonName.UIMain_Btn curBtn = DefineButtonName.UIMain_Btn.Button_add;
        // Enum.Parse throws ArgumentException when tempType is not a member name, so the default
        // assigned above is always overwritten or never used.
        curBtn = (DefineButtonName.UIMain_Btn)System.Enum.Parse(typeof(DefineButtonName.UIMain_Btn), tempType);
        switch (curBtn)
        {
            case DefineButtonName.UIMain_Btn.Button_chuzheng:
                // A saved num1 of 0 sends the start button to the help screen with
                // GlobalData.index 1 instead of role selection; the help button itself uses index
                // 2.
                if (PlayerPrefs.GetInt("num1", 0) == 0)
                {
                    GlobalData.index = 1;
                    BtnClickHelp();
                }
                else
                {
                    BtnClickChuZheng();
                }
                break;
            case DefineButtonName.UIMain_Btn.Button_shop:
                BtnClickShop();
                break;
            case DefineButtonName.UIMain_Btn.Button_add:
                BtnClickAdd();
                break;
            case DefineButtonName.UIMain_Btn.Button_addShield:
                BtnClickAddShield();
                break;
            case DefineButtonName.UIMain_Btn.Button_bangzhu:
                GlobalData.index = 2;
                BtnClickHelp();
                break;
            default:
                break;
        }
    }

    void BtnClickAddShield()
    {
        Debug.Log("add all");
        // SetHighScore stores 8756 only if it exceeds the cached highScore; otherwise it rewrites
        // the cached value.
        instance.SetCoinNum(5634);
        instance.SetHighScore(8756);
        UIManager.instance.ShowHint("添加金币和分数,重新运行");
    }

    void BtnClickHelp()
    {
        UIManager.instance.ShowOrHideUI(UIType.UIHelp, UIType.UIMain, true);
    }

    void BtnClickAdd()
    {
        Debug.Log("deleta all");
        // Removes every PlayerPrefs key, including highscore, coin, shield, num1, first and the
        // playerN unlock flags.
        PlayerPrefs.DeleteAll();
        GlobalData.curType = UIType.UIMain;
        UIManager.instance.ShowHint("清空所有,重新运行");
    }

    void BtnClickShop()
    {
        UIManager.instance.ShowOrHideUI(UIType.UIShop, UIType.UIMain, true);
       

    }

    void BtnClickChuZheng()
    {
        UIManager.instance.ShowOrHideUI(UIType.UIRole, UIType.UIMain, true);
    }
}
