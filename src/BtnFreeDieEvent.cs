/*
 * Button handler for the Panel_miansi screen. On enable it focuses firstBtnObj, and submitting
 * passes the selected object's name to UIFreeDieMenu.ClickType, plays the confirm sound and hides
 * the effect_anniu01 highlight that selection turned on.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DefineButtonName;

public class BtnFreeDieEvent : MonoBehaviour, ISubmitHandler, ISelectHandler,IDeselectHandler
{
    private EventSystem system;
    public GameObject firstBtnObj;

    // Use this for initialization
    void Start()
    {

    }
    void OnEnable()
    {
        system = EventSystem.current;
        system.SetSelectedGameObject(firstBtnObj, new BaseEventData(system));
    }
    /// <summary>
    /// Other menus call this to give focus back here; it uses the EventSystem stored in OnEnable,
    /// so it works only after this component has been enabled at least once.
    /// </summary>
    public void SetSelectObj()
    {
        system.SetSelectedGameObject(firstBtnObj, new BaseEventData(system));
    }
    public void OnSubmit(BaseEventData eventData)
    {
        string str = eventData.selectedObject.name;
        UIFreeDieMenu.instance.ClickType(str);
        SoundManager.instance.PlaySound("prefab/music/Confirm");
        transform.Find("effect_anniu01").gameObject.SetActive(false);
    }

    public void OnSelect(BaseEventData eventData)
    {
        SoundManager.instance.PlaySound("prefab/music/Change");
        transform.Find("effect_anniu01").gameObject.SetActive(true);
    }
    public void OnDeselect(BaseEventData eventData)
    {
        transform.Find("effect_anniu01").gameObject.SetActive(false);
    }
}
