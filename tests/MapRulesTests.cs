/*
 * These tests check the static collision grid of MapDataManager: converting between cells and
 * positions, collision queries, writing blocks and choosing random free positions. Tests write
 * obstacles straight into the shared grid, so the constructor and Dispose both reload Map1 from an
 * emptied cache. That way every test starts from, and leaves behind, the shipped layout.
 */
using System.Collections;
using UnityEngine;
using Xunit;
using Block = GlobalDefine.EMapBlockType;

public class MapRulesTests : GameTest
{
    /// <summary>
    /// xUnit builds a new instance for each test, so this reload runs before every test, not once
    /// per class.
    /// </summary>
    public MapRulesTests() => LoadFreshMap1();

    public override void Dispose()
    {
        LoadFreshMap1();
        base.Dispose();
    }

    /// <summary>Drops the cached grids (a match writes its obstacles into them) and loads the shipped Map1.</summary>
    static void LoadFreshMap1()
    {
        ((IDictionary)GetStatic(typeof(MapDataManager), "MapCollisions")).Clear();
        // The cache is emptied first because a cached grid may still hold blocks written by an
        // earlier test. Loading then has to rebuild the grid from the map's collision data.
        MapDataManager.LoadMapCollision(1);
    }

    static byte[] Grid => (byte[])GetStatic(typeof(MapDataManager), "CurMapCollisionData");

    static (int x, int z) CellOf(Vector3 pos)
    {
        MapDataManager.Position2Cell(pos, out int x, out int z);
        return (x, z);
    }

    [Theory]
    [InlineData(20, 10, 0f, 0f)]
    [InlineData(0, 0, 20f, -10f)]
    [InlineData(3, 2, 17f, -8f)]
    public void CellToPositionMirrorsXAndRoundTrips(int cx, int cz, float px, float pz)
    {
        // The data bear out px = 20 - cx and pz = cz - 10, so the cell x axis runs against world
        // x. For example, cell (3,2) gives (17,0,-8).
        Vector3 pos = MapDataManager.Cell2Position(cx, cz);
        Assert.Equal(new Vector3(px, 0f, pz), pos);
        Assert.Equal((cx, cz), CellOf(pos));
    }

    [Theory]
    [InlineData(2.4f, -3.5f, 18, 6)]
    [InlineData(0.5f, 0.5f, 19, 11)]
    [InlineData(2.6f, 3.49f, 17, 13)]
    public void PositionToCellRoundsHalfAwayFromZero(float px, float pz, int cx, int cz)
    {
        // Each coordinate is rounded half away from zero before it is mapped back to a cell. Take
        // (2.4,-3.5): 2.4 rounds to 2, so cx = 20 - 2 = 18, and -3.5 rounds to -4, so cz = -4 + 10
        // = 6.
        Assert.Equal((cx, cz), CellOf(new Vector3(px, 0f, pz)));
    }

    [Fact]
    public void MapWithoutCollisionTextureKeepsThePreviousGrid()
    {
        // A map entry whose resource does not exist is added straight into MapConfig's private
        // table. Loading it must leave the current grid array untouched and must not add the id to
        // the cache.
        var maps = (System.Collections.Generic.Dictionary<uint, MapConfig.SMapData>)GetField(MapConfig.GetInstance(), "m_Dic");
        maps[901] = new MapConfig.SMapData { MapID = 901, ResName = "Missing" };
        byte[] before = Grid;
        MapDataManager.LoadMapCollision(901);
        // The fake entry is removed before the asserts run, so it does not leak into other tests
        // even if an assertion fails.
        maps.Remove(901);
        Assert.Same(before, Grid);
        Assert.True(MapDataManager.IsMapCollision(MapDataManager.Cell2Position(0, 5)));
        Assert.False(((IDictionary)GetStatic(typeof(MapDataManager), "MapCollisions")).Contains(901u));
    }

    [Theory]
    [InlineData(-1, 5, true)]
    [InlineData(40, 5, true)]
    [InlineData(5, -1, true)]
    [InlineData(5, 20, true)]
    [InlineData(0, 5, true)]
    [InlineData(5, 5, false)]
    public void OffGridAndShippedWallCellsCollide(int cx, int cz, bool blocked)
    {
        // The grid is 40 cells wide and 20 high. Any cell outside it counts as blocked, and in
        // shipped Map1 cell (0,5) is a wall while (5,5) is free.
        Assert.Equal(blocked, MapDataManager.IsMapCollision(MapDataManager.Cell2Position(cx, cz)));
    }

    [Theory]
    [InlineData(-1, 1)]
    [InlineData(40, 0)]
    [InlineData(0, -1)]
    [InlineData(0, 20)]
    public void SetMapBlockOutOfRangeChangesNothing(int x, int z)
    {
        // The grid is changed in place, so a copy is needed. Comparing the array with itself would
        // always pass.
        byte[] before = (byte[])Grid.Clone();
        new MapDataManager().SetMapBlock(x, z, Block.EMBT_StaticBlock);
        Assert.Equal(before, Grid);
    }

    [Fact]
    public void RandomPositionNeverLandsOnABlockedCell()
    {
        var map = new MapDataManager();
        // Columns 0 to 35 get a dynamic block on even x and an item on odd x, leaving only columns
        // 36 to 39 as the shipped map has them. A random position must still land on a cell whose
        // value is 0.
        for (int x = 0; x < 36; x++)
            for (int z = 0; z < 20; z++)
                map.SetMapBlock(x, z, x % 2 == 0 ? Block.EMBT_DynamicBlock : Block.EMBT_Item);
        for (int i = 0; i < 300; i++)
        {
            var (x, z) = CellOf(MapDataManager.GenerateRandomPosition());
            Assert.Equal(0, Grid[x + z * MapDataManager.MapWidthNum]);
        }
    }

    [Theory]
    [InlineData(1)]
    [InlineData(2)]
    [InlineData(3)]
    public void RandomPositionExKeepsMarginFromWallsAndBlocks(int width)
    {
        new MapDataManager().SetMapBlock(20, 10, Block.EMBT_DynamicBlock);
        for (int i = 0; i < 300; i++)
        {
            var (x, z) = CellOf(MapDataManager.GenerateRandomPositionEx(width));
            // The margin shrinks the allowed range by width+1 on each side. For width 2 that is x
            // from 3 to 36 and z from 3 to 16.
            Assert.InRange(x, width + 1, MapDataManager.MapWidthNum - 2 - width);
            Assert.InRange(z, width + 1, MapDataManager.MapHeightNum - 2 - width);
            // Only cells in a straight line from the block within width are barred. Diagonal
            // neighbours of the block are allowed.
            bool inCross = (x == 20 && System.Math.Abs(z - 10) <= width) || (z == 10 && System.Math.Abs(x - 20) <= width);
            Assert.False(inCross, $"cell ({x},{z}) within {width} of the block at (20,10)");
        }
    }
}
