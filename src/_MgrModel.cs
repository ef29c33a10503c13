/*
 * Caches prefabs loaded from Resources in three dictionaries keyed by the requested name: main
 * models loaded by bare name, expression models from Motion/ and weapon models from Hero_Weapon/.
 * Each Get method hands a cached UiModelItem straight to the callback; otherwise its matching
 * Start method loads the prefab, caches a new UiModelItem wrapping it, then calls the callback.
 * InitLogout empties all three caches, so later requests load from Resources again.
 */
using System.Collections.Generic;
using UnityEngine;

public class MgrModel : BaseMgrSingleton<MgrModel>
{

    /// <summary>
    /// 模型列表 预制存储
    /// </summary>
    Dictionary<string, UiModelItem> list = new Dictionary<string, UiModelItem>();

    Dictionary<string, UiModelItem> expressionList = new Dictionary<string, UiModelItem>();

    Dictionary<string, UiModelItem> armsList = new Dictionary<string, UiModelItem>();
    
    
    public void InitLogout()
    {
        list.Clear();
        expressionList.Clear();
        armsList.Clear();
    }

    /// <summary>
    /// 获取朱模型obj
    /// </summary>
    /// <param name="Name"></param>
    /// <param name="_callback"></param>
    public void GetModelObj(string Name, System.Action<UiModelItem> _callback)
    {
        // The callback runs synchronously in both the cached and the loading path, before this
        // method returns.
        if (list.ContainsKey(Name))
        {
            _callback(list[Name]);
            return;
        }
        StartLoadObj(Name, _callback);
    }

    /// <summary>
    /// 获取表情模型obp
    /// </summary>
    /// <param name="Name"></param>
    /// <param name="_callback"></param>
    public void GetExpressionModelObj(string Name, System.Action<UiModelItem> _callback)
    {
        if (expressionList.ContainsKey(Name))
        {
            _callback(expressionList[Name]);
            return;
        }
        StartExpressionLoadObj(Name, _callback);
    }


    /// <summary>
    /// 或者arms的预制物
    /// </summary>
    /// <param name="name"></param>
    /// <param name="_callback"></param>
    public void GetArmsModelObj(string name, System.Action<UiModelItem> _callback)
    {
        if (armsList.ContainsKey(name))
        {
            _callback(armsList[name]);
            return;
        }
        StartArmsLoadObj(name, _callback);
    }

    public void StartLoadObj(string Name, System.Action<UiModelItem> _callback)
    {
        GameObject _obj = Resources.Load<GameObject>(Name);
        // When the prefab is missing only a warning is logged and the callback is never invoked,
        // so callers must not wait on it.
        if (_obj != null)
        {
            UiModelItem _modelItem = new UiModelItem();
            _modelItem.obj = _obj;
            // The guard stops Add from throwing when the name is already cached, e.g. if
            // StartLoadObj is called directly; the old entry stays while the caller receives the
            // new wrapper.
            if (!list.ContainsKey(Name))
            {
                list.Add(Name, _modelItem);
            }
            _callback(_modelItem);
        }
        else
        {
            DebugGame.LogWarning("ModelUi/" + Name + " 没有obj预制  ");
        }
    }

    /// <summary>
    /// 虚拟表情
    /// </summary>
    /// <param name="Name"></param>
    /// <param name="_callback"></param>
    public void StartExpressionLoadObj(string Name, System.Action<UiModelItem> _callback)
    {
        // Loads from the Motion/ folder but caches under the bare name, which is the key
        // GetExpressionModelObj looks up.
        GameObject _obj = Resources.Load<GameObject>("Motion/" + Name);
        if (_obj != null)
        {
            UiModelItem _modelItem = new UiModelItem();
            _modelItem.obj = _obj;
            if (!expressionList.ContainsKey(Name))
            {
                expressionList.Add(Name, _modelItem);
            }
            _callback(_modelItem);
        }
        else
        {
            DebugGame.LogWarning("Motion/" + Name + " 没有obj预制  ");
        }
    }


    /// <summary>
    /// arms
    /// </summary>
    /// <param name="name"></param>
    /// <param name="_callback"></param>
    public void StartArmsLoadObj(string name, System.Action<UiModelItem> _callback)
    {
        // Loads from Hero_Weapon/ but caches under the bare name that GetArmsModelObj checks.
        GameObject _obj = Resources.Load<GameObject>("Hero_Weapon/" + name);
        if (_obj != null)
        {
            UiModelItem _modelItem = new UiModelItem();
            _modelItem.obj = _obj;
            if (!armsList.ContainsKey(name))
            {
                armsList.Add(name, _modelItem);
            }
            _callback(_modelItem);
        }
        else
        {
            DebugGame.LogWarning("Hero_Weapon/" + name + " 没有obj预制  ");
        }
    }
}







/// <summary>
/// Wrapper held in MgrModel's caches; its loaders set only obj, leaving mono null.
/// </summary>
public class UiModelItem
{
    public GameObject obj;
    public ModelMono mono;
}
