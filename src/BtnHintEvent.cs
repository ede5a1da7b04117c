/*
 * Confirm button for the hint shown by UIHintMenu. Submitting first returns focus to the screen
 * recorded in GlobalData.curType, then hides the hint through UIHintMenu.BtnClickOk and plays the
 * confirm sound. On the role and shop screens it refocuses the entry the hint concerned, read from
 * UIRoleHintMenu and UIShopMenu data, instead of a fixed first button. Selection toggles the
 * effect_anniu01 highlight without a sound.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class BtnHintEvent : MonoBehaviour, ISubmitHandler, ISelectHandler, IDeselectHandler
{
    private EventSystem system;
    public GameObject firstBtnObj;

    // Use this for initialization
    void Start()
    {

    }

    void OnEnable()
    {
        system = EventSystem.current;
        system.SetSelectedGameObject(firstBtnObj, new BaseEventData(system));
    }

    public void OnSubmit(BaseEventData eventData)
    {
        switch (GlobalData.curType)
        {
            case UIType.UIMain:
                BtnMainMenuClickEvent main_btn = UIManager.instance.UIMain.transform.Find("Panel_kaishi").Find("Button_chuzheng").GetComponent<BtnMainMenuClickEvent>();
                main_btn.SetSelectObj();
                break;
            case UIType.UIRole:
                // Hero IDs start at 1 while child indexes start at 0, so HeroID 3 selects the
                // third child, index 2, of roleListParent_Tex.
                GameObject roleObj = UIRoleChooseMenu.instance.roleListParent_Tex.transform.GetChild((int)UIRoleHintMenu.instance.data.HeroID - 1).gameObject;
                BtnRoleEvent role_btn = UIManager.instance.UIRole.transform.Find("Panel_jiaose/Button_kaizhan").GetComponent<BtnRoleEvent>();
                role_btn.SetSelectObj2(roleObj);
                break;
            case UIType.UIDeath:
                BtnDeathEvent death_btn = UIManager.instance.UIDeath.transform.Find("Panel_tishi_zhenwang/Button_xuanze").GetComponent<BtnDeathEvent>();
                death_btn.SetSelectObj();
                break;
            case UIType.UIShop:
                GameObject itemObj;
                // A shop ID of 0 means the hint concerns a hero, so focus goes to that hero in the
                // role list. Any other ID indexes the prop list the same way, with ID 2 giving
                // child 1.
                if (UIRoleHintMenu.instance.shopdata.ID == 0)
                {
                    itemObj = UIShopMenu.instance.roleListParent_Tex.transform.GetChild((int)UIShopMenu.instance.heroData.HeroID - 1).gameObject;
                    BtnItemEvent role_item = UIManager.instance.UIShop.transform.Find("Panel_shangcheng/Panel_jiaose/Scroll View/Viewport/Content/Button0").GetComponent<BtnItemEvent>();
                    role_item.SetSelectObj2(itemObj);
                }
                else
                {
                    itemObj = UIShopMenu.instance.propListParent.transform.GetChild((int)UIRoleHintMenu.instance.shopdata.ID - 1).gameObject;
                    BtnItemEvent prop_item = UIManager.instance.UIShop.transform.Find("Panel_shangcheng/Panel_libao/Image_Scroll/Scroll View/Viewport/Content/Button0").GetComponent<BtnItemEvent>();
                    prop_item.SetSelectObj2(itemObj);
                    // Resetting shopdata to its default sets ID back to 0, so a later hint that
                    // has no new shop data takes the hero branch.
                    UIRoleHintMenu.instance.shopdata = default(ShopConfig.SShopData);
                }
                break;
            case UIType.UIFreeDeath:
                BtnFreeDieEvent free_btn = UIManager.instance.UIFreeDeath.transform.Find("Panel_miansi/Button_xuanze").GetComponent<BtnFreeDieEvent>();
                free_btn.SetSelectObj();
                break;
        }
        // Focus is moved before the hint panel is hidden. Any curType not listed above leaves
        // focus unchanged.
        UIHintMenu.instance.BtnClickOk();
        SoundManager.instance.PlaySound("prefab/music/Confirm");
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
