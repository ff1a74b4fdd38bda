// Stands in for UnityEngine.GridLayout, Grid and UnityEngine.Tilemaps.Tilemap, TileBase, Tile (plain grid arithmetic:
// cell = floor((world - transform position) / cellSize) with the XZY swizzle; rotation and scale ignored).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class GridLayout : Behaviour
    {
        /// <summary>How cell axes map to world axes: XZY (the only one the game uses) lays the grid's x/y on world X/Z.</summary>
        public enum CellSwizzle { XZY = 1 }

        public Vector3 cellSize = new Vector3(1, 1, 0);
        public CellSwizzle cellSwizzle;

        public Vector3 CellToWorld(Vector3Int cell)
            => transform.position + new Vector3(cell.x * cellSize.x, cell.z * cellSize.z, cell.y * cellSize.y);

        public Vector3Int WorldToCell(Vector3 worldPosition)
        {
            var local = worldPosition - transform.position;
            int C(float v, float step) => step == 0 ? 0 : (int)Math.Floor(v / step + 1e-5f);
            return new Vector3Int(C(local.x, cellSize.x), C(local.z, cellSize.y), C(local.y, cellSize.z));
        }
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
