using UnityEngine;

public class ShowCoinAndScore : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    /// <summary>
    /// Refreshes score and coin on every enable, so the values are current whenever this object
    /// reappears.
    /// </summary>
    void OnEnable()
    {
        UIMainMenu.instance.ShowScoreAndCoin();
    }
}
