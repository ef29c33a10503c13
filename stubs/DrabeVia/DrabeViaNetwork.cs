// Plain stand-in for the game's networking library (DrabeVia.Pun): the game runs on one client,
// which owns every object.
namespace DrabeVia.Pun
{
    public static class DrabeViaNetwork
    {
        public static bool IsMine
        {
            get { return true; }
        }

        public static bool IsMasterClient
        {
            get { return true; }
        }
    }
}
