/*
 * Keeps this object turned the same way relative to a target by reapplying a stored rotation
 * offset after each frame's updates.
 */
using UnityEngine;

/// <summary>
/// 跟随目标转动：保持和目标之间的相对朝向
/// </summary>
public class FlockEntity : MonoBehaviour
{
    private Transform _target;
    private Quaternion _offset;

    public void Set(Transform target)
    {
        _target = target;
        // The offset is chosen so that target.rotation * _offset equals the current rotation,
        // which makes the first LateUpdate leave the object unchanged.
        _offset = Quaternion.Inverse(target.rotation) * transform.rotation;
    }

    private void LateUpdate()
    {
        if (_target != null)
        {
            transform.rotation = _target.rotation * _offset;
        }
    }
}
