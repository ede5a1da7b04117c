/*
 * Button names for each menu, listed so that a GameObject's name can be turned into a member with
 * Enum.Parse and switched on, as the shop and voice menus do in ClickType.
 */
namespace DefineButtonName
{
    public enum UIMain_Btn
    {
        Button_chuzheng,
        Button_shop,
        Button_add,
        Button_bangzhu,
        Button_addShield,

    }
    /// <summary>
    /// A name that is not listed here makes Enum.Parse throw ArgumentException, so every shop
    /// button name containing an underscore must match one of these.
    /// </summary>
    public enum UIShop_Btn
    {
        Button_jiaose,
        Button_libao,
        Button_goumai,
        Button_fanhui,
    }
    public enum UIRole_Btn
    {
        Button_kaizhan,
        Button_fanhui
    }

    public enum UIProp_Btn
    {
        Button_goumai,
        Button_tiaoguo,
    }

    public enum UIExist_Btn
    {
        Button_xuanze,
        Button_tiaoguo,
    }

    public enum UIFreeDie_Btn
    {
        Button_xuanze,
        Button_tiaoguo,
    }

    public enum UIDeath_Btn
    {
        Button_xuanze,
        Button_fangqi,
    }

    public enum UIRoleHint_Btn
    {
        Button_goumai,
        Button_guanbi,
        Button_jiesuo,
    }

    public enum UIBalance_Btn
    {
        Button_guanbi,
        Button_fanhui,
        Button_kaizhan,
    }
    public enum UIVoice_Btn
    {
        Button_guanbi,
    }

}
