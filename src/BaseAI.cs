/*
 * Init keeps the given controller, adds a NavMeshAgent to its GameObject and starts the agent
 * stopped.
 */
using UnityEngine;
using UnityEngine.AI;

public class BaseAI : MonoBehaviour {
    public NavMeshAgent nMA;
    public PlayerCtrl playerCtrl;

    public void Init (PlayerCtrl _playerCtrl) 
    {
        playerCtrl = _playerCtrl;
        nMA = playerCtrl.gameObject.AddComponent<NavMeshAgent>();
        nMA.isStopped = true;
    }
    private void Update ()
    {

    }
}
