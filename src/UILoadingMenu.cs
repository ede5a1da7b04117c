/*
 * Singleton wrapper around the loading slider. The slider is found in Awake, so ShowProgress can
 * be called from other objects' Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class UILoadingMenu : MonoBehaviour
{
    public static UILoadingMenu instance;
    private Slider slider;

    void Awake ()
    {
        instance = this;
        slider = transform.Find("Panel_loading/Slider").GetComponent<Slider>();
    }

    public void ShowProgress(float value)
    {
        slider.value = value;
    }
    void Start ()
    {
	
	}
	
	void Update ()
    {
	
	}
}
