/*
 * Each time its GameObject is enabled, records tempType in GlobalData as the current UI. If the
 * game UI's first child is active, it also refreshes that HUD's score, enemies, coins, heroes and
 * level from GameManager and GlobalData.
 */
using UnityEngine;

public class UICurrentType : MonoBehaviour
{
    public UIType tempType = UIType.UIMain;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnEnable()
    {

        GlobalData.curType = tempType;

        if (UIManager.instance.UIGame.transform.GetChild(0).gameObject.activeInHierarchy)
        {
            UIGame.instance.SetScore(GameManager.instance.GetScore());
            UIGame.instance.SetEnemyNum(GameManager.instance.GetLeftEnemyNum());
            UIGame.instance.SetCoin(GlobalData.totalCoin);
            UIGame.instance.SetHeroNum(GameManager.instance.GetHeroNum());
            UIGame.instance.SetCurrentLevel(GameManager.instance.CurLevel);
        }
    }
}
