/*
 * Shop button that gives focus to firstBtnObj whenever it is enabled and sends focus and submit
 * names to UIShopMenu.SelectType and ClickType, with sounds. Each frame it scrolls the list so the
 * focused object stays between pos1 and pos2.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class BtnShopEvent : MonoBehaviour, ISelectHandler, IDeselectHandler, ISubmitHandler
{
    public GameObject firstBtnObj;
    public Transform pos1;
    public Transform pos2;
    private bool isSelected;
    public Scrollbar scrollbar;
    EventSystem system;
    void Start()
    {
   
    }


    void Update()
    {
        if (system.currentSelectedGameObject != null)
        {
            MoveScrollBar(system.currentSelectedGameObject);

        }
    }

    private void MoveScrollBar(GameObject select)
    {
        // The scrollbar moves by a quarter per frame for as long as focus lies outside the
        // markers. For example, with pos2.x at 10 and the focused button at 12, a value of 0.5
        // becomes 0.75 on this frame.
        float posX = select.transform.position.x;
        if(posX>= pos2.position.x)
        {
            scrollbar.value += 0.25f;
        }
        if(posX<=pos1.position.x)
        {
            scrollbar.value -= 0.25f;
        }

    }

    void OnEnable()
    {
        system = EventSystem.current;
        system.SetSelectedGameObject(firstBtnObj, new BaseEventData(system));

    }

    public void OnSelect(BaseEventData eventData)
    {
        string objName = eventData.selectedObject.name;
        UIShopMenu.instance.SelectType(objName);
        SoundManager.instance.PlaySound("prefab/music/Change");
    }
    public void SetSelectObj()
    {
        system.SetSelectedGameObject(firstBtnObj, new BaseEventData(system));

    }

    public void OnDeselect(BaseEventData eventData)
    {
        isSelected = false;
    }
    public void OnSubmit(BaseEventData eventData)
    {
        string objName = eventData.selectedObject.name;
        UIShopMenu.instance.ClickType(objName);
        SoundManager.instance.PlaySound("prefab/music/Confirm");
    }
}
