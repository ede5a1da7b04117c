using UnityEngine;

/// <summary>
/// 全局定义数据
/// </summary>
namespace GlobalDefine
{
    /// <summary>
    /// 游戏状态
    /// </summary>
    public enum GameState 
    { 
        /// <summary>
        /// Members run in declaration order from 0.
        /// </summary>
        EGS_Init,           //未打开游戏界面
        EGS_Loading,        //游戏加载
        EGS_Playing,        //游戏中
        EGS_Choosing,       //尝试复活
        EGS_Paused,         //暂停
        EGS_End             //游戏结束
    };

    /// <summary>
    /// 状态切换原因
    /// </summary>
    public enum EStateChangeReason
    {
        ESCR_None,
        ESCR_Item,
        ESCR_Relive
    };

    /// <summary>
    /// 地图元素状态
    /// </summary>
    public enum EMapBlockType
    {
        EMBT_Normal,
        EMBT_StaticBlock,
        EMBT_DynamicBlock,
        EMBT_Item
    };


    /// <summary>
    /// 头身类型
    /// </summary>
    public enum EBodyType
    {
        EHS_Enemy,
        EHS_Head,
        EHS_Body
    };

    /// <summary>
    /// 身体状态
    /// </summary>
    public enum EBodyState
    {
        EHS_Normal,
        EHS_Dead,
        EHS_Eliminate,
        EHS_Invincible
    };


    /// <summary>
    /// 弹出行为的类型
    /// </summary>
    public enum EPopType
    {
        EPT_Score,
        EPT_Coin,
        EPT_ContinuityEliminate
    };


    /// <summary>
    /// 方向
    /// </summary>
    public enum Direction
    {
        /// <summary>
        /// NONE follows the four real directions, so valid directions are 0 to 3.
        /// </summary>
        UP = 0,
        DOWN,
        LEFT,
        RIGHT,
        NONE
    };

    /// <summary>
    /// 道具类型
    /// </summary>
    public enum EItemType
    {
        /// <summary>
        /// Starts at 1 to match the Type values used in ItemFunction; 0 is not a valid item type.
        /// </summary>
        EIT_COIN = 1,
        EIT_Score,
        EIT_GetNode
    };
}
