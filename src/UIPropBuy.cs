/*
 * Maps the prop screen's button names onto the free-death menu: ClickType parses the name into
 * DefineButtonName.UIProp_Btn and forwards buy or skip as the matching UIFreeDie_Btn name to
 * UIFreeDieMenu.ClickType.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public partial class UIPropBuy : MonoBehaviour 
{
    public static UIPropBuy instance;
	// Use this for initialization
	void Awake () 
    {
        instance = this;
	}
	
    void Start()
    {

    }
	void Update () 
    {
	
	}

    /// <summary>
    /// 二级道具
    /// </summary>
    /// <param name="tempType"></param>
    public void ClickType(string tempType)
    {
        DefineButtonName.UIProp_Btn curBtn = DefineButtonName.UIProp_Btn.Button_goumai;
        // Enum.Parse throws on a name outside UIProp_Btn; any member other than buy and skip falls
        // through the switch with no action.
        curBtn = (DefineButtonName.UIProp_Btn)Enum.Parse(typeof(DefineButtonName.UIProp_Btn), tempType);
        switch (curBtn)
        {
            case DefineButtonName.UIProp_Btn.Button_goumai:
                BuyClick();
                break;
            case DefineButtonName.UIProp_Btn.Button_tiaoguo:
                SkipClick();
                break;
        }
    }

    //购买：交给免死护盾界面的购买/使用
    void BuyClick()
    {
        UIFreeDieMenu.instance.ClickType(DefineButtonName.UIFreeDie_Btn.Button_xuanze.ToString());
    }

    //跳过：交给免死护盾界面的跳过
    void SkipClick()
    {
        UIFreeDieMenu.instance.ClickType(DefineButtonName.UIFreeDie_Btn.Button_tiaoguo.ToString());
    }
}
