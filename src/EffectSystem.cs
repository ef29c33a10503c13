/*
 * Turns a moving character away from walls: when this trigger touches an object tagged Wall or
 * BoundWall, the master client reflects fromPC's heading off the wall surface. fromPC must be
 * assigned before any contact.
 */
using UnityEngine;
using Photon.Pun;

public class EffectSystem : MonoBehaviour {
    private float spColliderRadius = 0.1f;
    [HideInInspector]
    public PlayerCtrl fromPC;
    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject != null)
        {
            if (other.CompareTag("Wall") || other.CompareTag("BoundWall"))
            {
                // 因为在本地逻辑更加准确，所以不广播。如果真的需要广播，需要把此逻辑放到Raycast前
                if (PhotonNetwork.IsMasterClient)
                {
                    RaycastHit hit;
                    // The cast starts one MoveForward step behind the character and looks up to 5
                    // units ahead on the Wall layer; MoveForward (1,0,0) hitting a normal of
                    // (-1,0,0) reflects to a heading of (-1,0,0).
                    var preForward = fromPC.transform.position - fromPC.MoveForward;
                    DebugGame.DrawLine(preForward,preForward+new Vector3(0,2,0),Color.cyan,2);
                    if (Physics.SphereCast(preForward, spColliderRadius, fromPC.MoveForward, out hit, 5, 1 << LayerMask.NameToLayer("Wall"))) {
                        var reflectDir = Vector3.Reflect(fromPC.MoveForward, hit.normal);
                        DebugGame.DrawLine(preForward,preForward+reflectDir*2,Color.red,2);
                        DebugGame.DrawLine(hit.point,hit.point+new Vector3(0,2,0),Color.blue,2);
                        fromPC.MoveRotation = Quaternion.LookRotation(reflectDir);
                    }
                }
            }
        }
    }
}
