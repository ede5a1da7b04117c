/*
 * Applies the same selection pattern to the death screen. Enabling it selects firstBtnObj, and
 * selection toggles the effect_anniu01 highlight with a change sound. Submitting forwards the
 * selected button's name to UIDeathMenu.ClickType and plays a confirm sound.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class BtnDeathEvent : MonoBehaviour, ISubmitHandler, ISelectHandler, IDeselectHandler
{
    EventSystem system;
    public GameObject firstBtnObj;
    void Start()
    {

        
        
    }

    void OnEnable()
    {
        //初始化选中第一个UI
        system = EventSystem.current;
        system.SetSelectedGameObject(firstBtnObj, new BaseEventData(system));
    }

    public void SetSelectObj()
    {
        // Depends on system having been set by OnEnable.
        system.SetSelectedGameObject(firstBtnObj, new BaseEventData(system));

    }

    public void OnSubmit(BaseEventData eventData)
    {
        // The name is parsed as a UIDeath_Btn member, so button objects must carry those exact
        // names.
        string selectName = eventData.selectedObject.name;
        UIDeathMenu.instance.ClickType(selectName);
        SoundManager.instance.PlaySound("prefab/music/Confirm");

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
