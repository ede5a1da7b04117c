/*
 * Holds the active map's collision grid as a flat byte array of MapWidthNum × MapHeightNum cells,
 * indexed x + z * MapWidthNum, and converts between world positions and cell coordinates.
 * LoadMapCollision fills the grid from a texture through ResourceCache and caches it per map id.
 * Collision queries, SetMapBlock and both random spawn pickers all read or write that same current
 * array.
 */
using UnityEngine;
using System.Collections.Generic;

public class MapDataManager 
{
    /// <summary>
    /// The grid is 40 × 20 cells; the array below is sized from these values when the class loads,
    /// so changing them at run time does not resize it.
    /// </summary>
    public static int MapWidthNum = 40;
    public static int MapHeightNum = 20;

    public static string CollisonDataRootPath = "Assets/Resources/MapCollisionTex/";
    /// <summary>
    /// All zeros until a map loads. After loading it is the same array object as the cached entry,
    /// so SetMapBlock edits persist for that map id.
    /// </summary>
    static byte[] CurMapCollisionData = new byte[MapWidthNum * MapHeightNum];
    static Dictionary<uint, byte[]> MapCollisions = new Dictionary<uint,byte[]>();

    #region Map
    /// <summary>
    /// If the config lookup or texture load fails, the previous grid stays current and nothing is
    /// cached, so a later call tries again.
    /// </summary>
    public static void LoadMapCollision(uint mapID)
    {
        if(MapCollisions.ContainsKey(mapID))
        {
            CurMapCollisionData = MapCollisions[mapID];
        }
        else
        {
            MapConfig.SMapData mapData = new MapConfig.SMapData();
            if (MapConfig.GetInstance().GetMapConfigByID(mapID, ref mapData))
            {
                byte[] collisionData;
                if (ResourceCache.LoadTexture("MapCollisionTex/" + mapData.ResName, out collisionData))
                {
                    CurMapCollisionData = collisionData;
                    MapCollisions.Add(mapID, CurMapCollisionData);
                }
            }
        }
    }

    public static void Position2Cell(Vector3 pos,out int CellX, out int CellZ)
    {
        // Cell X runs opposite to world x and cell Z along world z, centred on the grid middle,
        // with halves rounded away from zero. World (3, 0, -2) gives cell (17, 8), and
        // Cell2Position(17, 8) returns (3, 0, -2); x = 2.5 gives cell 17, and x = -2.5 gives 23.
        CellX = MapWidthNum / 2 - (int)System.Math.Round(pos.x / StaticCollision.CellSize, System.MidpointRounding.AwayFromZero);
        CellZ = (int)System.Math.Round(pos.z / StaticCollision.CellSize, System.MidpointRounding.AwayFromZero) + MapHeightNum / 2;
    }

    public static Vector3 Cell2Position(int CellX, int CellZ)
    {
        Vector3 vPos = Vector3.zero;
        vPos.x = (MapWidthNum / 2 - CellX) * StaticCollision.CellSize;
        vPos.z = (CellZ - MapHeightNum / 2) * StaticCollision.CellSize;
        return vPos;
    }

    public static bool IsMapCollision(Vector3 pos)
    {
        int CellX;
        int CellZ;
        Position2Cell(pos, out CellX, out CellZ);
        // Only the value 1 counts as a collision; other nonzero values are passable, and cells
        // outside the grid are blocked.
        if(CellX >= 0 && CellZ >= 0 && CellX < MapWidthNum && CellZ < MapHeightNum)
            return CurMapCollisionData[CellX+CellZ*MapWidthNum] == 1 ? true:false;

        return true;
    }
    public static bool IsMapCollision2D(int CellX, int CellZ)
    {
        if (CellX >= 0 && CellZ >= 0 && CellX < MapWidthNum && CellZ < MapHeightNum)
            return CurMapCollisionData[CellX + CellZ * MapWidthNum] == 1 ? true : false;

        return true;
    }
    /// <summary>
    /// An instance method that writes the shared static grid; out-of-range cells are ignored.
    /// </summary>
    public void SetMapBlock(int x, int z, GlobalDefine.EMapBlockType BlockType)
    {
        if (x < 0 || z < 0 || x >= MapWidthNum || z >= MapHeightNum)
            return;

        CurMapCollisionData[x + z * MapWidthNum] = (byte)BlockType; 
    }

    //随机产生一个非障碍地点
    public static Vector3 GenerateRandomPosition()
    {
        // Requires at least one cell with value 0, since any nonzero cell is rejected and the loop
        // has no attempt limit.
        int x = 0;
        int z = 0;
        do
        {
            x = Random.Range(0, MapWidthNum);
            z = Random.Range(0, MapHeightNum);
        } while (CurMapCollisionData[x + z * MapWidthNum] > 0);
        return Cell2Position(x, z);
    }

    /// <summary>
    /// Rejects cells holding 1 or 2, cells within nWidth of any edge, and cells with a 1 or 2 up to
    /// nWidth steps left, right, up or down. With nWidth 1, x must be 1 to 38, z must be 1 to 18,
    /// and the four neighbours must be clear; the edge test keeps neighbour indexes inside the
    /// array.
    /// </summary>
    public static Vector3 GenerateRandomPositionEx(int nWidth = 1)
    {
        int x = 0;
        int z = 0;
        bool bFindWall = false;
        do 
        {
            bFindWall = false;
            x = UnityEngine.Random.Range(0, MapWidthNum);
            z = UnityEngine.Random.Range(0, MapHeightNum);
            bFindWall = (CurMapCollisionData[x + z * MapWidthNum] > 0 && CurMapCollisionData[x + z * MapWidthNum] < 3);

            if(x + nWidth >= MapWidthNum || x-nWidth < 0 ||z+ nWidth >= MapHeightNum ||z-nWidth < 0)
            {
                bFindWall = true;
            }

            //障碍更加两侧的两个小格子不能出生
            if(!bFindWall)
            {
                for(int i = 1; i < nWidth + 1; i++)
                {
                    byte map = CurMapCollisionData[x + i + z * MapWidthNum];
                    bFindWall = (map > 0 && map < 3);
                    if(bFindWall)
                    {
                        break;
                    }

                    map = CurMapCollisionData[x - i + z * MapWidthNum];
                    bFindWall = (map > 0 && map < 3);
                    if(bFindWall)
                    {
                        break;
                    }

                    map = CurMapCollisionData[x + (z+i) * MapWidthNum];
                    bFindWall = (map > 0 && map < 3);
                    if(bFindWall)
                    {
                        break;
                    }

                    map = CurMapCollisionData[x + (z-i) * MapWidthNum];
                    bFindWall = (map > 0 && map < 3);
                    if(bFindWall)
                    {
                        break;
                    }
                }
            }
        }
        while (bFindWall);
        return Cell2Position(x, z);
    }
    #endregion

    #region Debug相关
    /// <summary>
    /// Gives each nonzero cell a red ray from height 20 down 30 units, visible in the Scene view
    /// for 10 s.
    /// </summary>
    public static void DrawCollisionLine()
    {
        if (CurMapCollisionData != null)
        {
            for (int i = 0; i < CurMapCollisionData.Length; i++)
            {
                if (CurMapCollisionData[i] > 0)
                {
                    Vector3 cell = Cell2Position(i % MapWidthNum, i / MapWidthNum);
                    cell.y = 20f;
                    Debug.DrawRay(cell, new Vector3(0f, -30f, 0f), Color.red, 10);
                }
            }
        }
    }
    #endregion
}
