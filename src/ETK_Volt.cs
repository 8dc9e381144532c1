/*
 * Voltage channel identifiers as single-bit flags that can be OR-ed together. Max is 7, the number
 * of channel flags, and All uses its own bit, 0x80.
 */
using System;

namespace ETK_Demo
{
    class ETK_Volt
    {
        public const UInt32 VCore   = 0x0001;
        public const UInt32 VBat    = 0x0002;
        public const UInt32 VSB     = 0x0004;
        public const UInt32 P33V    = 0x0008;
        public const UInt32 P50V    = 0x0010;
        public const UInt32 P120V   = 0x0020;
        public const UInt32 N120V   = 0x0040;
        public const Int32 Max    = 0x0007;

        public const UInt32 All     = 0x0080;
    }
}
