/*
 * Builds water tiles from the child transforms. Each child's local position, divided by TileSize
 * and rounded, gives a start tile, and its local scale divided by TileSize and rounded gives the
 * tile count on each axis. Changing the child list triggers Rebuild. OnDrawGizmos draws the same
 * snapped boxes when ShowDebug is set.
 */
using UnityEngine;

namespace Bitgem.VFX.StylisedWater
{
	[AddComponentMenu("Bitgem/Water  Volume (Transforms)")]
	public class WaterVolumeTransforms : WaterVolumeBase
	{
		private void OnDrawGizmos()
		{
			if ( ShowDebug is false )
			{
				return;
			}

			for ( int i = 0; i < transform.childCount; i++ )
			{
				Vector3 childPosition = transform.GetChild( i ).localPosition;
				// The scale is already in tiles here, so only rounding remains below.
				Vector3 childScale = transform.GetChild( i ).localScale / TileSize;

				int tileX = Mathf.RoundToInt( childPosition.x / TileSize );
				int tileY = Mathf.RoundToInt( childPosition.y / TileSize );
				int tileZ = Mathf.RoundToInt( childPosition.z / TileSize );

				Vector3 childActualPosition = new Vector3( tileX, tileY, tileZ ) * TileSize;
				Vector3 childActualScale = new Vector3( Mathf.RoundToInt( childScale.x ), Mathf.RoundToInt( childScale.y ), Mathf.RoundToInt( childScale.z ) ) * TileSize;

				// The box centre adds half its size to the snapped corner and to the volume's
				// world position, then shifts back by one tile on each axis.
				Gizmos.DrawWireCube( childActualPosition + childActualScale / 2.0f + transform.position - new Vector3( TileSize, TileSize, TileSize ), childActualScale );
			}
		}

		private void OnTransformChildrenChanged()
		{
			// Adding, removing or reordering children regenerates the tiles.
			Rebuild();
		}

		protected override void GenerateTiles(ref bool[,,] _tiles)
		{
			for ( int i = 0; i < transform.childCount; i++ )
			{
				Vector3 childPosition = transform.GetChild( i ).localPosition;
				Vector3 childScale = transform.GetChild( i ).localScale / TileSize;

				// With TileSize 1, a local x of 3.2 rounds to tile 3, and a scale of 2.6 rounds to
				// 3 tiles, filling x = 3, 4 and 5.
				int tileX = Mathf.RoundToInt( childPosition.x / TileSize );
				int tileY = Mathf.RoundToInt( childPosition.y / TileSize );
				int tileZ = Mathf.RoundToInt( childPosition.z / TileSize );

				for ( int x = tileX; x < tileX + Mathf.RoundToInt( childScale.x ); x++ )
				{
					for ( int y = tileY; y < tileY + Mathf.RoundToInt( childScale.y ); y++ )
					{
						for ( int z = tileZ; z < tileZ + Mathf.RoundToInt( childScale.z ); z++ )
						{
							// Tiles outside the 100×50×100 grid are skipped, so a child partly
							// outside contributes only its overlap, and a negative start is cut
							// off rather than shifted.
							if ( x < 0 || x >= 100 ||
								 y < 0 || y >= 50 ||
								 z < 0 || z >= 100 )
							{
								continue;
							}

							_tiles[x, y, z] = true;
						}
					}
				}
			}
		}
	}
}
