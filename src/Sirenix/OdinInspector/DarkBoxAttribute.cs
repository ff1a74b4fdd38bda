/*
 * Attribute that optionally records a withBorders flag, which is false unless it is passed.
 */
using System;

namespace Sirenix.OdinInspector
{
    public class DarkBoxAttribute : Attribute
    {
        public readonly bool withBorders;

        public DarkBoxAttribute()
        {
        }

        public DarkBoxAttribute(bool withBorders)
        {
            this.withBorders = withBorders;
        }
    }
}
