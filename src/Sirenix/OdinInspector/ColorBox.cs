/*
 * Attribute with no data, so only its presence can matter.
 */
using System;

namespace Sirenix.OdinInspector
{
    public class ColorBox : Attribute
    {
        public ColorBox()
        {
        }
    }
}
