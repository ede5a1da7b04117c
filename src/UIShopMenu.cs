/*
 * Drives the shop screen, which has a role tab and a gift-pack tab. Buttons call SelectType on
 * focus and ClickType on submit. SelectType switches the tab panels, records selectedTab and
 * rewires the buy button's navigation. It also fills the introduction texts from the config tables
 * and keeps the chosen hero or pack record in heroData or shopData for ClickBuy. ShowRoleList
 * draws each role entry's avatar, price and mask2 overlay from HeroConfig and PlayerPrefs. Start
 * must run first, because it resolves every child Text and panel by path.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

public class UIShopMenu : MonoBehaviour
{
    public static UIShopMenu instance;
    private Text RoleIntroduceText;
    private Text RoleNameText;
    private Text propIntroduceText;

    private Text coinText;
    private Text shieldText;



    //角色页面
    private GameObject roleListParent;
    public GameObject roleListParent_Tex;
    public GameObject propListParent;
    private GameObject panel_juese;
    private GameObject panel_libao;
    private Transform shopTra;

    /// <summary>
    /// Holds the hero record most recently loaded by SelectType for a role entry; ClickBuy reads
    /// its HeroID and passes it on.
    /// </summary>
    public HeroConfig.SHeroData heroData;
    private ShopConfig.SShopData shopData;
    /// <summary>
    /// Set to "Button_jiaose" or "Button_libao" when one of those tabs is focused. While it is
    /// still empty, ClickBuy does nothing and SelectType skips both list branches.
    /// </summary>
    private string selectedTab = string.Empty;

    /// <summary>
    /// Zero-based list position taken from the digits of the last selected button name; it keeps
    /// its old value when a name has no digits.
    /// </summary>
    private int index;


    private void Awake()
    {
        instance = this;
    }

    void Start()
    {
        heroData = new HeroConfig.SHeroData();
        shopData = new ShopConfig.SShopData();

        // Every lookup below is by hierarchy path, so renaming a child in the prefab makes Find
        // return null and Start throw.
        shopTra = transform.Find("Panel_shangcheng");
        RoleIntroduceText = shopTra.Find("Panel_jiaose/Image_jieshao/Image/Text (1)").GetComponent<Text>();
        RoleNameText = shopTra.Find("Panel_jiaose/Image_jieshao/panel_jiaose/Text (3)").GetComponent<Text>();
        propIntroduceText = shopTra.Find("Panel_libao/Image/Text (1)").GetComponent<Text>();

        roleListParent = shopTra.Find("Panel_jiaose/Image_jieshao/panel_jiaose/roleList").transform.gameObject;
        roleListParent_Tex = shopTra.Find("Panel_jiaose/Scroll View/Viewport/Content").gameObject;
        propListParent = shopTra.Find("Panel_libao/Image_Scroll/Scroll View/Viewport/Content").gameObject;


        panel_juese = shopTra.Find("Panel_jiaose").gameObject;
        panel_libao = shopTra.Find("Panel_libao").gameObject;


        coinText = shopTra.Find("Image_huobiA").Find("Text_a").GetComponent<Text>();
        shieldText = shopTra.Find("Image_hudun").Find("Text_a").GetComponent<Text>();
    }

    public void ShowRoleList()
    {
        // The table is indexed by uint IDs 1 through Count, and list child i shows hero ID i+1, so
        // Content needs at least Count children.
        var dataList = HeroConfig.GetInstance().GetDic();//角色配置数据
        ShowCoinAndShielNum();
        // When "first" is missing or 0, each hero's Open value is copied into its "player<ID>"
        // key. "first" is then set to a nonzero value so the seeding does not run again.
        if(PlayerPrefs.GetInt("first",0)==0)//第一次显示
        {
            for(int j=0;j<dataList.Count;j++)
            {
                PlayerPrefs.SetInt("player"+ (j+1).ToString(), (int)dataList[(uint)(j+1)].Open);
            }
            PlayerPrefs.SetInt("first",12);
        }
        for (int i = 0; i < dataList.Count; i++)
        {
            // The mask2 overlay is shown exactly when the stored "player<ID>" value is 0.
            roleListParent_Tex.transform.GetChild(i).Find("mask2").gameObject.SetActive(PlayerPrefs.GetInt("player" + (i + 1).ToString()) == 0);

            var tempData = new HeroConfig.SHeroData();
            var avatarData = new AvatarConfig.SAvatarData();//人物头像资源

            if (HeroConfig.GetInstance().GetHeroConfigByID((uint)(i + 1), ref tempData))
            {
                if (AvatarConfig.GetInstance().GetAvatarConfigByID(tempData.Res, ref avatarData))
                {
                    roleListParent_Tex.transform.GetChild(i).Find("Image").GetComponent<Image>().sprite = Resources.Load<Sprite>(avatarData.HeadImage);
                }
                // The later checks overwrite the earlier ones, so a nonzero price replaces the
                // "系统赠送" label. The coin image ends up enabled only when GlodSpend is nonzero. For
                // example, GlodSpend 500 with RmbSpend 6 shows "6元" (from GetMoney) with the image
                // enabled.
                if (PlayerPrefs.GetInt("player" + (i + 1).ToString())==0)
                {
                    roleListParent_Tex.transform.GetChild(i).Find("jiage/Text").GetComponent<Text>().text= "系统赠送";
                    roleListParent_Tex.transform.GetChild(i).Find("jiage/Image").GetComponent<Image>().enabled = false;
                }
                if (tempData.RmbSpend != 0)
                {
                    roleListParent_Tex.transform.GetChild(i).Find("jiage/Text").GetComponent<Text>().text = GetMoney(tempData);
                    roleListParent_Tex.transform.GetChild(i).Find("jiage/Image").GetComponent<Image>().enabled = false;
                }
                if (tempData.Number != 0)
                {
                    roleListParent_Tex.transform.GetChild(i).Find("jiage/Text").GetComponent<Text>().text = GetMoney(tempData);
                    roleListParent_Tex.transform.GetChild(i).Find("jiage/Image").GetComponent<Image>().enabled = false;
                }
                if (tempData.GlodSpend != 0)
                {
                    roleListParent_Tex.transform.GetChild(i).Find("jiage/Text").GetComponent<Text>().text = GetMoney(tempData);
                    roleListParent_Tex.transform.GetChild(i).Find("jiage/Image").GetComponent<Image>().enabled = true;
                }
            }         
        }
    }

    public void ShowCoinAndShielNum()
    {
        coinText.text = GlobalData.totalCoin.ToString();
        shieldText.text = GlobalData.totalShield.ToString();
    }


    public void DisMask(int num)
    {
        // After one second, the coroutine activates mask2 on child num-1. num is the one-based
        // hero ID, so num 3 affects child 2.
        StartCoroutine(DisMaskYield(num));
    }


    IEnumerator DisMaskYield(int num)
    {
        yield return new WaitForSeconds(1.0f);
        roleListParent_Tex.transform.GetChild(num - 1).Find("mask2").gameObject.SetActive(true);
    }
         

    private void ShowRoleIntroduceText(string text)
    {
        RoleIntroduceText.text = text;
    }

    private void ShowRoleNameText(string text)
    {
        RoleNameText.text = text;
    }

    private void ShowPropIntroduceText(string text)
    {
        propIntroduceText.text = text;
    }


    //确认按钮最后调用
    public void ClickType(string tempType)
    {
        // Names without an underscore, such as the numbered list entries, go straight to ClickBuy.
        // The early return also skips ClearBtnDisable.
        if (!tempType.Contains("_"))
        {
            ClickBuy();
            return;
        }
        DefineButtonName.UIShop_Btn enumType = DefineButtonName.UIShop_Btn.Button_fanhui;
        // Button_jiaose and Button_libao parse but fall through to the default branch, which only
        // logs. A name missing from UIShop_Btn makes Enum.Parse throw.
        enumType = (DefineButtonName.UIShop_Btn)System.Enum.Parse(typeof(DefineButtonName.UIShop_Btn), tempType);
        switch (enumType)
        {
            case DefineButtonName.UIShop_Btn.Button_goumai:
                ClickBuy();
                break;
            case DefineButtonName.UIShop_Btn.Button_fanhui:
                ClickBack();
                break;
            default:
                Debug.Log("没有做监听");
                break;
        }
        // Re-enables any list entry that SelectType made non-interactable.
        ClearBtnDisable();
    }

    /// <summary>
    /// Makes every button of the role list and of the prop list interactable again.
    /// </summary>
    private void ClearBtnDisable()
    {
        for (int i = 0; i < roleListParent_Tex.transform.childCount; i++)
        {
            roleListParent_Tex.transform.GetChild(i).GetComponent<Button>().interactable = true;
        }
        for (int i = 0; i < propListParent.transform.childCount; i++)
        {
            propListParent.transform.GetChild(i).GetComponent<Button>().interactable = true;
        }
    }

    /// <summary>
    /// Shows the main menu in place of the shop, then gives focus to its Button_chuzheng so
    /// navigation keeps working.
    /// </summary>
    private void ClickBack()
    {
        UIManager.instance.ShowOrHideUI(UIType.UIMain, UIType.UIShop, true);
        //选中
        BtnMainMenuClickEvent btnEvnet = UIManager.instance.UIMain.transform.Find("Panel_kaishi").Find("Button_chuzheng").GetComponent<BtnMainMenuClickEvent>();
        btnEvnet.SetSelectObj();
    }


    private void ClickBuy()
    {
        // On the role tab, a stored 0 under "player"+HeroID shows the "already owned" hint and
        // stops. Otherwise the role hint opens with a fresh, empty shop record and mode 2.
        if (selectedTab == "Button_jiaose")
        {
            if (PlayerPrefs.GetInt("player" + heroData.HeroID)==0)
            {
                UIManager.instance.ShowHint("已经拥有该角色了。");
                return;
            }
            UIManager.instance.ShowRoleHint(heroData,new ShopConfig.SShopData(),2);
        }

        if (selectedTab == "Button_libao")
        {
            // The pack tab passes both the current shopData and whatever heroData was last loaded.
            UIManager.instance.ShowRoleHint(heroData, shopData,2);
        }

    }



    public void SelectType(string type)
    {
    
        // Tab names only switch panels and record the tab; returning here leaves the navigation,
        // index and texts untouched.
        if (type == "Button_jiaose" || type == "Button_libao")
        {

            if (type == "Button_jiaose")
            {
                panel_juese.gameObject.SetActive(true);
                panel_libao.gameObject.SetActive(false);
                selectedTab = "Button_jiaose";
            }
            if (type == "Button_libao")
            {
                panel_juese.gameObject.SetActive(false);
                panel_libao.gameObject.SetActive(true);
                selectedTab = "Button_libao";
            }
            return;
        }


        Navigation nav;

        // Buy button navigation: "up" goes to Button0 of the pack list while the pack tab is
        // active and to Button0 of the role list otherwise. "Right" goes to Button_fanhui in both
        // cases.
        if (type=="Button_goumai" &&selectedTab=="Button_libao")
        {
            nav = new Navigation();
            nav.mode = Navigation.Mode.Explicit;
            nav.selectOnUp = panel_libao.transform.Find("Image_Scroll/Scroll View/Viewport/Content/Button0").GetComponent<Button>();
            nav.selectOnRight = shopTra.Find("Button_fanhui").GetComponent<Button>();
            shopTra.Find("Button_goumai").GetComponent<Button>().navigation = nav;
        }
        else
        {
            nav = new Navigation();
            nav.mode = Navigation.Mode.Explicit;
            nav.selectOnUp = panel_juese.transform.Find("Scroll View/Viewport/Content/Button0").GetComponent<Button>();
            nav.selectOnRight = shopTra.Find("Button_fanhui").GetComponent<Button>();
            shopTra.Find("Button_goumai").GetComponent<Button>().navigation = nav;
        }

        // All non-digits are removed: "Button12" becomes "12" and sets index to 12, while
        // "Button_goumai" becomes empty and index keeps its previous value.
        string indexStr = System.Text.RegularExpressions.Regex.Replace(type, "[^0-9]+", string.Empty);
        if (indexStr!= string.Empty)
        {
            index = int.Parse(indexStr);
        }
        if (selectedTab == "Button_jiaose")
        {
            string tempStr = string.Empty;
            // With no digits in the name, the entry at the last stored index becomes
            // non-interactable until ClearBtnDisable runs or another numbered entry is selected.
            if (indexStr == string.Empty || indexStr == null)
            {
                roleListParent_Tex.transform.GetChild(index).GetComponent<Button>().interactable = false;
            }
            else
            {
                for (int i = 0; i < roleListParent_Tex.transform.childCount; i++)
                {
                    roleListParent_Tex.transform.GetChild(i).GetComponent<Button>().interactable = true;
                }

                // The config ID is the list position plus one, so "Button2" loads hero ID 3.
                if (HeroConfig.GetInstance().GetHeroConfigByID((uint.Parse(indexStr) + 1), ref heroData))
                {
                    TranslateConfig.STranslateData tempData = new TranslateConfig.STranslateData();
                    TranslateConfig.STranslateData tempISData = new TranslateConfig.STranslateData();
                    AvatarConfig.SAvatarData tempAvatData = new AvatarConfig.SAvatarData();
                    TranslateConfig.GetInstance().GetTranslateConfigByID(heroData.NameID, ref tempData);
                    TranslateConfig.GetInstance().GetTranslateConfigByID(heroData.Introduce, ref tempISData);
                    AvatarConfig.GetInstance().GetAvatarConfigByID(heroData.Res, ref tempAvatData);


                    ShowRoleNameText(tempData.Content);
                    ShowRoleIntroduceText(tempISData.Content);

                    string avatarName = tempAvatData.Res;
                    // The text after the last slash of the avatar path names the roleList child to
                    // show; for example "x/hero3" gives "hero3". All siblings are hidden first,
                    // and a missing child makes the next Find return null and throw.
                    tempStr = avatarName.Substring(avatarName.LastIndexOf("/") + 1);

                    for (int n = 0; n < roleListParent.transform.childCount; n++)
                    {
                        roleListParent.transform.GetChild(n).gameObject.SetActive(false);
                    }

                    roleListParent.transform.Find(tempStr).gameObject.SetActive(true);

                }


            }
        }
    
        // Mirrors the role branch for packs: "Button0" loads shop ID 1 and shows only its
        // introduction text.
        if (selectedTab=="Button_libao")
        {
            if (indexStr == string.Empty || indexStr == null)
            {
                propListParent.transform.GetChild(index).GetComponent<Button>().interactable = false;
            }
            else
            {
                for (int i = 0; i < propListParent.transform.childCount; i++)
                {
                    propListParent.transform.GetChild(i).GetComponent<Button>().interactable = true;
                }

                if (ShopConfig.GetInstance().GetShopConfigByID((uint.Parse(indexStr) + 1), ref shopData))
                {
                    TranslateConfig.STranslateData tempISData = new TranslateConfig.STranslateData();

                    TranslateConfig.GetInstance().GetTranslateConfigByID(shopData.Introduce, ref tempISData);
                    ShowPropIntroduceText(tempISData.Content);
                }

            }

        }

      

    }

    /// <summary>
    /// Later checks overwrite earlier ones, so the points text wins over the yuan text, which wins
    /// over the bare gold amount. If all three are 0, the result is an empty string.
    /// </summary>
    private string GetMoney(HeroConfig.SHeroData heroData)
    {
        string typeDesc = string.Empty;
        if (heroData.GlodSpend != 0)
        {
            typeDesc = heroData.GlodSpend.ToString();
        }
        if (heroData.RmbSpend != 0)
        {
            typeDesc = heroData.RmbSpend + "元";
        }
        if (heroData.Number != 0)
        {
            typeDesc = heroData.Number + "积分";
        }
        return typeDesc;
    }

}
