/// <summary>
/// Static values for the current round and session, read and written through the class without an
/// instance, plus constant paths naming each configuration table. Since static fields live for the
/// whole run, values such as totalScore and totalCoin carry across scene loads until code resets
/// them.
/// </summary>
public class GlobalData 
{
    //地图id
    public static uint mapID;
    //角色id
    public static uint roleID;
    //当前局总分
    public static int totalScore;
    //当前局硬币数
    public static int totalCoin;
    //当前屏幕英雄数
    public static int totalHeroNum;
    //护盾的数量
    public static int totalShield;
    //数据索引
    public static int index;
    #region Config

    /// <summary>
    /// Being const, these strings are copied into calling code at compile time, so changing one
    /// means recompiling its users.
    /// </summary>
    public const string g_CheckPpointConfig             = "Data/Checkpoint";      //关卡配置表
    public const string g_EnemyConfig       = "Data/Enemy";     //怪物配置表
    public const string g_HeroConfig        = "Data/Hero";      //英雄配置表
    public const string g_MapConfig         = "Data/Map";       //地图配置表
    public const string g_Map1PointConfig   = "Data/Map1-Point";       //地图1的配置文件
    public const string g_ObstacleConfig    = "Data/Obstacle";  //障碍配置表
    public const string g_PropBuyConfig     = "Data/PropBuy";   //道具购买配置表
    public const string g_PropRefreshConfig = "Data/PropRefresh"; //道具刷新配置表
    public const string g_ScoreConfig       = "Data/Score";     //分数配置表
    public const string g_AvatarConfig      = "Data/Avatar";    //皮肤表配置
    public const string g_PropConfig        = "Data/Prop";      //道具表配置
    public const string g_TranslateConfig   = "Data/Translate";  //文本配置表配置
    public const string g_MusicConfig       = "Data/Music";      //音效配置表
    public const string g_TeamWalkConfig    = "Data/TeamWalk";  //有组队的动态加入
    public const string g_EarlyWarningConfig= "Data/EarlyWarning";  //预警配置文件
    public const string g_TipsConfig        = "Data/Tips"; //提示语配置文件
    public const string g_MsgConfig         = "Data/Message";  //语音配置
    public const string g_ShopConfig        = "Data/Shop";  //商城配置
    #endregion

    /// <summary>
    /// Starts at UIType.UIMain and keeps whatever value was last stored for the rest of the run.
    /// </summary>
    public static UIType curType = UIType.UIMain;
}
