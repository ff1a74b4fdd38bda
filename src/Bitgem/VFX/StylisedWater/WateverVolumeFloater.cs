/*
 * Each frame, moves this object's y to the water height beneath it, keeping x and z.
 */
using UnityEngine;

namespace Bitgem.VFX.StylisedWater
{
	public class WateverVolumeFloater : MonoBehaviour

	{
		public WaterVolumeHelper WaterVolumeHelper;

		private void Update()
		{
			// An assigned helper is used first, with the static Instance as fallback.
			WaterVolumeHelper whm = WaterVolumeHelper ? WaterVolumeHelper : WaterVolumeHelper.Instance;

			if ( !whm )
			{
				return;
			}

			// A null height leaves y unchanged.
			transform.position = new Vector3( transform.position.x, whm.GetHeight( transform.position ) ?? transform.position.y, transform.position.z );
		}
	}
}
