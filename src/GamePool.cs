/*
 * Pools reusable GameObjects in stacks keyed by name. GetGO pops a live pooled object or loads the
 * prefab from the Resources folder named after the PoolType. RecycleGO hides the object, detaches
 * it and pushes it back. New objects are named with their key, so recycling by the object's name
 * returns it to the same stack. FxDuration lets an effect recycle itself that way.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 对象池：按名字从 Resources 取特效、模型、图标，回收后复用
/// </summary>
public class GamePool
{
    public enum PoolType
    {
        Effect,
        Model,
        Icon,
    }

    public static readonly GamePool instance = new GamePool();

    private Dictionary<string, Stack<GameObject>> _pool = new Dictionary<string, Stack<GameObject>>();

    /// <summary>
    /// 名字为空时返回 null；特效取名 "Effect_" + name
    /// </summary>
    public GameObject GetGO(string name, bool active, PoolType type)
    {
        if (string.IsNullOrEmpty(name))
        {
            return null;
        }
        string key = type == PoolType.Effect ? "Effect_" + name : name;
        Stack<GameObject> stack;
        GameObject go = null;
        if (_pool.TryGetValue(key, out stack))
        {
            // Destroyed objects compare equal to null in Unity, so they are popped and skipped
            // until a live one is found.
            while (stack.Count > 0 && go == null)
            {
                go = stack.Pop();
            }
        }
        if (go == null)
        {
            // The load path omits the prefix used for the key. For example, an Effect named "Hit"
            // loads "Effect/Hit" but is pooled as "Effect_Hit".
            GameObject prefab = Resources.Load<GameObject>(type + "/" + name);
            if (prefab == null)
            {
                return null;
            }
            go = Object.Instantiate(prefab);
            go.name = key;
        }
        // Detaching returns a reused object to the scene root before the caller places it.
        go.transform.SetParent(null);
        go.SetActive(active);
        return go;
    }

    public void RecycleGO(string name, Transform t)
    {
        if (t == null)
        {
            return;
        }
        t.gameObject.SetActive(false);
        t.SetParent(null);
        Stack<GameObject> stack;
        if (!_pool.TryGetValue(name, out stack))
        {
            stack = new Stack<GameObject>();
            _pool[name] = stack;
        }
        // The check keeps the same object from being pushed twice, so it cannot be handed out
        // twice. It scans the whole stack.
        if (!stack.Contains(t.gameObject))
        {
            stack.Push(t.gameObject);
        }
    }
}

/// <summary>
/// 特效自己的销毁时间（秒），大于 0 时不由使用者回收
/// </summary>
public class FxDuration : MonoBehaviour
{
    public float DestroyTime;

    private void OnEnable()
    {
        if (DestroyTime > 0)
        {
            StartCoroutine(Recycle());
        }
    }

    /// <summary>
    /// 到时自己回到对象池（先被回收而隐藏时不再回收）
    /// </summary>
    private IEnumerator Recycle()
    {
        yield return new WaitForSeconds(DestroyTime);
        // Recycling uses the object's own name, which GetGO set to the pool key.
        GamePool.instance.RecycleGO(name, transform);
    }

    /// <summary>
    /// 清掉拖尾（拖尾是美术，这里没有可清的点）
    /// </summary>
    public void ClearTrailRenderPoint()
    {
    }
}

/// <summary>
/// 声音（声音是无声的占位）
/// </summary>
public class MgrMusic
{
    public enum SoundType
    {
        Sound2D,
        Sound3D,
    }

    public static readonly MgrMusic Instance = new MgrMusic();

    private bool _paused;

    public void PlaySound(Vector3 pos, string name, float volume = 1f, SoundType type = SoundType.Sound2D, float pitch = 1f)
    {
        if (!_paused && !string.IsNullOrEmpty(name))
        {
            Resources.Load<AudioClip>("Sound/" + name);
        }
    }

    public void SoundPlayShot(string name)
    {
        // The sound plays at the world origin with the default volume, type and pitch.
        PlaySound(Vector3.zero, name);
    }

    public void SoundAllPause()
    {
        _paused = true;
    }
}
