/*
 * Main-menu button handler. It captures the EventSystem in Start and focuses firstBtnObj once.
 * Other screens later call SetSelectObj or SetSelectObj2 to put focus back on firstBtnObj or
 * secBtnObj. Submitting sends the selected object's name to UIMainMenu.ClickType.
 */
using UnityEngine;
using DefineButtonName;
using UnityEngine.UI;
using UnityEngine.EventSystems;


public class BtnMainMenuClickEvent : MonoBehaviour
    , ISelectHandler, IDeselectHandler, ISubmitHandler
{
    private bool isfirst;

    private EventSystem system;
    public GameObject firstBtnObj;

    public GameObject secBtnObj;

    // Use this for initialization
    void Start()
    {
        // This runs in Start rather than OnEnable, so re-enabling the menu does not move focus.
        // Until Start has run, SetSelectObj and SetSelectObj2 have no EventSystem to use.
        system = EventSystem.current;
        system.SetSelectedGameObject(firstBtnObj, new BaseEventData(system));
    }

    void OnEnable()
    {
    }

    void Update()
    {
    }

    public void SetSelectObj()
    {
        system.SetSelectedGameObject(firstBtnObj, new BaseEventData(system));
    }
    public void SetSelectObj2()
    {
        system.SetSelectedGameObject(secBtnObj, new BaseEventData(system));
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

    public void OnSubmit(BaseEventData eventData)
    {

        string str = eventData.selectedObject.name;
        UIMainMenu.instance.ClickType(str);
        SoundManager.instance.PlaySound("prefab/music/Confirm");
        
        
    }
}
