/*
 * Abstract window contract: subclasses wrap a GameObject and implement init, open, close and
 * mid-stage hooks.
 */
using UnityEngine;

public abstract class BaseWnd
{
    public GameObject wnd;

    public abstract void OnInit(GameObject _wnd);

    public abstract void OnOpen();

    public abstract void OnClose();

    public abstract void OnMidOpen();

    public abstract void OnMidClose();
}
