/*
 * Visual states of trackbar parts with explicit values Normal 1, Hot 2, Active 3, Disabled 5.
 */
namespace Mibelix.Banco.Print.Trackbar
{
    internal enum TrackBarItemState
    {
        Active = 3,
        Disabled = 5,
        Hot = 2,
        Normal = 1
    }
}
