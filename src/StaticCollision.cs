/*
 * Holds the cell size used by MapDataManager's position and cell conversions, and writes a
 * collision byte array into the collision folder as a raw .bytes file or a greyscale PNG, both
 * named after the active scene.
 */
using UnityEngine;
using System.IO;
using UnityEngine.SceneManagement;

public class StaticCollision 
{
    /// <summary>
    /// With CellSize 1, one cell equals one world unit.
    /// </summary>
    public const float CellSize = 1f;
    //得到像素数据之后，根据是否碰撞在指定位置绘制特定颜色的小块

    static void WriteToCfg(byte[] DataArray)
    {
        // Any existing file is deleted first, so the new one replaces it.
        string path = MapDataManager.CollisonDataRootPath + SceneManager.GetActiveScene().name + ".bytes";
        if (File.Exists(path))
            File.Delete(path);
        
        FileStream stream = new FileStream(path, FileMode.Create);
        stream.Write(DataArray, 0, DataArray.Length);
        stream.Flush();
        stream.Close();
    }

    static void Save2PNG(byte[] DataArray)
    {
        Texture2D CanvasTex = new Texture2D(MapDataManager.MapWidthNum, MapDataManager.MapHeightNum);
        for (int i = 0; i < DataArray.Length; i++)
        {
            // A byte of 1 becomes white and 0 becomes black.
            Color ColIndex = new Color(DataArray[i], DataArray[i], DataArray[i]);
            //原始的MapData是左上角为原点，从左到右，从上到下保存的，而Texture的左上角为原点从左到右，从下到上保存的
            //所以这里做转换
            CanvasTex.SetPixel(i % MapDataManager.MapWidthNum, MapDataManager.MapHeightNum - i / MapDataManager.MapWidthNum - 1, ColIndex);
        }
        CanvasTex.Apply();
        File.WriteAllBytes(MapDataManager.CollisonDataRootPath + SceneManager.GetActiveScene().name + ".png", CanvasTex.EncodeToPNG());
    }

}
