/*
 * Base for wrappers holding a MonoBehaviour and its GameObject; a null component logs an error and
 * leaves both fields null.
 */
using UnityEngine;

public abstract class BaseWndItem<T> where T:MonoBehaviour
{
    public GameObject baseWnd;
    public T mono;
    public BaseWndItem(T _mono)
    {
        if (_mono == null)
        {
            Debug.LogError(typeof(T) +"Instance failure");
            return;
        }

        mono = _mono;
        baseWnd = _mono.gameObject;
    }
}
