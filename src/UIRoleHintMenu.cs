/*
 * Shows a single purchase or unlock prompt for a hero or a shop item, then applies the player's
 * choice. ShowPanel stores the hero or shop record and a route flag, shows the coin, cash or score
 * sub-panel, and sets `type` to match. ClickType sends button presses to a buy, unlock or back
 * handler, chosen by the route flag and `type`. Coin and score purchases change GlobalData at
 * once. Cash purchases go through the Android activity's pay method and finish in the public
 * CallBack_* methods, which read the `data` or `shopdata` stored by ShowPanel.
 */
using UnityEngine;
using UnityEngine.UI;

//角色提示菜单
public class UIRoleHintMenu : MonoBehaviour {

	/// <summary>
	/// Set in Awake, so it refers to the most recently awakened instance; other menus reach this
	/// prompt through it.
	/// </summary>
	public static UIRoleHintMenu instance;

	//------------------金币------------------//
	private Transform panel_jinbi;
	/// <summary>
	/// These references are filled in Start by Find on fixed child paths, so renaming those
	/// children in the scene breaks Start with a null reference.
	/// </summary>
	private Text myCointext;
	private Text costCointext;
	private Text costCoinBuZutext;
	private Text coinText_goumai;
	private Image jinbi_rolePic;

	//------------------人民币----------------//
	private Transform panel_rmb;
	private Text rmbtext;
	private Text rmbText_goumai;
	private Image rmb_rolePic;

	//------------------积分------------------//
	private Transform panel_jifen;
	private Text highScoreText;
	private Text needScoreText;
	private Text needScoreBuZuText;
	private Image jifen_rolePic;

	//------------------解锁------------------//
	private Transform panel_jiesuo;

	//------------------跳转按钮-------------//
	private Transform btn_goumai;
	private Transform btn_guanbi;
	private Transform btn_jiesuo;



	/// <summary>
	/// Hero record from the last ShowPanel call that took the hero branch; buy, unlock, back and
	/// callback code all read HeroID, NameID, Res and prices from it.
	/// </summary>
	public HeroConfig.SHeroData data;
	/// <summary>
	/// Shop item record from the last prop ShowPanel call; an ID of 0 means no prop is pending, and
	/// ClickBuy_Shop and ClickBack branch on that.
	/// </summary>
	public ShopConfig.SShopData shopdata;
	/// <summary>
	/// Payment kind chosen by ShowPanel: 0 none, 1 coin, 2 cash, 3 score. It also picks which
	/// picture LoadRolePic or LoadPropPic sets.
	/// </summary>
	private int type;
	/// <summary>
	/// 1 when opened from the role-choose menu, 2 from the shop, 0 after CloseHintMenu; any value
	/// other than 1 sends the buy button to ClickBuy_Shop.
	/// </summary>
	private int openedFrom;

	/// <summary>
	/// Awake runs before any Start, so other scripts can reach `instance` in their own Start.
	/// </summary>
	private void Awake()
	{
		instance = this;
	}
	// Use this for initialization
	void Start () {
		// All lookups happen once here, so ShowPanel must not be called before this Start has run,
		// or the panel fields are still null.
		panel_jinbi = this.transform.Find("Panel_jiaosetishi/Panel_jinbigoumai");
		myCointext = panel_jinbi.Find("Image/Text_jinbi").GetComponent<Text>();
		costCointext = panel_jinbi.Find("Text_goumai/Text_zu").GetComponent<Text>();
		costCoinBuZutext = panel_jinbi.Find("Text_goumai/Text_buzu").GetComponent<Text>();
		coinText_goumai = panel_jinbi.Find("Text_goumai/Text").GetComponent<Text>();
		jinbi_rolePic = panel_jinbi.Find("Image_jiaose").GetComponent<Image>();

		panel_rmb = this.transform.Find("Panel_jiaosetishi/Panel_rmbgoumai");
		rmbtext = panel_rmb.Find("Text_goumai/Text_bi").GetComponent<Text>();
		rmbText_goumai = panel_rmb.Find("Text_goumai/Text").GetComponent<Text>();
		rmb_rolePic = panel_rmb.Find("Image_jiaose").GetComponent<Image>();

		panel_jifen = this.transform.Find("Panel_jiaosetishi/Panel_jifenduihua");
		highScoreText = panel_jifen.Find("Text_jifen/Text_jifen").GetComponent<Text>();
		needScoreText = panel_jifen.Find("Text_jisuo/Text_zu").GetComponent<Text>();
		needScoreBuZuText = panel_jifen.Find("Text_jisuo/Text_buzu").GetComponent<Text>();
		jifen_rolePic = panel_jifen.Find("Image_jiaose").GetComponent<Image>();

		panel_jiesuo = this.transform.Find("Panel_jiaosetishi/Panel_jiesuo");

		btn_goumai = this.transform.Find("Panel_jiaosetishi/Button_goumai");
		btn_guanbi = this.transform.Find("Panel_jiaosetishi/Button_guanbi");
		btn_jiesuo = this.transform.Find("Panel_jiaosetishi/Button_jiesuo");

	}
	
	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// Maps a button's name string to the matching handler; the buy button splits by route, and the
	/// back and unlock buttons go to a single handler each.
	/// </summary>
	public void ClickType(string tempType)
	{
		DefineButtonName.UIRoleHint_Btn btnType = DefineButtonName.UIRoleHint_Btn.Button_goumai;
		// Enum.Parse throws if tempType is not exactly a member name of UIRoleHint_Btn, so the
		// string must match the button names; the initial value on the previous line is always
		// overwritten.
		btnType = (DefineButtonName.UIRoleHint_Btn)System.Enum.Parse(typeof(DefineButtonName.UIRoleHint_Btn), tempType);
		switch(btnType)
		{
			case DefineButtonName.UIRoleHint_Btn.Button_goumai:
				if(openedFrom == 1)
				{
					ClickBuy();
				}
				else
				{
					ClickBuy_Shop();
				}
				break;
			case DefineButtonName.UIRoleHint_Btn.Button_guanbi:
				ClickBack();
				break;
			case DefineButtonName.UIRoleHint_Btn.Button_jiesuo:
				ClickJieSuo();
				break;
		}
	}

	//从商店购买
	private void ClickBuy_Shop(){
		// A nonzero shop ID means a prop was shown from the shop; otherwise the prompt is about a
		// hero opened from the shop.
		if(shopdata.ID != 0){
			//金币道具
			if(type == 1){
				// The check and the subtraction use the same cast, so the balance cannot go below
				// zero here; e.g. 1200 coins and a price of 500 leave 700, and the shield count
				// rises by Num.
				if(GlobalData.totalCoin >= (int)shopdata.Gold){
					GlobalData.totalCoin -= (int)shopdata.Gold;
					GlobalData.totalShield += (int)shopdata.Num;
					UIMainMenu.instance.SetCoinNum(GlobalData.totalCoin);
					UIMainMenu.instance.SetShieldNum(GlobalData.totalShield);
					TranslateConfig.STranslateData tran = new TranslateConfig.STranslateData();
					// The reward popup appears only when the name lookup succeeds, but the
					// purchase is already applied either way.
					if(TranslateConfig.GetInstance().GetTranslateConfigByID(shopdata.NameID, ref tran)){
            			UIShopHintMenu.instance.ShowInfo(shopdata.Res,tran.Content + "*" + shopdata.Num,0);
        			}
					CloseHintMenu();
				}
				else{
					UIManager.instance.ShowHint("需要获得足够的金币才可以兑换该礼包");
					CloseHintMenu();
				}
			}

			//人民币道具
			if(type == 2){
				// Only shop IDs 2 and 3 have a cash flow; any other ID with type 2 does nothing,
				// and the prompt stays open.
				switch(shopdata.ID)
				{
					case 2:
						BuyShieldFromShop();
						break;
					case 3:
						BuyCoinsFromShop();
						break;
				}
			}
		}
		else{
			//金币购买
			if(type == 1){
				// Same coin rule as in ClickBuy, plus DisMask so the shop list shows the hero as
				// owned; the popup passes 0 where the role-menu paths pass 1.
				if(GlobalData.totalCoin >= (int)data.GlodSpend){
					GlobalData.totalCoin -= (int)data.GlodSpend;
					UIMainMenu.instance.SetCoinNum(GlobalData.totalCoin);
					// Writes 0 under the key "player" plus the HeroID (HeroID 5 gives "player5");
					// every successful unlock path in this class makes the same write.
					PlayerPrefs.SetInt("player"+data.HeroID, 0);
					UIShopMenu.instance.DisMask((int)data.HeroID);

					TranslateConfig.STranslateData tran = new TranslateConfig.STranslateData();
					AvatarConfig.SAvatarData avatar = new AvatarConfig.SAvatarData();
					if(TranslateConfig.GetInstance().GetTranslateConfigByID(data.NameID, ref tran) &&
						AvatarConfig.GetInstance().GetAvatarConfigByID(data.Res, ref avatar)){
            			UIShopHintMenu.instance.ShowInfo(avatar.HeadImage,tran.Content,0);
        			}
					CloseHintMenu();
				}
				else{
					UIManager.instance.ShowHint("需要获得足够的金币才可以解锁角色");
					CloseHintMenu();
				}
			}

			//人民币购买
			if(type == 2){
				
				// Starts a cash purchase tagged "_shop", so the result should arrive in
				// CallBack_Success_shop or CallBack_Fail_shop; the prompt closes right away
				// without waiting for the result.
				BuyFromRole(data.HeroID,"_shop");
				CloseHintMenu();
			}
		}	
	}
 
	/// <summary>
	/// Passes the string arguments unchanged to the current activity's pay method; only the Android
	/// player supplies UnityPlayer.currentActivity.
	/// </summary>
	private void BuyShieldFromShop(){
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");  
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");  
        jo.Call("pay","Panel_jiaosetishi_Parent","_shield","3","护盾礼包","4","购买护盾礼包5个");
	}

	/// <summary>
	/// Adds shopdata.Num shields, so shopdata must still hold the shield item when this runs;
	/// CloseHintMenu does not clear it, only ClickBack does.
	/// </summary>
	public void CallBack_Success_shield(string str)
	{
		NetHttp.HttpClient.LogRecharge("buyShieldFromShop_Success","4");
		GlobalData.totalShield += (int)shopdata.Num;
		UIMainMenu.instance.SetShieldNum(GlobalData.totalShield);
		TranslateConfig.STranslateData tran = new TranslateConfig.STranslateData();
		if(TranslateConfig.GetInstance().GetTranslateConfigByID(shopdata.NameID, ref tran)){
			UIShopHintMenu.instance.ShowInfo(shopdata.Res,tran.Content + "*" + shopdata.Num,0);
		}
		CloseHintMenu();
	}
	/// <summary>
	/// Logs the failure with the same amount tag as the success path, then closes the prompt before
	/// showing the hint.
	/// </summary>
	public void CallBack_Fail_shield(string str)
	{
		NetHttp.HttpClient.LogRecharge("buyShieldFromShop_Fail","4");
		CloseHintMenu();
		UIManager.instance.ShowHint("兑换失败");
	}

	/// <summary>
	/// Same pay call as BuyShieldFromShop, with the "_coins" tag paired with CallBack_Success_coins
	/// and CallBack_Fail_coins.
	/// </summary>
	private void BuyCoinsFromShop(){
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");  
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");  
        jo.Call("pay","Panel_jiaosetishi_Parent","_coins","4","金币礼包","10","购买金币礼包1000枚");
	}

	/// <summary>
	/// Adds shopdata.Num coins and refreshes the main menu count; unlike the shield success path,
	/// it does not call CloseHintMenu.
	/// </summary>
	public void CallBack_Success_coins()
	{
		NetHttp.HttpClient.LogRecharge("buyCoinsFromShop_Success","10");
		GlobalData.totalCoin += (int)shopdata.Num;
		UIMainMenu.instance.SetCoinNum(GlobalData.totalCoin);
		TranslateConfig.STranslateData tran = new TranslateConfig.STranslateData();
		if(TranslateConfig.GetInstance().GetTranslateConfigByID(shopdata.NameID, ref tran)){
			UIShopHintMenu.instance.ShowInfo(shopdata.Res,tran.Content + "*" + shopdata.Num,0);
		}
	}
	public void CallBack_Fail_coins()
	{
		NetHttp.HttpClient.LogRecharge("buyCoinsFromShop_Fail","10");
		CloseHintMenu();
		UIManager.instance.ShowHint("兑换失败");
	}

	/// <summary>
	/// Plays the unlock effect and removes the hero's mask in the role-choose menu; HeroID 0 means
	/// no hero has been stored yet, so it returns early.
	/// </summary>
	public void RoleHint()
	{
		if(data.HeroID == 0)
		{
			return;
		}
		UIManager.instance.CreateJieSuoEffect((int)data.HeroID);
       	UIRoleChooseMenu.instance.DisMask((int)data.HeroID);
	}

	//积分解锁角色
	private void ClickJieSuo(){
		// Route 1 is the role-choose menu: it unlocks without DisMask and shows the popup with 1,
		// while the shop route below also calls UIShopMenu.DisMask and passes 0.
		if(openedFrom == 1){//角色选择菜单
			// Score is only compared, never deducted; e.g. a score of 3000 against a requirement
			// of 2500 unlocks the hero and leaves the score at 3000.
			if(GlobalData.totalScore >= (int)data.Number){
				PlayerPrefs.SetInt("player"+data.HeroID, 0);
				TranslateConfig.STranslateData tran = new TranslateConfig.STranslateData();
				AvatarConfig.SAvatarData avatar = new AvatarConfig.SAvatarData();
				if(TranslateConfig.GetInstance().GetTranslateConfigByID(data.NameID, ref tran) &&
					AvatarConfig.GetInstance().GetAvatarConfigByID(data.Res, ref avatar)){
            		UIShopHintMenu.instance.ShowInfo(avatar.HeadImage,tran.Content,1);
        		}
			}
			else{
				UIManager.instance.ShowHint("达到指定的积分可以解锁角色");
			}
			// The prompt closes whether or not the unlock succeeded.
			CloseHintMenu();
		}
		else{
			if(GlobalData.totalScore >= (int)data.Number){
				PlayerPrefs.SetInt("player"+data.HeroID, 0);
				UIShopMenu.instance.DisMask((int)data.HeroID);

				TranslateConfig.STranslateData tran = new TranslateConfig.STranslateData();
				AvatarConfig.SAvatarData avatar = new AvatarConfig.SAvatarData();
				if(TranslateConfig.GetInstance().GetTranslateConfigByID(data.NameID, ref tran) &&
					AvatarConfig.GetInstance().GetAvatarConfigByID(data.Res, ref avatar)){
            		UIShopHintMenu.instance.ShowInfo(avatar.HeadImage,tran.Content,0);
        		}
			}else{
				UIManager.instance.ShowHint("达到指定的积分可以解锁角色");
			}
			CloseHintMenu();
		}
	}

	//返回
	public void ClickBack(){

		//角色选择菜单
       if(UIManager.instance.UIRole.transform.GetChild(0).gameObject.activeInHierarchy){
             // Runs when the role-choose UI's first child is active; it re-selects the hero's
             // button through BtnRoleEvent. The list index is HeroID-1, so HeroID 3 is child 2,
             // and HeroID 0 would give -1 and fail in GetChild.
             BtnRoleEvent roleEvent = UIManager.instance.UIRole.transform.Find("Panel_jiaose/Button_kaizhan").GetComponent<BtnRoleEvent>();
            GameObject roleBtnObj = UIRoleChooseMenu.instance.roleListParent_Tex.transform.GetChild((int)data.HeroID- 1).gameObject;
            roleEvent.SetSelectObj2(roleBtnObj);
        }
        //商店菜单
        else
        {
		//角色按钮
		GameObject obj;
		// In the shop, a zero shopdata.ID means a hero prompt, so the role list is used; otherwise
		// the prop list, indexed by ID-1.
		if(shopdata.ID == 0){
			obj = UIShopMenu.instance.roleListParent_Tex.transform.GetChild((int)data.HeroID- 1).gameObject;
             //回归选择item自动跳转
			BtnItemEvent itemEvent = UIManager.instance.UIShop.transform.Find("Panel_shangcheng/Panel_jiaose/Scroll View/Viewport/Content/Button0").GetComponent<BtnItemEvent>();
            itemEvent.SetSelectObj2(obj);
		}
		//道具按钮
		else{
			obj = UIShopMenu.instance.propListParent.transform.GetChild((int)shopdata.ID-1).gameObject;
			//回归选择item自动跳转
			BtnItemEvent itemEvent = UIManager.instance.UIShop.transform.Find("Panel_shangcheng/Panel_libao/Image_Scroll/Scroll View/Viewport/Content/Button0").GetComponent<BtnItemEvent>();
            itemEvent.SetSelectObj2(obj);
			// Resets shopdata so its ID becomes 0 again; until a new prop is shown, ClickBuy_Shop
			// and the next ClickBack take their hero branches.
			shopdata = new ShopConfig.SShopData();
		}
		}
		CloseHintMenu();
	}

	//购买人物
	private void ClickBuy(){
		// Role-menu purchase: type 1 pays in coins right away, and type 2 hands off to the cash
		// flow tagged "_role"; type 3 never reaches here because ShowPanel hides the buy button
		// for it.
		if(type == 1){
			if(GlobalData.totalCoin >= (int)data.GlodSpend){
				GlobalData.totalCoin -= (int)data.GlodSpend;
				UIMainMenu.instance.SetCoinNum(GlobalData.totalCoin);
				PlayerPrefs.SetInt("player"+data.HeroID, 0);

				TranslateConfig.STranslateData tran = new TranslateConfig.STranslateData();
				AvatarConfig.SAvatarData avatar = new AvatarConfig.SAvatarData();
				if(TranslateConfig.GetInstance().GetTranslateConfigByID(data.NameID, ref tran) &&
					AvatarConfig.GetInstance().GetAvatarConfigByID(data.Res, ref avatar)){
            		UIShopHintMenu.instance.ShowInfo(avatar.HeadImage,tran.Content,1);
        		}
			}
			else{
				UIManager.instance.ShowHint("需要获得足够的金币才可以解锁角色");
			}
		}
		// A cash purchase closes the prompt now, and the result arrives later in
		// CallBack_Success_role or CallBack_Fail_role.
		if(type == 2){

			BuyFromRole(data.HeroID,"_role");
		}
		CloseHintMenu();
	}
	//从角色处购买
	private void BuyFromRole(uint heroID,string type){
		// The string parameter `type` hides the int field and carries the "_role" or "_shop" tag
		// into pay. Only HeroIDs 4 to 10 have a case, so any other ID makes no call.
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");  
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");  
		switch(heroID){
			case 4:
				jo.Call("pay","Panel_jiaosetishi_Parent",type,"5","机械侠","20","购买机械侠");
				break;
			case 5:
				jo.Call("pay","Panel_jiaosetishi_Parent",type,"6","哥鹿特","20","购买哥鹿特");
				break;
			case 6:
				jo.Call("pay","Panel_jiaosetishi_Parent",type,"7","梦王其","20","购买梦王其");
				break;
			case 7:
				jo.Call("pay","Panel_jiaosetishi_Parent",type,"8","咩霸","20","购买咩霸");
				break;
			case 8:
				jo.Call("pay","Panel_jiaosetishi_Parent",type,"9","盗贼","20","购买盗贼");
				break;
			case 9:
				jo.Call("pay","Panel_jiaosetishi_Parent",type,"10","虞美人","20","购买虞美人");
				break;
			case 10:
				jo.Call("pay","Panel_jiaosetishi_Parent",type,"11","宇智波鼠由","20","购买宇智波鼠由");
				break;
		}

	}

	//从角色界面成功兑换回调
	public void CallBack_Success_role(string type)
	{
		// Reads the `data` field, so the hero stored by ShowPanel must still be current when the
		// pay result comes back.
		NetHttp.HttpClient.LogRecharge("buyHeroFromRole_Success",type);
		PlayerPrefs.SetInt("player"+data.HeroID, 0);
		TranslateConfig.STranslateData tran = new TranslateConfig.STranslateData();
		AvatarConfig.SAvatarData avatar = new AvatarConfig.SAvatarData();
		if(TranslateConfig.GetInstance().GetTranslateConfigByID(data.NameID, ref tran) &&
			AvatarConfig.GetInstance().GetAvatarConfigByID(data.Res, ref avatar)){
            UIShopHintMenu.instance.ShowInfo(avatar.HeadImage,tran.Content,1);
        }
	}
	//从角色界面失败兑换回调
	public void CallBack_Fail_role(string type)
	{
		NetHttp.HttpClient.LogRecharge("buyHeroFromRole_Fail",type);
		UIManager.instance.ShowHint("兑换失败");
	}
	//从商店界面成功兑换回调
	public void CallBack_Success_shop(string type)
	{
		NetHttp.HttpClient.LogRecharge("buyHeroFromShop_Success",type);
		PlayerPrefs.SetInt("player"+data.HeroID, 0);
		UIShopMenu.instance.DisMask((int)data.HeroID);
		TranslateConfig.STranslateData tran = new TranslateConfig.STranslateData();
		AvatarConfig.SAvatarData avatar = new AvatarConfig.SAvatarData();
		if(TranslateConfig.GetInstance().GetTranslateConfigByID(data.NameID, ref tran) &&
			AvatarConfig.GetInstance().GetAvatarConfigByID(data.Res, ref avatar)){
            UIShopHintMenu.instance.ShowInfo(avatar.HeadImage,tran.Content,0);
        }
	}
	//从商店界面失败兑换回调
	public void CallBack_Fail_shop(string type)
	{
		NetHttp.HttpClient.LogRecharge("buyHeroFromShop_Fail",type);
		UIManager.instance.ShowHint("兑换失败");
	}

	//关闭提示菜单
	private void CloseHintMenu(){
		// Hiding child 0 hides the whole prompt, and clearing openedFrom means a buy press before
		// the next ShowPanel goes to ClickBuy_Shop.
		this.transform.GetChild(0).gameObject.SetActive(false);
		openedFrom = 0;		
	}
	//显示提示菜单
	public void ShowPanel(HeroConfig.SHeroData heroData,ShopConfig.SShopData shopData, int index)
	{
		// Store the route before anything else, because ClickType and ClickJieSuo read it later.
		openedFrom = index;
		// Child 0 is the same object CloseHintMenu hides, so showing it again reopens the prompt.
		if(! this.transform.GetChild(0).gameObject.activeInHierarchy){
			this.transform.GetChild(0).gameObject.SetActive(true);
		}
		// The three price checks below run in order, and each one that matches overwrites the
		// panels and `type`, so the last nonzero price wins. For example, GlodSpend 500 with
		// Number 1000 ends with the score panel and type 3, and all zeros leave type 0.
		switch(index)
		{
			case 1:
				data = heroData;
				type = 0;

				// Unlike the shop hero branch, this one shows the coin panel's Image and
				// Text_tishi children.
				if(heroData.GlodSpend != 0){
					//金币
					panel_jinbi.gameObject.SetActive(true);
					panel_jinbi.Find("Image").gameObject.SetActive(true);
					panel_jinbi.Find("Text_tishi").gameObject.SetActive(true);
					panel_rmb.gameObject.SetActive(false);
					panel_jifen.gameObject.SetActive(false);
					panel_jiesuo.gameObject.SetActive(false);
					myCointext.text = GlobalData.totalCoin.ToString();
					coinText_goumai.text = "兑换该角色";
					if(GlobalData.totalCoin >= heroData.GlodSpend){
						costCointext.gameObject.SetActive(true);
						costCoinBuZutext.gameObject.SetActive(false);
						costCointext.text = heroData.GlodSpend.ToString();
					}
					else{
						costCointext.gameObject.SetActive(false);
						costCoinBuZutext.gameObject.SetActive(true);
						costCoinBuZutext.text = heroData.GlodSpend.ToString();
					}

					btn_goumai.gameObject.SetActive(true);
				 	btn_guanbi.gameObject.SetActive(true);
				 	btn_jiesuo.gameObject.SetActive(false);
				 	type = 1;
				}
				// The cash panel shows only the RMB price; the stored hero decides the product in
				// BuyFromRole, not this number.
				if(heroData.RmbSpend != 0){
					//人民币
					panel_jinbi.gameObject.SetActive(false);
					panel_rmb.gameObject.SetActive(true);
					panel_rmb.Find("Text_tishi").gameObject.SetActive(true);
					panel_jifen.gameObject.SetActive(false);
					panel_jiesuo.gameObject.SetActive(false);

					rmbText_goumai.text = "元兑换该角色?";
					rmbtext.text = heroData.RmbSpend.ToString();

					btn_goumai.gameObject.SetActive(true);
				 	btn_guanbi.gameObject.SetActive(true);
				 	btn_jiesuo.gameObject.SetActive(false);
				 	type = 2;
				}
				// The score panel hides both the buy and close buttons and shows only the unlock
				// button, so ClickJieSuo is the only way out, and it always closes the prompt.
				if(heroData.Number != 0){
					//积分
					panel_jinbi.gameObject.SetActive(false);
					panel_rmb.gameObject.SetActive(false);
					panel_jifen.gameObject.SetActive(true);
					panel_jiesuo.gameObject.SetActive(false);

					highScoreText.text = GlobalData.totalScore.ToString();
					if(GlobalData.totalScore >= heroData.Number){
						needScoreText.gameObject.SetActive(true);
						needScoreBuZuText.gameObject.SetActive(false);
						needScoreText.text = heroData.Number.ToString();
					}
					else{
						needScoreText.gameObject.SetActive(false);
						needScoreBuZuText.gameObject.SetActive(true);
						needScoreBuZuText.text = heroData.Number.ToString();
					}

					btn_goumai.gameObject.SetActive(false);
				 	btn_guanbi.gameObject.SetActive(false);
				 	btn_jiesuo.gameObject.SetActive(true);
					type = 3;
				}
				// With type 0 (no price set), LoadRolePic puts its fallback picture on the coin
				// panel's image.
				LoadRolePic(heroData.Res,type);
				break;
			case 2:
				// A nonzero shop ID selects the prop branch; with ID 0 the hero branch below runs,
				// and the `shopdata` field keeps whatever it held before.
				if(shopData.ID != 0){
					shopdata = shopData;
					type = 0;

					if(shopdata.Gold != 0){
						//金币
						panel_jinbi.gameObject.SetActive(true);
						// Hides the balance image and tip text that the hero coin prompt shows.
						panel_jinbi.Find("Image").gameObject.SetActive(false);
						panel_jinbi.Find("Text_tishi").gameObject.SetActive(false);
						panel_rmb.gameObject.SetActive(false);
						panel_jifen.gameObject.SetActive(false);
						panel_jiesuo.gameObject.SetActive(false);
						myCointext.text = GlobalData.totalCoin.ToString();
						TranslateConfig.STranslateData tran = new TranslateConfig.STranslateData();
						if(TranslateConfig.GetInstance().GetTranslateConfigByID(shopdata.NameID, ref tran)){
							coinText_goumai.text = "兑换" + tran.Content + "礼包?";
						}
						if(GlobalData.totalCoin >= shopdata.Gold){
							costCointext.gameObject.SetActive(true);
							costCoinBuZutext.gameObject.SetActive(false);
							costCointext.text = shopdata.Gold.ToString();
						}
						else{
							costCointext.gameObject.SetActive(false);
							costCoinBuZutext.gameObject.SetActive(true);
							costCoinBuZutext.text = shopdata.Gold.ToString();
						}

						btn_goumai.gameObject.SetActive(true);
					 	btn_guanbi.gameObject.SetActive(true);
					 	btn_jiesuo.gameObject.SetActive(false);
					 	type = 1;
					}
					if(shopdata.Rmb != 0){
						//人民币
						panel_jinbi.gameObject.SetActive(false);
						panel_rmb.gameObject.SetActive(true);
						panel_rmb.Find("Text_tishi").gameObject.SetActive(false);
						panel_jifen.gameObject.SetActive(false);
						panel_jiesuo.gameObject.SetActive(false);

						rmbtext.text = shopdata.Rmb.ToString();
						TranslateConfig.STranslateData tran = new TranslateConfig.STranslateData();
						if(TranslateConfig.GetInstance().GetTranslateConfigByID(shopdata.NameID, ref tran)){
							rmbText_goumai.text = "元兑换" + tran.Content + "礼包?";
						}
						

						btn_goumai.gameObject.SetActive(true);
					 	btn_guanbi.gameObject.SetActive(true);
					 	btn_jiesuo.gameObject.SetActive(false);
					 	type = 2;
					}
					// LoadPropPic sets a picture only for types 1 and 2, so an item with neither
					// price keeps its old sprite.
					LoadPropPic(shopdata.ID,type);
				}
				else{
					// Hero prompt opened from the shop; it matches the route 1 branch except that
					// it hides the coin panel's Image child.
					data = heroData;
					type = 0;
					if(heroData.GlodSpend != 0){
						//金币
						panel_jinbi.gameObject.SetActive(true);
						panel_jinbi.Find("Image").gameObject.SetActive(false);
						panel_jinbi.Find("Text_tishi").gameObject.SetActive(true);
						panel_rmb.gameObject.SetActive(false);
						panel_jifen.gameObject.SetActive(false);
						panel_jiesuo.gameObject.SetActive(false);
						myCointext.text = GlobalData.totalCoin.ToString();
						coinText_goumai.text = "兑换该角色";
						if(GlobalData.totalCoin >= heroData.GlodSpend){
							costCointext.gameObject.SetActive(true);
							costCoinBuZutext.gameObject.SetActive(false);
							costCointext.text = heroData.GlodSpend.ToString();
						}
						else{
							costCointext.gameObject.SetActive(false);
							costCoinBuZutext.gameObject.SetActive(true);
							costCoinBuZutext.text = heroData.GlodSpend.ToString();
						}

						btn_goumai.gameObject.SetActive(true);
					 	btn_guanbi.gameObject.SetActive(true);
					 	btn_jiesuo.gameObject.SetActive(false);
					 	type = 1;
					}
					if(heroData.RmbSpend != 0){
						//人民币
						panel_jinbi.gameObject.SetActive(false);
						panel_rmb.gameObject.SetActive(true);
						panel_jifen.gameObject.SetActive(false);
						panel_jiesuo.gameObject.SetActive(false);
						panel_rmb.Find("Text_tishi").gameObject.SetActive(true);

						rmbText_goumai.text = "元兑换该角色?";
						rmbtext.text = heroData.RmbSpend.ToString();

						btn_goumai.gameObject.SetActive(true);
					 	btn_guanbi.gameObject.SetActive(true);
					 	btn_jiesuo.gameObject.SetActive(false);
					 	type = 2;
					}
					if(heroData.Number != 0){
						//积分
						panel_jinbi.gameObject.SetActive(false);
						panel_rmb.gameObject.SetActive(false);
						panel_jifen.gameObject.SetActive(true);
						panel_jiesuo.gameObject.SetActive(false);

						highScoreText.text = GlobalData.totalScore.ToString();
						if(GlobalData.totalScore >= heroData.Number){
							needScoreText.gameObject.SetActive(true);
							needScoreBuZuText.gameObject.SetActive(false);
							needScoreText.text = heroData.Number.ToString();
						}
						else{
							needScoreText.gameObject.SetActive(false);
							needScoreBuZuText.gameObject.SetActive(true);
							needScoreBuZuText.text = heroData.Number.ToString();
						}

						btn_goumai.gameObject.SetActive(false);
					 	btn_guanbi.gameObject.SetActive(false);
					 	btn_jiesuo.gameObject.SetActive(true);
						type = 3;
					}
					// The hero's Res field is used as the avatar ID for LoadRolePic, and the same
					// Res goes to GetAvatarConfigByID in the buy paths.
					LoadRolePic(heroData.Res,type);
				}
				break;
		}
	}

	//加载道具图片
	private void LoadPropPic(uint iD,int type){
		// Looks up the item again by ID and uses its Res as a Resources path; if the lookup fails,
		// no sprite changes.
		ShopConfig.SShopData data = new ShopConfig.SShopData();
		// This local `data` hides the hero field of the same name; it is used only for the picture
		// path.
		if(ShopConfig.GetInstance().GetShopConfigByID(iD, ref data)){
			switch(type){
				case 1:
					jinbi_rolePic.sprite = Resources.Load<Sprite>(data.Res);
					break;
				case 2:
					rmb_rolePic.sprite = Resources.Load<Sprite>(data.Res);
					break;
			}
		}
		
	}

	//加载角色图片
	private void LoadRolePic(uint id,int type){
		// Finds the avatar by ID and loads its HeadImage sprite into the panel chosen by `type`;
		// if the lookup fails, nothing changes.
		AvatarConfig.SAvatarData data = new AvatarConfig.SAvatarData();
		if(AvatarConfig.GetInstance().GetAvatarConfigByID(id, ref data)){
			switch(type){
				case 1:
					jinbi_rolePic.sprite = Resources.Load<Sprite>(data.HeadImage);
					break;
				case 2:
					rmb_rolePic.sprite = Resources.Load<Sprite>(data.HeadImage);
					break;
				case 3:
					jifen_rolePic.sprite = Resources.Load<Sprite>(data.HeadImage);
					break;
				// Type 0 or any other value falls back to a fixed sprite path, shown on the coin
				// panel's image.
				default:
					jinbi_rolePic.sprite = Resources.Load<Sprite>("prefab/role_image/wuming");
					break;
			}
		}
		
	}
}
