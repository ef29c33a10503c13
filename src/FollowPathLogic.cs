/*
 * Steers a leader with the mouse and makes a chain of FollowItems trail behind it. While the left
 * button is held, the leader detaches, jumps to the layer-18 point under the cursor and turns
 * toward it. Otherwise it reattaches to Follow at a fixed offset while Follow spins. Each frame,
 * every item eases toward its parent's offset point and rotation, and the back half of the list
 * moves at half rate.
 */
using System.Collections.Generic;
using UnityEngine;

public class FollowPathLogic : MonoBehaviour
{
    public Transform Follow;
    public float FollowLerp = 0.1f;
    public float RotateLerp = 0.2f;
    public float RotateAngle = 720f;
    public List<FollowItem> List;


    private void Start()
    {
        var count = List.Count;
        for (int i = 0; i < count; i++)
        {
            // Unparenting lets each item lag behind its parent in world space instead of moving
            // rigidly with it.
            List[i].trans.parent = null;
        }
    }

    private void Update()
    {
        if (Input.GetMouseButton(0))
        {
            transform.parent = null;
            if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition),out RaycastHit hit, 999, 1<<18))
            {
                var pos = hit.point;
                // Height is fixed at 0.5. A zero direction is skipped because LookRotation needs a
                // nonzero vector.
                pos.y = 0.5f;
                if (pos - transform.position!=Vector3.zero)
                {
                    var q = Quaternion.LookRotation(pos - transform.position);
                    transform.rotation = Quaternion.Lerp(transform.rotation, q, 0.4f);
                }
                transform.position = pos;
            }
        }
        else
        {
            transform.position = Follow.position;
            transform.parent = Follow;
            transform.localRotation = Quaternion.identity;
            transform.localPosition = new Vector3(-6.5f, 0, 5.2f);
            Follow.Rotate(Vector3.up * Time.deltaTime * RotateAngle);
        }

        var count = List.Count;
        for (int i = 0; i < count; i++)
        {
            var item = List[i];
            // With 6 items only indexes 4 and 5 lag, because index 3 equals 3.0 and is not
            // greater.
            if (i > count*0.5f)
            {
                // The lerp starts from localPosition, which equals the world position because
                // Start left the items without a parent.
                item.trans.position = Vector3.Lerp(item.trans.localPosition, item.Parent.TransformPoint(item.ParentOffset), FollowLerp*0.5f);
                item.trans.rotation = Quaternion.Lerp(item.trans.rotation, item.Parent.rotation, RotateLerp*0.5f);
            }
            else
            {
                item.trans.position = Vector3.Lerp(item.trans.localPosition, item.Parent.TransformPoint(item.ParentOffset), FollowLerp);
                item.trans.rotation = Quaternion.Lerp(item.trans.rotation, item.Parent.rotation, RotateLerp);
            }
        }
    }

    
    
    /// <summary>
    /// Walks the hierarchy depth-first, adding each child whose name contains "109" with its parent
    /// and local offset. It recurses only into matches and appends to List, which must already
    /// exist.
    /// </summary>
    private void GetPoint(Transform parent)
    {
        var count = parent.childCount;
        for (int i = 0; i < count; i++)
        {
            var t = parent.GetChild(i);
            if (t.name.Contains("109"))
            {
                var item = new FollowItem(t, parent, t.localPosition, t.rotation);
                List.Add(item);
                GetPoint(t);
            }
        }
    }
}

/// <summary>
/// Serializable so List can be filled in the Inspector. Update reads only trans, Parent and
/// ParentOffset.
/// </summary>
[System.Serializable]
public class FollowItem
{
    public FollowItem(Transform trans, Transform parent, Vector3 offset, Quaternion rotation)
    {
        Parent = parent;
        this.trans = trans;
        Rotation = rotation;
        ParentOffset = offset;
    }

    public Transform trans;
    public Transform Parent;
    public Vector3 ParentOffset;
    public Quaternion Rotation;
}
