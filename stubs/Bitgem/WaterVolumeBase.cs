// Stands in for Bitgem's stylised water WaterVolumeBase (plain: no mesh; Rebuild fills a 100 x 50 x 100 tile grid
// through GenerateTiles and GetHeight answers the surface height over a filled tile, or null where there is none).
using UnityEngine;

namespace Bitgem.VFX.StylisedWater
{
    public class WaterVolumeBase : MonoBehaviour
    {
        public const int MaxTileX = 100, MaxTileY = 50, MaxTileZ = 100;

        public float TileSize = 1f;
        public bool ShowDebug;

        bool[,,] tiles;

        protected virtual void GenerateTiles(ref bool[,,] _tiles) { }

        public virtual void Validate() { }

        /// <summary>Validates, then regenerates the tile grid.</summary>
        public void Rebuild()
        {
            Validate();
            var t = new bool[MaxTileX, MaxTileY, MaxTileZ];
            GenerateTiles(ref t);
            tiles = t;
        }

        /// <summary>Tile (x, y, z) spans [(i - 1), i) * TileSize from the transform position on each axis (as the
        /// debug gizmos draw it); the surface is the top of the highest filled tile in the column.</summary>
        public float? GetHeight(Vector3 _position)
        {
            if (tiles == null) Rebuild();
            if (TileSize <= 0) return null;
            var p = transform.position;
            int x = (int)System.Math.Floor((_position.x - p.x) / TileSize) + 1;
            int z = (int)System.Math.Floor((_position.z - p.z) / TileSize) + 1;
            if (x < 0 || x >= MaxTileX || z < 0 || z >= MaxTileZ) return null;
            for (int y = MaxTileY - 1; y >= 0; y--)
                if (tiles[x, y, z]) return p.y + y * TileSize;
            return null;
        }
    }
}
