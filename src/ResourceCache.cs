/*
 * Instantiates prefabs from Resources, keeping each loaded prefab in a static dictionary keyed by
 * path so later spawns of that path skip Resources.Load. It also reads text and texture assets
 * into byte arrays; LoadTexture turns a collision texture into the cell grid that MapDataManager
 * uses.
 */
using UnityEngine;
using System.Collections.Generic;

// 缓存管理，提高资源加载效率
public class ResourceCache
{
    static Dictionary<string, GameObject> ResDic = new Dictionary<string, GameObject>();

    public static GameObject CreateObj(string strPrefabPath, Vector3 pos, Transform parentTrans = null)
    {
        GameObject obj_ret = null;

        // A null path returns null at once. A path with no prefab logs an error and is not cached,
        // so each later call tries the load again.
        if (strPrefabPath == null)
            return null;

        //重新生成新的对象
        if (ResDic.ContainsKey(strPrefabPath))
            obj_ret = GameObject.Instantiate(ResDic[strPrefabPath], pos, ResDic[strPrefabPath].transform.rotation);
        else
        { // cache the spawned prefab
            GameObject prefab = Resources.Load(strPrefabPath) as GameObject;

            if (prefab)
            {
                ResDic.Add(strPrefabPath, prefab);
                obj_ret = GameObject.Instantiate(ResDic[strPrefabPath], pos, prefab.transform.rotation);
            }
            else
            {
                Debug.LogError("Can't find res with path = [" + strPrefabPath + "]");
            }
        }

        if (obj_ret)
        {
            obj_ret.transform.position = pos;

            // With a parent, the given pos is replaced by the parent's position and rotation;
            // SetParent keeps that world pose, so the object sits exactly on the hook.
            if (parentTrans != null)
            {
                obj_ret.transform.position = parentTrans.position;
                obj_ret.transform.rotation = parentTrans.rotation;
                obj_ret.transform.SetParent(parentTrans);
            }
        }

        return obj_ret;
    }

    public static bool LoadText(string strPath, out byte[] datas)
    {
        TextAsset textRes = Resources.Load<TextAsset>(strPath);
        if (textRes)
        {
            datas = textRes.bytes;
            return true;
        }
        else
        {
            datas = null;
            return false;
        }
    }

    public static bool LoadTexture(string strPath, out byte[] datas)
    {
        Texture2D texRes = Resources.Load<Texture2D>(strPath);
        if (texRes)
        {
            // GetPixels lists rows bottom to top, and the index flips them so grid row 0 is the
            // top texture row. The texture must be exactly MapWidthNum × MapHeightNum. Because the
            // red channel runs from 0 to 1, the cast gives 1 only for full red: 1.0 becomes 1 and
            // 0.99 becomes 0.
            Color[] color = texRes.GetPixels();
            datas = new byte[color.Length];
            for (int i = 0; i < color.Length; i++)
            {
                datas[i % MapDataManager.MapWidthNum + MapDataManager.MapWidthNum * (MapDataManager.MapHeightNum - i / MapDataManager.MapWidthNum - 1)] = (byte)color[i].r;
            }
            return true;
        }
        else
        {
            datas = null;
            return false;
        }
    }
}
