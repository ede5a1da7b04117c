/*
 * Acts as the shared UI hub. Awake publishes the singleton and initialises the config tables,
 * Start maps each UIType to its inspector-assigned root object, and other menus switch screens
 * through ShowOrHideUI or open popups through the wrapper methods. Update turns the Escape key
 * into a context-sensitive back action, checking open hint popups first and then
 * GlobalData.curType. The effect methods spawn prefabs under the game or role panel.
 */
using UnityEngine;
using System.Collections.Generic;
public class UIManager : MonoBehaviour
{
    public static UIManager instance;
    /// <summary>
    /// Filled in Start, so ShowOrHideUI called from another object's Awake would find it null.
    /// </summary>
    private Dictionary<UIType,GameObject> uiDic;
    private UIType type;
    public GameObject UIBalance;
    public GameObject UIExist;
    public GameObject UIFreeDeath;
    public GameObject UIGame;
    public GameObject UIHint;
    public GameObject UIMain;
    public GameObject UILoading;
    public GameObject UIRole;
    public GameObject UIDeath;
    public GameObject UIVoice;
    public GameObject UIHelp;
    public GameObject UIRoleHint;

    public GameObject UIShop;
    void Awake()
    {
        instance = this;

        // Configs load in Awake, so for objects present at scene load they are ready before any
        // Start method runs.
        InitConfig();

    }
    void Start()
    {
        // Dictionary.Add throws on a repeated key, so each UIType may appear only once;
        // UIVoiceHint is backed by the UIVoice field.
        uiDic=new Dictionary<UIType,GameObject>();
        uiDic.Add(UIType.UIBalance,UIBalance);
        uiDic.Add(UIType.UIExist,UIExist);
        uiDic.Add(UIType.UIFreeDeath,UIFreeDeath);
        uiDic.Add(UIType.UIGame, UIGame);
        uiDic.Add(UIType.UIHint,UIHint);
        uiDic.Add(UIType.UIMain,UIMain);
        uiDic.Add(UIType.UILoading,UILoading);
        uiDic.Add(UIType.UIRole,UIRole);
        uiDic.Add(UIType.UIDeath,UIDeath);
        uiDic.Add(UIType.UIVoiceHint,UIVoice);
        uiDic.Add(UIType.UIHelp, UIHelp);
        uiDic.Add(UIType.UIRoleHint, UIRoleHint);
        uiDic.Add(UIType.UIShop,UIShop);
        // Passing the component keeps its whole GameObject alive across scene loads.
        DontDestroyOnLoad(this);
    }

    void Update()
    {
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            // Popups take priority: the general hint closes through its close button's OnSubmit,
            // and the shop hint runs ClickOK and then its close button, each returning early so
            // the screen underneath does not also react.
            if (UIManager.instance.UIHint.transform.GetChild(0).gameObject.activeInHierarchy)
            {
                BtnHintEvent btn=UIManager.instance.UIHint.transform.GetChild(0).Find("Button_guanbi").GetComponent<BtnHintEvent>();
                btn.OnSubmit(null);
                return;
            }
            else if (UIShopHintMenu.instance.shop_hint.gameObject.activeInHierarchy)
            {
                UIShopHintMenu.instance.ClickOK();
                BtnShopHintEvent btn = UIShopHintMenu.instance.shop_hint.Find("Button_guanbi").GetComponent<BtnShopHintEvent>();
                btn.OnSubmit(null);
                return;
            }
            switch(GlobalData.curType)
            {
                case UIType.UIMain:
                    // While num1 is 0, Escape does nothing on the main menu; otherwise it asks for
                    // exit confirmation.
                    if(PlayerPrefs.GetInt("num1",0)==0)
                    {
                        return;
                    }
                    ShowExistMenu("是否退出游戏?");
                    break;
                case UIType.UIRole:
                    if(UIManager.instance.UIRoleHint.transform.GetChild(0).gameObject.activeInHierarchy)
                    {
                        // The role list child index is HeroID minus one, so closing the hint for
                        // hero 3 refocuses child 2 of the list.
                        GameObject selectObj=UIRoleChooseMenu.instance.roleListParent_Tex.transform.GetChild((int)UIRoleHintMenu.instance.data.HeroID-1).gameObject;
                        UIManager.instance.UIRoleHint.transform.GetChild(0).Find("Button_goumai").GetChild(0).gameObject.SetActive(false);
                        UIManager.instance.UIRoleHint.transform.GetChild(0).Find("Button_guanbi").GetChild(0).gameObject.SetActive(false);
                        UIManager.instance.UIRoleHint.transform.GetChild(0).gameObject.SetActive(false);

                        BtnRoleEvent btn=UIManager.instance.UIRole.transform.Find("Panel_jiaose/Button_kaizhan").GetComponent<BtnRoleEvent>();
                        btn.SetSelectObj2(selectObj);
                    }
                    else
                    {
                        // With no hint open, Escape acts as the back button: it switches to the
                        // main menu and gives focus to its start button.
                        UIManager.instance.UIRole.transform.GetChild(0).Find("Button_kaizhan").GetChild(0).gameObject.SetActive(false);
                        UIManager.instance.UIRole.transform.GetChild(0).Find("Button_fanhui").GetChild(0).gameObject.SetActive(false);
                        UIManager.instance.ShowOrHideUI(UIType.UIMain, UIType.UIRole,true);
                        BtnMainMenuClickEvent btn=UIManager.instance.UIMain.transform.Find("Panel_kaishi").Find("Button_chuzheng").GetComponent<BtnMainMenuClickEvent>();
                        btn.SetSelectObj();
                    }
                   
                    break;
                case UIType.UIGame:
                    ShowExistMenu("是否返回主界面？");
                    break;
                case UIType.UIFreeDeath:
                    // On the free-death and death screens, Escape only moves focus back to the
                    // panel's choice button.
                    BtnFreeDieEvent freeDieBtn=UIManager.instance.UIFreeDeath.transform.Find("Panel_miansi/Button_xuanze").GetComponent<BtnFreeDieEvent>();
                    freeDieBtn.SetSelectObj();
                    break;
                case UIType.UIDeath:
                    BtnDeathEvent deathBtn=UIManager.instance.UIDeath.transform.Find("Panel_tishi_zhenwang/Button_xuanze").GetComponent<BtnDeathEvent>();
                    deathBtn.SetSelectObj();
                      break;
                case UIType.UIBalance:


                    break;
                case UIType.UIVoiceHint:

                    break;
                case UIType.UIHelp:
                    UIHelpMenu.instance.ClickBack();
                    break;
                case UIType.UIShop:
                    // In the shop, an open role hint is closed first; otherwise Escape returns to
                    // the main menu in the same way as the role screen.
                    if (UIManager.instance.UIRoleHint.transform.GetChild(0).gameObject.activeInHierarchy)
                    {
                        UIManager.instance.UIRoleHint.transform.GetChild(0).gameObject.SetActive(false);
                        UIManager.instance.UIRoleHint.transform.GetChild(0).Find("Button_goumai").GetChild(0).gameObject.SetActive(false);
                        UIManager.instance.UIRoleHint.transform.GetChild(0).Find("Button_guanbi").GetChild(0).gameObject.SetActive(false);
                        UIRoleHintMenu.instance.ClickBack();
                    }
                    else
                    {
                        UIManager.instance.UIShop.transform.GetChild(0).Find("Button_goumai").GetChild(0).gameObject.SetActive(false);
                        UIManager.instance.UIShop.transform.GetChild(0).Find("Button_fanhui").GetChild(0).gameObject.SetActive(false);
                        UIManager.instance.ShowOrHideUI(UIType.UIMain, UIType.UIShop,true);
                        BtnMainMenuClickEvent btn=UIManager.instance.UIMain.transform.Find("Panel_kaishi").Find("Button_chuzheng").GetComponent<BtnMainMenuClickEvent>();
                        btn.SetSelectObj();
                    }
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Activates the first child of the shown root and deactivates the first child of the hidden
    /// root, leaving both roots themselves active. A showUIType missing from the map makes it
    /// return without changing anything.
    /// </summary>
    public void ShowOrHideUI(UIType showUIType,UIType hideUIType,bool isHide)
    {
        if(!uiDic.ContainsKey(showUIType))
        {
            return;
        }

        uiDic[showUIType].transform.GetChild(0).gameObject.SetActive(true);
        uiDic[hideUIType].transform.GetChild(0).gameObject.SetActive(false);
    }    
    public void ShowExistMenu(string str="是否退出游戏?")
    {
        UIExistMenu.instance.ShowExistMenu(str);
    }

    public void ShowHint(string text)
    {
        UIHintMenu.instance.ShowHintInfo(text);
    }

    public void ShowFreeDieInfo()
    {
        UIFreeDieMenu.instance.SetInfo();
    }

    public void ShowRoleHint(HeroConfig.SHeroData data,ShopConfig.SShopData shop,int type)
    {
        UIRoleHintMenu.instance.ShowPanel(data, shop,type);
    }

    public void SetRandomVoice()
    {
        UIVoiceHintMenu.instance.PlayRandomVoice();
    }

    /// <summary>
    /// Each config singleton loads its table here; lookups such as GetHeroConfigByID elsewhere rely
    /// on this having run.
    /// </summary>
    private void InitConfig()
    {
		AvatarConfig.GetInstance().Init();
		CheckpointConfig.GetInstance().Init();
		EnemyConfig.GetInstance().Init();
		HeroConfig.GetInstance().Init();
		Map1PointConfig.GetInstance().Init();
		MapConfig.GetInstance().Init();
		ObstacleConfig.GetInstance().Init();
		PropBuyConfig.GetInstance().Init();
		PropConfig.GetInstance().Init();
		TranslateConfig.GetInstance().Init();
		TeamWalkConfig.GetInstance().Init();
		EarlyWarningConfig.GetInstance().Init();
        TipsConfig.GetInstance().Init();
        MsgConfig.GetInstance().Init();
        ShopConfig.GetInstance().Init();
    }

    #region 效果
    /// <summary>
    /// 1为金币一级，2为存钱罐二级，3为存钱罐三级
    /// </summary>
    /// <param name="num"></param>
    public void CreateFlyCoin(int num)
    {        
        // Any value other than 1 uses the second prefab: num 1 loads effect_jinbi01_fei, while 2
        // and 3 both load effect_jinbi02_fei.
        int i = (num == 1) ? 1 : 2;
            GameObject effect = ResourceCache.CreateObj("prefab/effect/effect_jinbi0" + i + "_fei", Vector3.zero, UIGame.transform.GetChild(0).transform);
            // localScale is forced to one after parenting, so the effect keeps its own size under
            // the panel.
            effect.transform.localScale = Vector3.one;        
    }

    public void CreateContinutyEliminateEffect(int num)
    {
        GameObject effect = ResourceCache.CreateObj("prefab/effect/effect_lianxuxiaochu", Vector3.zero, UIGame.transform.GetChild(0).transform);
        // The label shows one less than num: a chain of 4 displays x3.
        effect.transform.Find("lianxuxiaochu/shuzi").GetComponent<UnityEngine.UI.Text>().text = "x"+(num-1).ToString();
        effect.transform.localScale = Vector3.one;
    }

    public void CreateJieSuoEffect(int num)
    {
        // Parents to the role list button for num minus one, so num 5 spawns under Button4.
        GameObject effect = ResourceCache.CreateObj("prefab/effect/effect_jiesuo",Vector3.zero,UIRole.transform.GetChild(0).transform.Find("Image_renwuxuanze/Scroll View/Viewport/Content/Button"+(num-1).ToString()));
        effect.transform.localScale=Vector3.one;
    }
    #endregion
}
