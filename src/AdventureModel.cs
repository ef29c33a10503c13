/*
 * A pickup placed in front of a door. Init drops it onto the ground below, and half a second later
 * Update starts watching the local player's distance. When the player comes within Radius, the
 * pickup recycles itself, ends the current sub-mission and opens the event window for its id.
 */
using UnityEngine;

public class AdventureModel : MonoBehaviour
{
    public GameObject Fx;
    public float DoorForward;
    public float Radius;
    private bool _check;
    private float _time;
    private Vector3 _startPos;
    private Vector3 _endPos;
    private int _id;
    public void Init(int id)
    {
        _id = id;
        _time = 0f;
        _check = false;
        // This starts 20 units above the object and DoorForward ahead of it. The 50-unit ray only
        // hits layer 18, so if no ground lies within 30 units below, the position is left
        // unchanged.
        _startPos = transform.position + Vector3.up * 20f + transform.forward * DoorForward;
        if (Physics.Raycast(new Ray(_startPos, Vector3.down), out RaycastHit hit, 50f, 1 << 18))
        {
            _endPos = hit.point;
            transform.position = hit.point + Vector3.up * 2f;
        }
    }

    private void Update()
    {
        _time += Time.deltaTime;
        if (!_check && _time >= 0.5f)
        {
            _check = true;
        }

        // An _id of 0 or less never triggers. Clearing _check first stops a second trigger in the
        // same life.
        if (_id>0 && _check && Vector3.Distance(transform.position, PlayerCtrl.LocalPlayerInstance.SelfTrans.position) <= Radius)
        {
            _check = false;
            GamePool.instance.RecycleGO(name,transform);
            GameModeManager.Instance.CurMission.CurSubMission.SubMissionEnd();
            GameModeManager.Instance.UIFightBase.WndEvent.OnOpen(_id);
        }
    }
}
