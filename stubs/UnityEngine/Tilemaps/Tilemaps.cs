// Stands in for UnityEngine.GridLayout, Grid and UnityEngine.Tilemaps.Tilemap, TileBase, Tile (plain grid arithmetic:
// cell = floor((world - transform position) / (cellSize + cellGap)) after the cell swizzle; rotation and scale ignored).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class GridLayout : Behaviour
    {
        /// <summary>How cell axes map to world axes: XZY lays the grid's x/y on world X/Z.</summary>
        public enum CellSwizzle { XZY = 1 }

        public Vector3 cellSize = new Vector3(1, 1, 0);
        public Vector3 cellGap;
        public CellSwizzle cellSwizzle;

        // World axis index of each cell axis.
        static readonly int[][] axes = { new[] { 0, 1, 2 }, new[] { 0, 2, 1 }, new[] { 1, 0, 2 }, new[] { 1, 2, 0 }, new[] { 2, 0, 1 }, new[] { 2, 1, 0 } };

        static float Get(Vector3 v, int i) => i == 0 ? v.x : i == 1 ? v.y : v.z;

        public Vector3 CellToLocal(Vector3Int cell)
        {
            var a = axes[(int)cellSwizzle];
            var w = new float[3];
            w[a[0]] = cell.x * (cellSize.x + cellGap.x); w[a[1]] = cell.y * (cellSize.y + cellGap.y); w[a[2]] = cell.z * (cellSize.z + cellGap.z);
            return new Vector3(w[0], w[1], w[2]);
        }

        public Vector3Int LocalToCell(Vector3 local)
        {
            var a = axes[(int)cellSwizzle];
            int C(int i, float step) => step == 0 ? 0 : (int)Math.Floor(Get(local, a[i]) / step + 1e-5f);
            return new Vector3Int(C(0, cellSize.x + cellGap.x), C(1, cellSize.y + cellGap.y), C(2, cellSize.z + cellGap.z));
        }

        public Vector3 CellToWorld(Vector3Int cellPosition) => transform.position + CellToLocal(cellPosition);
        public Vector3Int WorldToCell(Vector3 worldPosition) => LocalToCell(worldPosition - transform.position);
    }

    public class Grid : GridLayout { }
}

namespace UnityEngine.Tilemaps
{
    public class TileBase : ScriptableObject { }

    public class Tile : TileBase
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Tilemap : GridLayout
    {
        readonly Dictionary<Vector3Int, TileBase> tiles = new Dictionary<Vector3Int, TileBase>();

        public void SetTile(Vector3Int position, TileBase tile) { if (tile == null) tiles.Remove(position); else tiles[position] = tile; }
        public TileBase GetTile(Vector3Int position) => tiles.TryGetValue(position, out var t) ? t : null;
        public void ClearAllTiles() => tiles.Clear();
    }
}
