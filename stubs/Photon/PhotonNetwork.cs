// Plain stand-in for the Photon PUN networking library (Photon.Pun): the game runs on one client,
// which owns every object.
namespace Photon.Pun
{
    public static class PhotonNetwork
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
