// Plain stand-in for the game's other networking library (GCenter.Pun): the game runs on one client,
// which owns every object.
namespace GCenter.Pun
{
    public static class GCenterNetwork
    {
        public static bool IsMine
        {
            get { return true; }
        }
    }
}
