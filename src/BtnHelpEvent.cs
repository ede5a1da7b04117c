/*
 * Handles focus on the help screen's items and keeps a horizontal scrollbar following the
 * selection. Every frame, Update compares the selected object's x position with two marker
 * transforms and moves the scrollbar by a quarter when the selection passes either marker.
 * Selecting reports the item name to UIHelpMenu.SelectType, and submitting from any item calls
 * UIHelpMenu.ClickBack.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DefineButtonName;

public class BtnHelpEvent : MonoBehaviour, ISelectHandler, IDeselectHandler, ISubmitHandler
{
    private bool isSelected;
    private EventSystem system;
    public GameObject firstBtnObj;

    public Transform pos1;
    public Transform pos2;

    public Scrollbar scrollbar;

    // Use this for initialization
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
    /// <summary>
    /// Past pos2 the value rises by 0.25, and before pos1 it falls by 0.25. This repeats every
    /// frame while the object stays beyond a marker, and Scrollbar clamps its value, so from 0.5 it
    /// reaches 1 in two frames.
    /// </summary>
    private void MoveScrollBar(GameObject select)
    {
        float posX = select.transform.position.x;
        if (posX >= pos2.position.x)
        {
            scrollbar.value += 0.25f;
        }
        if (posX <= pos1.position.x)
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
        string str = eventData.selectedObject.name;
        UIHelpMenu.instance.SelectType(str);
        SoundManager.instance.PlaySound("prefab/music/Change");
        

        // Only items whose names contain an underscore light the effect_anniu01 highlight, but
        // every selection is still reported and plays the sound.
        if(str.Contains("_"))
        {
            transform.Find("effect_anniu01").gameObject.SetActive(true);
        }
    }

    public void SetSelectObj()
    {
        system.SetSelectedGameObject(firstBtnObj, new BaseEventData(system));
    }

    public void OnDeselect(BaseEventData eventData)
    {
        if (name.Contains("_"))
        {
            transform.Find("effect_anniu01").gameObject.SetActive(false);
        }
    }

    public void OnSubmit(BaseEventData eventData)
    {
        UIHelpMenu.instance.ClickBack();
        SoundManager.instance.PlaySound("prefab/music/Confirm"); 
        if (name.Contains("_"))
        {
            transform.Find("effect_anniu01").gameObject.SetActive(false);
        }
    }
}
