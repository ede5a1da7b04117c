/*
 * Drives a menu button that passes each submit to UIExistMenu and then returns keyboard or
 * controller focus to a button on whichever screen GlobalData.curType names. On enable it takes
 * the current EventSystem and selects firstBtnObj. Selecting lights the child effect_anniu01 and
 * plays the change sound, and deselecting or submitting turns it off. Focus is returned through
 * the target screen's SetSelectObj, which relies on that component having already stored its own
 * EventSystem.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DefineButtonName;
public class BtnExistEvent : MonoBehaviour, ISubmitHandler, ISelectHandler, IDeselectHandler
{
    private EventSystem system;
    public GameObject firstBtnObj;

    void OnEnable()
    {
        system = EventSystem.current;
        // Passing a fresh BaseEventData makes the EventSystem send OnDeselect to the previous
        // selection and OnSelect to firstBtnObj, so the highlight and change sound follow the new
        // focus.
        system.SetSelectedGameObject(firstBtnObj, new BaseEventData(system));
    }
    public void OnSubmit(BaseEventData eventData)
    {
        // UIExistMenu.ClickType acts on the submitted object's name, so renaming a button in the
        // scene changes what it does.
        string str = eventData.selectedObject.name;
        UIExistMenu.instance.ClickType(str);
        transform.Find("effect_anniu01").gameObject.SetActive(false);
        SoundManager.instance.PlaySound("prefab/music/Confirm");

        // Only the listed screen types get focus back, and UIGame and UIMain share the main menu's
        // Button_chuzheng as their target; any other curType leaves focus wherever ClickType put
        // it.
        switch (GlobalData.curType)
        {
            case UIType.UIGame:
            case UIType.UIMain:
                BtnMainMenuClickEvent main_btn = UIManager.instance.UIMain.transform.Find("Panel_kaishi").Find("Button_chuzheng").GetComponent<BtnMainMenuClickEvent>();
                        main_btn.SetSelectObj();
                break;
            case UIType.UIRole:
                // On the role screen the first child of UIRoleHint may still be showing, so it is
                // hidden before focus returns to Button_kaizhan.
                if (UIManager.instance.UIRoleHint.transform.GetChild(0).gameObject.activeInHierarchy)
                {
                    UIManager.instance.UIRoleHint.transform.GetChild(0).gameObject.SetActive(false);
                }
                BtnRoleEvent role_btn = UIManager.instance.UIRole.transform.Find("Panel_jiaose/Button_kaizhan").GetComponent<BtnRoleEvent>();
                role_btn.SetSelectObj();
                break;
            case UIType.UIFreeDeath:
                BtnFreeDieEvent free_btn = UIManager.instance.UIFreeDeath.transform.Find("Panel_miansi/Button_xuanze").GetComponent<BtnFreeDieEvent>();
                free_btn.SetSelectObj();
                break;
            case UIType.UIDeath:
                BtnDeathEvent death_btn = UIManager.instance.UIDeath.transform.Find("Panel_tishi_zhenwang/Button_xuanze").GetComponent<BtnDeathEvent>();
                death_btn.SetSelectObj();
                break;
            case UIType.UIBalance:
                BtnBalanceEvent balance_btn;
                // The balance result picks the target: a success focuses Button_kaizhan and a
                // failure focuses Button_guanbi, both under Panel_cs.
                if (UIBalanceMenu.instance.IsSuccess)
                {
                    balance_btn = UIManager.instance.UIBalance.transform.Find("Panel_cs/Button_kaizhan").GetComponent<BtnBalanceEvent>();
                    
                }
                else
                {
                    balance_btn = UIManager.instance.UIBalance.transform.Find("Panel_cs/Button_guanbi").GetComponent<BtnBalanceEvent>();
                }
                balance_btn.SetSelectObj();
                break;
            case UIType.UIHelp:
                BtnHelpEvent help_btn = UIManager.instance.UIHelp.transform.Find("Panel_bangzhu/Scroll View/Viewport/Content/Image1").GetComponent<BtnHelpEvent>();
                        help_btn.SetSelectObj();
                break;
            case UIType.UIShop:
                
                // Same handling as the role screen: the UIRoleHint child is closed before focus
                // goes to the shop's Button_jiaose.
                if (UIManager.instance.UIRoleHint.transform.GetChild(0).gameObject.activeInHierarchy)
                {
                    UIManager.instance.UIRoleHint.transform.GetChild(0).gameObject.SetActive(false);
                }
                BtnShopEvent shop_btn = UIManager.instance.UIShop.transform.Find("Panel_shangcheng/Button_jiaose").GetComponent<BtnShopEvent>();
                shop_btn.SetSelectObj();
                break;
        }

    }

    public void OnSelect(BaseEventData eventData)
    {
        SoundManager.instance.PlaySound("prefab/music/Change");
        transform.Find("effect_anniu01").gameObject.SetActive(true);
    }
    public void OnDeselect(BaseEventData eventData)
    {
        transform.Find("effect_anniu01").gameObject.SetActive(false);
    }

    /// <summary>
    /// Turns the highlight off without an event, with the same effect as OnDeselect but needing no
    /// event data.
    /// </summary>
    public void OnDis()
    {
        transform.Find("effect_anniu01").gameObject.SetActive(false);
    }
}
