/*
 * Destroys the parent GameObject, and this object goes with it.
 */
using UnityEngine;

public class DestroySelf : MonoBehaviour
{
    public void DestroyParent()
    {
       Destroy(transform.parent.gameObject);
    }
}
