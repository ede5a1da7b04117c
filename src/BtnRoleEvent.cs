/*
 * Drives navigation on the role-choice panel. Enabling it selects firstBtnObj, each selection
 * forwards the object's name to UIRoleChooseMenu.SelectType with a change sound, and submit
 * forwards it to ClickType with a confirm sound. Update keeps the scroll view moving with the
 * selection, and UIManager calls SetSelectObj2 to refocus a role after the role hint closes.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class BtnRoleEvent : MonoBehaviour,ISelectHandler,IDeselectHandler,ISubmitHandler 
{
    EventSystem system;
  private  bool isSelected;
    public GameObject firstBtnObj;
    public Transform pos1;
    public Transform pos2;
    public Scrollbar scrollbar;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

        // system is assigned only in OnEnable, which Unity runs before the first Update of an
        // enabled object.
        if (system.currentSelectedGameObject != null)
        {
            MoveScrollBar(system.currentSelectedGameObject);
        }
	}

    /// <summary>
    /// Adds a quarter of the scrollbar range when the selection's world x is at or past pos2, and
    /// subtracts a quarter when it is at or before pos1; this repeats on every frame the condition
    /// holds, with Scrollbar keeping value within 0..1.
    /// </summary>
    private void MoveScrollBar(GameObject select)
    {
        float x = select.transform.position.x;
        if (x >= pos2.position.x)
        {
            scrollbar.value += 0.25f;
        }
        if (x <= pos1.position.x)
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
        string name = eventData.selectedObject.name;
        UIRoleChooseMenu.instance.SelectType(name);
        SoundManager.instance.PlaySound("prefab/music/Change");
        // Only objects whose name contains an underscore toggle their effect_anniu01 child, which
        // Find must locate or the call throws.
        if (name.Contains("_"))
        {
            transform.Find("effect_anniu01").gameObject.SetActive(true);
        }
    }

    public void SetSelectObj()
    {
        system.SetSelectedGameObject(firstBtnObj, new BaseEventData(system));
    }

    public void SetSelectObj2(GameObject obj)
    {
        system.SetSelectedGameObject(obj, new BaseEventData(system));
    }



    public void OnDeselect(BaseEventData eventData)
    {
        isSelected = false;
        if (name.Contains("_"))
        {
            transform.Find("effect_anniu01").gameObject.SetActive(false);
        }
    }

    public void OnSubmit(BaseEventData eventData)
    {
        string name = eventData.selectedObject.name;
        UIRoleChooseMenu.instance.ClickType(name);
        SoundManager.instance.PlaySound("prefab/music/Confirm");
        if (base.name.Contains("_"))
        {
            transform.Find("effect_anniu01").gameObject.SetActive(false);
        }
    }
}
