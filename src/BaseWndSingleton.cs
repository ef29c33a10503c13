/*
 * Builds each window singleton on first access from the "UI/<class name>" prefab, inactive at
 * first. OnOpen and OnClose show and hide the window and use isOpen so AddListener and
 * RemoveListener run in pairs. When the GameObject is destroyed, WndDestroyNotify calls OnDestroy
 * to release the listeners, and the next Instance read builds a new window.
 */
using UnityEngine;

/// <summary>
/// 窗口单例：第一次取 Instance 时从 Resources 的 "UI/窗口类名" 视图建出窗口（先隐藏），
/// 窗口对象销毁时调 OnDestroy，之后再取时重建
/// </summary>
public abstract class BaseWndSingleton<TWnd, TMono> : BaseWnd where TWnd : BaseWndSingleton<TWnd, TMono>, new() where TMono : MonoBehaviour
{
    private static TWnd _instance;

    public TMono mono;

    public bool isOpen;

    public static TWnd Instance
    {
        get
        {
            // A destroyed Unity object compares equal to null, so a window whose object was
            // destroyed is rebuilt here.
            if (_instance == null || _instance.wnd == null)
            {
                _instance = new TWnd();
                GameObject go = Object.Instantiate(Resources.Load<GameObject>("UI/" + typeof(TWnd).Name));
                go.name = typeof(TWnd).Name;
                go.SetActive(false);
                _instance.OnInit(go);
            }
            return _instance;
        }
    }

    public override void OnInit(GameObject _wnd)
    {
        wnd = _wnd;
        _wnd.AddComponent<WndDestroyNotify>().onDestroy = OnDestroy;
        OnInit(_wnd.GetComponent<TMono>());
    }

    public virtual void OnInit(TMono _mono)
    {
        mono = _mono;
    }

    public virtual void OnDestroy()
    {
        // Through the isOpen guard, a window closed and then destroyed calls RemoveListener only
        // once.
        if (isOpen)
        {
            isOpen = false;
            RemoveListener();
        }
    }

    public override void OnOpen()
    {
        // Calling OnOpen again shows the window again but registers the listeners only once.
        if (!isOpen)
        {
            isOpen = true;
            AddListener();
        }
        wnd.SetActive(true);
    }

    public override void OnClose()
    {
        if (isOpen)
        {
            isOpen = false;
            RemoveListener();
        }
        wnd.SetActive(false);
    }

    public override void OnMidOpen()
    {
    }

    public override void OnMidClose()
    {
    }

    protected virtual void AddListener()
    {
    }

    protected virtual void RemoveListener()
    {
    }
}

/// <summary>
/// 窗口视图上的脚本基类
/// </summary>
public class BaseMono : MonoBehaviour
{
}

/// <summary>
/// 窗口对象销毁时通知窗口
/// </summary>
internal class WndDestroyNotify : MonoBehaviour
{
    internal System.Action onDestroy;

    private void OnDestroy()
    {
        onDestroy();
    }
}
