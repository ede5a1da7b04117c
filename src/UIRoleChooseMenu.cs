/*
 * Runs the role selection screen. Start caches the text, model and list objects; SelectType reacts
 * to focus moving along the role list by loading that hero's config and showing its name,
 * description and model; and ClickType either starts the game with the last loaded hero or returns
 * to the main menu. ShowPlayerLock seeds and applies per-role lock flags kept in PlayerPrefs, and
 * DisMask removes a mask after a delay. Role list child i stands for hero ID i + 1 throughout.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System;
using System.Text.RegularExpressions;

public class UIRoleChooseMenu : MonoBehaviour 
{
    public static UIRoleChooseMenu instance;
    private Text RoleIntroduceText;
    private Text RoleNameText;
    private GameObject leftBtnHint;
    private GameObject rightBtnHint;
    private GameObject roleListParent;
    public GameObject roleListParent_Tex;
    private Transform roleTra;

    /// <summary>
    /// Holds the last hero loaded by SelectType; its Res stays 0 until a load succeeds, and
    /// ClickStartFight ignores a start while it is 0.
    /// </summary>
    private HeroConfig.SHeroData heroData;
    private bool isHeroData;
    /// <summary>
    /// Numeric suffix of the last selected name; a later name without digits reuses it.
    /// </summary>
    private int index;

	void Awake () 
    {
        instance = this;        
	}

    void OnEnable()
    {

    }

	void Start () 
    {
        heroData = new HeroConfig.SHeroData();

        roleTra=transform.Find("Panel_jiaose");
        
        RoleIntroduceText = roleTra.Find("Image_miaoshu").Find("Image").Find("Text (1)").GetComponent<Text>();
        RoleNameText = roleTra.Find("jiaosemingcheng").Find("Text (3)").GetComponent<Text>();

        roleListParent = roleTra.Find("panel_jiaose").Find("roleList").transform.gameObject;
        roleListParent_Tex = roleTra.Find("Image_renwuxuanze").Find("Scroll View").Find("Viewport").Find("Content").gameObject;

        leftBtnHint = roleTra.Find("Image_renwuxuanze").Find("Button_r").gameObject;
        rightBtnHint = roleTra.Find("Image_renwuxuanze").Find("Button_l").gameObject;
	}
    /// <summary>
    /// 显示解锁人物
    /// </summary>
   public void ShowPlayerLock()
    {
        Dictionary<uint, HeroConfig.SHeroData> dic = HeroConfig.GetInstance().GetDic();
       // On the first run, each playerN key is seeded from the hero's Open config value, and first
       // is set to a nonzero marker so seeding is skipped afterwards.
       if(PlayerPrefs.GetInt("first",0)==0)
       {
          for(int i=0;i<dic.Count;i++) 
          {
              // Hero IDs must run from 1 to Count without gaps, because dic is indexed by i + 1.
              roleListParent_Tex.transform.GetChild(i).Find("mask").gameObject.SetActive(dic[(uint)i+1].Open==1);
              PlayerPrefs.SetInt("player"+(i+1).ToString(), (Int32)dic[(uint)i+1].Open);
          }
           PlayerPrefs.SetInt("first",12);
       }

       for (int i = 0; i < dic.Count; i++)
       {
           // A stored value of 1 shows the mask, while a missing key reads as 0 and hides it.
           // ClickStartFight reads the same key: 0 goes to the voice hint, and any other value
           // opens the role hint.
           roleListParent_Tex.transform.GetChild(i).Find("mask").gameObject.SetActive(PlayerPrefs.GetInt("player" + (i + 1).ToString()) == 1);
           HeroConfig.SHeroData data = new HeroConfig.SHeroData();
           AvatarConfig.SAvatarData avatar = new AvatarConfig.SAvatarData();
            if (HeroConfig.GetInstance().GetHeroConfigByID((uint)i + 1, ref data))
            {
                if (AvatarConfig.GetInstance().GetAvatarConfigByID(data.Res, ref avatar))
                {
                    roleListParent_Tex.transform.GetChild(i).Find("Image").GetComponent<Image>().sprite = Resources.Load<Sprite>(avatar.HeadImage);
                }
                // && binds tighter than ||, so the mask text appears when coins reach a nonzero
                // gold cost or the score reaches a nonzero requirement: GlodSpend 500 with 600
                // coins qualifies, and a GlodSpend of 0 never does.
                if (GlobalData.totalCoin >= data.GlodSpend&&data.GlodSpend!=0 || GlobalData.totalScore >= data.Number&&data.Number!=0)
                {
                    roleListParent_Tex.transform.GetChild(i).Find("mask").Find("Text").gameObject.SetActive(true);
                }
            }
       }
    }

   public void DisMask(int num)
   {
       StartCoroutine(DisMaskYield(num));
   }

   /// <summary>
   /// Waits one second before hiding the mask of role num (child num - 1); the coroutine stops if
   /// this object is deactivated first.
   /// </summary>
   IEnumerator DisMaskYield(int num)
   {
       yield return new WaitForSeconds(1f);
       roleListParent_Tex.transform.GetChild(num-1).Find("mask").gameObject.SetActive(false);
   }

    /// <summary>
    /// 显示描述文本
    /// </summary>
    /// <param name="text"></param>
    private void ShowRoleIntroduceText(string text)
    {
        RoleIntroduceText.text = text;
    }
    /// <summary>
    /// 显示名称文本
    /// </summary>
    /// <param name="text"></param>
    private void ShowRoleNameText(string text)
    {
        RoleNameText.text = text;
    }

    public void ClickType(string tempType)
    {
        // Names without an underscore, such as numbered role buttons, start the fight directly;
        // only names with an underscore are parsed as UIRole_Btn.
        if(!tempType.Contains("_"))
        {
            ClickStartFight();
            return;
        }
        DefineButtonName.UIRole_Btn curBtn = DefineButtonName.UIRole_Btn.Button_fanhui;
        curBtn = (DefineButtonName.UIRole_Btn)Enum.Parse(typeof(DefineButtonName.UIRole_Btn), tempType);
        switch (curBtn)
        {
            case DefineButtonName.UIRole_Btn.Button_kaizhan:
                ClickStartFight();
                break;
            case DefineButtonName.UIRole_Btn.Button_fanhui:
                ClickBack();
                break;
            default:
                break;
        }
    }

    private void ClickBack()
    {
        UIManager.instance.ShowOrHideUI(UIType.UIMain, UIType.UIRole, true);
        BtnMainMenuClickEvent btn=UIManager.instance.UIMain.transform.Find("Panel_kaishi").Find("Button_chuzheng").GetComponent<BtnMainMenuClickEvent>();
        btn.SetSelectObj();
    }

    /// <summary>
    /// 地图人物数据传输，开始游戏
    /// </summary>
    void ClickStartFight()
    {
        if (heroData.Res != 0)
        {
            GlobalData.mapID = 1;
            GlobalData.roleID = heroData.HeroID;
            Debug.Log("mapid: " + GlobalData.mapID);
            Debug.Log("roleid: " + GlobalData.roleID);
            // A playerN value of 0 switches to the voice hint screen and plays a random voice; any
            // other value opens the role hint with type 1 and an empty shop entry.
            if (PlayerPrefs.GetInt("player" + GlobalData.roleID.ToString()) == 0)
            {
                UIManager.instance.ShowOrHideUI(UIType.UIVoiceHint,UIType.UIRole,true);
                UIManager.instance.SetRandomVoice();
               
            }
            else
            {
                UIManager.instance.ShowRoleHint(heroData, new ShopConfig.SShopData(), 1);
            }

        }
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="type">type为选择的组件名字，0，1，2，3，4，5</param>
    public void SelectType(string type)
    {
        // Keeps only digits: Button3 becomes 3, giving child index 3 and hero ID 4. A name with no
        // digits leaves tempType empty.
        string tempType = Regex.Replace(type, @"[^0-9]+", String.Empty);
        if(tempType!=string.Empty)
        index= Int32.Parse(tempType);
        string nameRes = string.Empty;
        if (tempType == string.Empty||tempType==null)
        {
            // With no digits, the button at the previously stored index is made non-interactable
            // instead of a hero being loaded.
            roleListParent_Tex.transform.GetChild(index).GetComponent<Button>().interactable = false;
        }
        else
        {
            for (int i = 0; i < roleListParent_Tex.transform.childCount; i++)
            {
                roleListParent_Tex.transform.GetChild(i).GetComponent<Button>().interactable = true;
            }

            // Index 0 hides leftBtnHint and index 10 hides rightBtnHint; any other index shows
            // both.
            if (Int32.Parse(tempType) == 0)
            {
                leftBtnHint.SetActive(false);
                rightBtnHint.SetActive(true);
            }
            else if (Int32.Parse(tempType) == 10)
            {
                leftBtnHint.SetActive(true);
                rightBtnHint.SetActive(false);
            }
            else
            {
                leftBtnHint.SetActive(true);
                rightBtnHint.SetActive(true);
            }

            isHeroData = HeroConfig.GetInstance().GetHeroConfigByID((uint)(Int32.Parse(tempType) + 1), ref heroData);
            if (isHeroData)
            {
                TranslateConfig.STranslateData dataName = new TranslateConfig.STranslateData();
                TranslateConfig.STranslateData dataIntroduce = new TranslateConfig.STranslateData();
                AvatarConfig.SAvatarData data = new AvatarConfig.SAvatarData();

                TranslateConfig.GetInstance().GetTranslateConfigByID(heroData.NameID, ref dataName);
                TranslateConfig.GetInstance().GetTranslateConfigByID(heroData.Introduce, ref dataIntroduce);
                AvatarConfig.GetInstance().GetAvatarConfigByID(heroData.Res, ref data);


                ShowRoleNameText(dataName.Content);
                ShowRoleIntroduceText(dataIntroduce.Content);
                string str = data.Res;
                // Takes the text after the last slash of the avatar path, so a/b/c gives c; with
                // no slash, LastIndexOf returns -1 and the whole path is kept. A child of
                // roleListParent with that name must exist, or Find returns null.
                nameRes = str.Substring(str.LastIndexOf("/") + 1);
                for (int i = 0; i < roleListParent.transform.childCount; i++)
                {
                    roleListParent.transform.GetChild(i).gameObject.SetActive(false);

                }
                roleListParent.transform.Find(nameRes).gameObject.SetActive(true);
            }
        }

    }
}
