/*
 * Drives the result-screen buttons through the EventSystem. Enabling it selects firstBtnObj.
 * Selecting a button plays a change sound and shows its effect_anniu01 highlight, and deselecting
 * hides it. Submitting forwards the selected object's name to UIBalanceMenu.ClickType.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class BtnBalanceEvent : MonoBehaviour, ISubmitHandler, ISelectHandler, IDeselectHandler
{
    EventSystem system;
    public GameObject firstBtnObj;
    void OnEnable()
    {
        //初始化选中第一个UI
        system = EventSystem.current;
        system.SetSelectedGameObject(firstBtnObj, new BaseEventData(system));

    }

    public void SetSelectObj()
    {
        // Uses the EventSystem cached in OnEnable, so it only works after this object has been
        // enabled once.
        system.SetSelectedGameObject(firstBtnObj, new BaseEventData(system));

    }

    public void OnSubmit(BaseEventData eventData)
    {
        // Button objects must be named after UIBalance_Btn members, because ClickType parses this
        // name as that enum.
        string selectName = eventData.selectedObject.name;
        UIBalanceMenu.instance.ClickType(selectName);
        SoundManager.instance.PlaySound("prefab/music/Confirm");//2_按钮确认
        transform.Find("effect_anniu01").gameObject.SetActive(false);

    }


    public void OnSelect(BaseEventData eventData)
    {
        SoundManager.instance.PlaySound("prefab/music/Change");//1_按钮改变
        transform.Find("effect_anniu01").gameObject.SetActive(true);

    }

    public void OnDeselect(BaseEventData eventData)
    {
        transform.Find("effect_anniu01").gameObject.SetActive(false);

    }
}
