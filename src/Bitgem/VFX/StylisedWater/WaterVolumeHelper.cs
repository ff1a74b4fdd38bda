/*
 * Scene-wide helper that reports the water surface height at a position. It takes the volume's
 * base height and adds a sine plus cosine wave offset read from the volume material's float
 * properties. Awake stores the latest instance in the static Instance.
 */
using UnityEngine;

namespace Bitgem.VFX.StylisedWater
{
	public class WaterVolumeHelper : MonoBehaviour
	{
		private static WaterVolumeHelper instance;

		public WaterVolumeBase WaterVolume;

		public static WaterVolumeHelper Instance
		{
			get
			{
				return instance;
			}
		}

		public float? GetHeight(Vector3 _position)
		{
			// A missing volume, renderer or material gives 0 rather than null.
			if ( !WaterVolume )
			{
				return 0.0f;
			}

			MeshRenderer mr = WaterVolume.gameObject.GetComponent<MeshRenderer>();

			if ( !mr || !mr.sharedMaterial )
			{
				return 0.0f;
			}

			float? waterHeight = WaterVolume.GetHeight( _position );

			// A null height from the volume is passed through, so callers can keep their own
			// height.
			if ( !waterHeight.HasValue )
			{
				return null;
			}

			float waterFrequency = mr.sharedMaterial.GetFloat( "_WaveFrequency" );
			float waterScale = mr.sharedMaterial.GetFloat( "_WaveScale" );
			float waterSpeed = mr.sharedMaterial.GetFloat( "_WaveSpeed" );
			float waterTime = Time.time * waterSpeed;
			// The offset lies within ±2×_WaveScale; at x = z = 0 with a time term of 0 it is (0 +
			// 1)×_WaveScale.
			float scale = (Mathf.Sin( _position.x * waterFrequency + waterTime ) + Mathf.Cos( _position.z * waterFrequency + waterTime )) * waterScale;

			return waterHeight.Value + scale;
		}

		void Awake()
		{
			instance = this;
		}
	}
}
