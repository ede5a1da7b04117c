/*
 * Handles navigation in the role hint popup: enabling it focuses firstBtnObj, selecting a button
 * plays a change sound and shows its effect_anniu01 child, deselecting hides it again, and submit
 * passes the selected object's name to UIRoleHintMenu.ClickType, plays a confirm sound and hides
 * the effect.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class BtnRoleHintEvent : MonoBehaviour, ISubmitHandler, ISelectHandler, IDeselectHandler 
{
    EventSystem system;
    public GameObject firstBtnObj;
	void OnEnable () {

        system = EventSystem.current;
        system.SetSelectedGameObject(firstBtnObj, new BaseEventData(system));
	}

    /// <summary>
    /// Lets other code return focus to the first button while the popup stays enabled.
    /// </summary>
    public void SetSelectObj()
    {
        system.SetSelectedGameObject(firstBtnObj, new BaseEventData(system));
    }
    public void OnSubmit(BaseEventData eventData)
    {
        string name = eventData.selectedObject.name;
        UIRoleHintMenu.instance.ClickType(name);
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
