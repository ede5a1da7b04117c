/*
 * Close button of the voice hint popup. Enabling it focuses firstBtnObj, and submitting passes the
 * focused object's name to UIVoiceHintMenu.ClickType with the confirm sound. Focus changes toggle
 * the effect_anniu01 highlight child.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class BtnVoiceEvent : MonoBehaviour, ISubmitHandler, ISelectHandler, IDeselectHandler
{
    EventSystem system;
    public GameObject firstBtnObj;
    void OnEnable()
    {
        system = EventSystem.current;
        system.SetSelectedGameObject(firstBtnObj, new BaseEventData(system));
    }

    public void SetSelectObj()
    {
        system.SetSelectedGameObject(firstBtnObj, new BaseEventData(system));
    }


    public void OnSubmit(BaseEventData eventData)
    {
        string objName = eventData.selectedObject.name;
        // ClickType parses this name as UIVoice_Btn, so the focused object must be named
        // Button_guanbi.
        UIVoiceHintMenu.instance.ClickType(objName);
        SoundManager.instance.PlaySound("prefab/music/Confirm");

    }

    public void OnSelect(BaseEventData eventData)
    {
        transform.Find("effect_anniu01").gameObject.SetActive(true);
    }

    public void OnDeselect(BaseEventData eventData)
    {
        transform.Find("effect_anniu01").gameObject.SetActive(false);
    }
}
