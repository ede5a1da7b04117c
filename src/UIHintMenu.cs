/*
 * Singleton that shows a message on the Panel_tishi panel. ShowHintInfo activates the panel when
 * needed and sets the Text_buzu text, and BtnClickOk hides the panel again.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIHintMenu : MonoBehaviour
{
    public static UIHintMenu instance;

    private Text hintText;
    private Transform uiObj;
    void Awake()
    {
        instance = this;
    }
    
    void Start()
    {
        uiObj = transform.Find("Panel_tishi");
        hintText = uiObj.Find("Text_buzu").GetComponent<Text>();
    }

    public void ShowHintInfo(string text)
    {
        // When the panel is already open, only its text is replaced.
        if (!uiObj.gameObject.activeInHierarchy)
        {
            uiObj.gameObject.SetActive(true);
        }
        hintText.text = text;
    }

    public void BtnClickOk()
    {
        uiObj.gameObject.SetActive(false);
    }



    void Update()
    {
    }
}
