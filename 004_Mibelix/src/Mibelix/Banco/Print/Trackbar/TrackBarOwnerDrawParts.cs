/*
 * Flags for trackbar parts to owner-draw; combine Ticks 1, Thumb 2, Channel 4.
 */
namespace Mibelix.Banco.Print.Trackbar
{
    using System;

    [Flags]
    internal enum TrackBarOwnerDrawParts
    {
        Channel = 4,
        None = 0,
        Thumb = 2,
        Ticks = 1
    }
}
