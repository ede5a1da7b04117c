/*
 * Passes UI navigation events from a shop button to UIShopMenu. Focusing the button sends the
 * selected object's name to SelectType and plays the change sound. Submitting sends that name to
 * ClickType and plays the confirm sound. The effect_anniu01 highlight child is shown on focus and
 * hidden on deselect or submit, but only when the tested name contains an underscore and not
 * "Button_libao".
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class BtnItemEvent : MonoBehaviour,ISelectHandler,IDeselectHandler,ISubmitHandler
{
    private bool isSelected;
    EventSystem system;
    void Start()
    {
    }

    void OnEnable()
    {
        // The EventSystem is cached again on every enable, and SetSelectObj2 uses it to move focus
        // to another object.
        system = EventSystem.current;
    }

    public void SetSelectObj2(GameObject obj)
    {
        system.SetSelectedGameObject(obj, new BaseEventData(system));
    }


    public void OnSelect(BaseEventData eventData)
    {
        string objName = eventData.selectedObject.name;
        UIShopMenu.instance.SelectType(objName);
        SoundManager.instance.PlaySound("prefab/music/Change");
        if (!objName.Contains("Button_libao"))
        {
            if (objName.Contains("_"))
            {
                this.transform.Find("effect_anniu01").gameObject.SetActive(true);
                
            }
        }

    }

    public void OnDeselect(BaseEventData eventData)
    {
        isSelected = false;
        if (!this.name.Contains("Button_libao"))
        {
            if (this.name.Contains("_"))
            {
                this.transform.Find("effect_anniu01").gameObject.SetActive(false);
            }
        }

    }

    public void OnSubmit(BaseEventData eventData)
    {
        string objName = eventData.selectedObject.name;
        UIShopMenu.instance.ClickType(objName);
        SoundManager.instance.PlaySound("prefab/music/Confirm");

         if(!this.name.Contains("Button_libao"))
        {
            if (this.name.Contains("_"))
            { 
                this.transform.Find("effect_anniu01").gameObject.SetActive(false);
            }
        }

    }
}
