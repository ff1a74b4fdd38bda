/*
 * Attribute with no data that may be placed on any target.
 */
using System;

namespace Sirenix.OdinInspector
{
    [AttributeUsage(AttributeTargets.All)]
    public class InlineFoldoutAttribute : Attribute
    {
        public InlineFoldoutAttribute()
        {
        }
    }
}
