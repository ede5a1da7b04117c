/*
 * Relays navigation on a prop-purchase button to UIPropBuy: Start makes firstBtnObj the
 * EventSystem's initial selection, select and deselect track isSelected, and submit passes the
 * selected object's name to UIPropBuy.ClickType.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class BtnPropEvent : MonoBehaviour, ISelectHandler, IDeselectHandler, ISubmitHandler
{
    private bool isSelected;
    private EventSystem system;
    public GameObject firstBtnObj;

    void Start()
    {
        system = EventSystem.current;
        system.firstSelectedGameObject = firstBtnObj;
    }

    void Update()
    {

    }

    public void OnSelect(BaseEventData eventData)
    {
        isSelected = true;
    }

    public void OnDeselect(BaseEventData eventData)
    {
        isSelected = false;
    }

    public void OnSubmit(BaseEventData eventData)
    {
        // The selected object's name must match a DefineButtonName.UIProp_Btn member, or the enum
        // parse in ClickType throws.
        string name = eventData.selectedObject.name;
        UIPropBuy.instance.ClickType(name);
    }
}
