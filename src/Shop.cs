/*
 * Whenever this object is enabled, the parent's UIShopMenu redraws its role list.
 */
using UnityEngine;

public class Shop : MonoBehaviour
{
    void Start()
    {
       
    }

    private void OnEnable()
    {
        this.transform.parent.transform.GetComponent<UIShopMenu>().ShowRoleList();
    }

    void Update()
    {
      
    }
}
