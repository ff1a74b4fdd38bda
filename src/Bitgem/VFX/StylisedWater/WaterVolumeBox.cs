/*
 * Marks a solid rectangular block of water tiles, sized by dividing Dimensions by TileSize, and
 * clamps Dimensions when validated.
 */
using UnityEngine;

namespace Bitgem.VFX.StylisedWater
{
	[AddComponentMenu("Bitgem/Water  Volume (Box)")]
	public class WaterVolumeBox : WaterVolumeBase
	{
		public Vector3 Dimensions = Vector3.zero;

		protected override void GenerateTiles(ref bool[,,] _tiles)
		{
			// Tile counts round to nearest and stay within 1–100 on x and z and 1–50 on y; for
			// example, Dimensions.x 10 with TileSize 2 gives 5 tiles.
			int tileX = Mathf.Clamp( Mathf.RoundToInt( Dimensions.x / TileSize ), 1, 100 );
			int tileY = Mathf.Clamp( Mathf.RoundToInt( Dimensions.y / TileSize ), 1, 50 );
			int tileZ = Mathf.Clamp( Mathf.RoundToInt( Dimensions.z / TileSize ), 1, 100 );

			for ( int x = 0; x < tileX; x++ )
			{
				for ( int y = 0; y < tileY; y++ )
				{
					for ( int z = 0; z < tileZ; z++ )
					{
						_tiles[x, y, z] = true;
					}
				}
			}
		}

		public override void Validate()
		{
			// These limits are in world units, while GenerateTiles clamps tile counts, so the two
			// agree only when TileSize is 1.
			Dimensions.x = Mathf.Clamp( Dimensions.x, 1, 100 );
			Dimensions.y = Mathf.Clamp( Dimensions.y, 1, 50 );
			Dimensions.z = Mathf.Clamp( Dimensions.z, 1, 100 );
		}
	}
}
