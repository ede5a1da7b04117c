/*
 * Singleton HUD controller. Awake publishes the instance, and Start looks up the Text components
 * for score, coins, hero count, enemy count and level under Panel_hud. The setters then write
 * numbers into those Text components. SetScore and SetHeroNum also store their value in
 * GlobalData, while the other setters only change the display. The Hint child serves as a parent
 * for hint objects and can be emptied with ClearHintObj.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIGame : MonoBehaviour
{
    public static UIGame instance;
    private Text totalScoreText;
    private Text totalCoinText;
    private Text totalHeroNumText;
    private Text totalEnemyNumText;
    private Text levelText;
    private GameObject gameObj;
    private GameObject hintParentObj;

    void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    void Start()
    {
        gameObj = transform.Find("Panel_hud").gameObject;
        totalScoreText = gameObj.transform.Find("Image_biaoti").Find("Text (1)").GetComponent<Text>();
        totalCoinText = gameObj.transform.Find("Image_huob").Find("Text_a").GetComponent<Text>();
        totalHeroNumText = gameObj.transform.Find("Image_jifen").Find("Text_a (1)").GetComponent<Text>();
        totalEnemyNumText = gameObj.transform.Find("Text (1)").GetComponent<Text>();
        levelText = gameObj.transform.Find("Text (3)").GetComponent<Text>();
        hintParentObj = gameObj.transform.Find("Hint").gameObject;
    }

    /// <summary>
    /// 改变当前分数
    /// </summary>
    /// <param name="score"></param>
    public void SetScore(int score)
    {
        // These setters must be called after Start has cached the Text references. The score is
        // stored in GlobalData before it is shown.
        GlobalData.totalScore = score;
        totalScoreText.text = score.ToString();
    }

    /// <summary>
    /// 改变当前金币数量
    /// </summary>
    /// <param name="coin"></param>
    public void SetCoin(int coin)
    {
        totalCoinText.text = coin.ToString();
    }

    /// <summary>
    /// 改变当前游戏内英雄总数
    /// </summary>
    public void SetHeroNum(int heroNum)
    {
        GlobalData.totalHeroNum = heroNum;
        totalHeroNumText.text = GlobalData.totalHeroNum.ToString();
    }

    /// <summary>
    /// 改变显示的敌人数量
    /// </summary>
    public void SetEnemyNum(int enemyNum)
    {
        totalEnemyNumText.text = enemyNum.ToString();
    }

    /// <summary>
    /// 当前等级
    /// </summary>
    /// <param name="curLevel"></param>
    public void SetCurrentLevel(uint curLevel)
    {
        
        levelText.text = curLevel.ToString();

    }

    public GameObject GetHintParentObj()
    {
        return hintParentObj;
    }

    public void ClearHintObj()
    {
        // Destroy takes effect at the end of the frame, so childCount and GetChild(i) stay stable
        // while the loop walks every child, and the objects disappear afterwards.
        for (int i = 0; i < hintParentObj.transform.childCount; ++i)
        {
            Destroy(hintParentObj.transform.GetChild(i).gameObject);
        }
    }
}
