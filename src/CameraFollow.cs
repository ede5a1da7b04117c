/*
 * Each frame, after other updates, places the camera at a fixed offset from the bound object while
 * keeping the camera's own rotation. It does nothing until BindHead is called, or once that object
 * is destroyed.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour {

    //要跟踪的对象
    private GameObject snakeHead;
    //相机的高度
    public float fDistance = 15f;
    //Z方向偏移值
    public float fZDiz;

    public void BindHead(GameObject obj)
    {
        snakeHead = obj;
    }

    // Update is called once per frame
    void LateUpdate()
    {
        if (snakeHead)
        {
            //离target距离为distance的位置
            float x = snakeHead.transform.position.x;
            // The offset uses 90 minus the camera pitch: at pitch 60 and fDistance 15, y rises by
            // 15·sin30° = 7.5 and z by 15·cos30° ≈ 13 plus fZDiz.
            float y = snakeHead.transform.position.y + fDistance * Mathf.Sin((90 - transform.rotation.eulerAngles.x) * Mathf.Deg2Rad);
            float z = fZDiz + snakeHead.transform.position.z + fDistance * Mathf.Cos((90 - transform.rotation.eulerAngles.x) * Mathf.Deg2Rad);
            Vector3 trTar = new Vector3(x, y, z);
            //直接移动到trTar
            transform.position = trTar;
        }
    }
}
