/*
 * OK button of the shop hint popup. Submitting closes the popup through UIShopHintMenu.ClickOK,
 * hides the highlight and gives focus back to a fixed button in the menu named by
 * GlobalData.curType. It then replaces UIRoleHintMenu's pending shop record with a new SShopData.
 * Select and deselect toggle the effect_anniu01 child.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class BtnShopHintEvent : MonoBehaviour,ISubmitHandler, ISelectHandler, IDeselectHandler
{
    EventSystem system;
    public GameObject firstBtnObj;
    void OnEnable()
    {
        system = EventSystem.current;
        system.SetSelectedGameObject(firstBtnObj, new BaseEventData(system));
    }

    public void SetSelectObj()
    {
        system.SetSelectedGameObject(firstBtnObj, new BaseEventData(system));
    }


    public void OnSubmit(BaseEventData eventData)
    {
        UIShopHintMenu.instance.ClickOK();
        SoundManager.instance.PlaySound("prefab/music/Confirm");
        transform.Find("effect_anniu01").gameObject.SetActive(false);
        // Only the shop, role and main menus are handled here; for any other type, this method
        // does not move focus.
        switch (GlobalData.curType)
        {            
            case UIType.UIShop:
                // The button is found by path on each submit, so renaming Panel_shangcheng or
                // Button_jiaose makes Find return null and this line throw.
                BtnShopEvent shop_btn = UIManager.instance.UIShop.transform.Find("Panel_shangcheng/Button_jiaose").GetComponent<BtnShopEvent>();
                shop_btn.SetSelectObj();
                break;
            case UIType.UIRole:
                BtnRoleEvent role_btn = UIManager.instance.UIRole.transform.Find("Panel_jiaose/Button_kaizhan").GetComponent<BtnRoleEvent>();
                role_btn.SetSelectObj();
                break;
            case UIType.UIMain:
                BtnMainMenuClickEvent main_btn = UIManager.instance.UIMain.transform.Find("Panel_kaishi").Find("Button_chuzheng").GetComponent<BtnMainMenuClickEvent>();
                main_btn.SetSelectObj();
                break;
        }
        
        UIRoleHintMenu.instance.shopdata = new ShopConfig.SShopData();
    }

    public void OnSelect(BaseEventData eventData)
    {
        transform.Find("effect_anniu01").gameObject.SetActive(true);
    }

    public void OnDeselect(BaseEventData eventData)
    {
        transform.Find("effect_anniu01").gameObject.SetActive(false);
    }


}
