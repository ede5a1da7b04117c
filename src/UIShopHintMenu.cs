/*
 * Singleton popup that announces a bought or granted item. ShowInfo and ShowHunDunInfo open
 * Panel_tishiShop, load the item sprite from Resources and write the label into the image's first
 * child. ClickOK hides the first child panel and, in the role menu, may open the role hint. Start
 * must run before either Show method, because it resolves the panel and the image.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIShopHintMenu : MonoBehaviour
{
    public static UIShopHintMenu instance;
    public Transform shop_hint;
    private Image hudun_Obj;

    private void Awake()
    {
        instance = this;
    }
    void Start()
    {
        shop_hint = transform.Find("Panel_tishiShop");
        hudun_Obj = shop_hint.transform.Find("Image_hudun").GetComponent<Image>();
    }

    /// <summary>
    /// 显示购买信息
    /// </summary>
    /// <param name="imagePath">图片资源路径</param>
    /// <param name="name">文本名称</param>
    public void ShowInfo(string imagePath,string name,int type=0)
    {
        if(!shop_hint.gameObject.activeInHierarchy)
        {
            shop_hint.gameObject.SetActive(true);
        }
        hudun_Obj.sprite = Resources.Load<Sprite>(imagePath);
        hudun_Obj.transform.GetChild(0).GetComponent<Text>().text=name;

        // Type 0 also refreshes the shop's coin and shield counters; any other value leaves them
        // as they are.
        if(type==0)//获得物品不用更新
        UIShopMenu.instance.ShowCoinAndShielNum();
    }

    //赠送两个护盾
    public void ShowHunDunInfo()
    {
        if (!shop_hint.gameObject.activeInHierarchy)
        {
            shop_hint.gameObject.SetActive(true);
        }
        hudun_Obj.sprite = Resources.Load<Sprite>("prefab/role_image/miansi_hudun");
        hudun_Obj.transform.GetChild(0).GetComponent<Text>().text = "护盾*2";
    }
    public void ClickOK()
    {
        transform.GetChild(0).gameObject.SetActive(false);
        switch(GlobalData.curType)
        {
            case UIType.UIRole:
                // An index of 1 skips the follow-up role hint.
                if (GlobalData.index != 1)
                {
                    UIRoleHintMenu.instance.RoleHint();
                }
                break;
        }
       
    }
   
}
