/*
 * Marker attribute based on PropertyAttribute; it adds no fields or behaviour.
 */
using UnityEngine;

namespace Bitgem.Core
{
    public class FlagEnumAttribute : PropertyAttribute
	{
	}
}
