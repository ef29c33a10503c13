/*
 * Loads a config table from Resources the first time Instance is read. Init loads the TextAsset
 * named by AssetPath, passes its text to Add, and then calls OnLoaded. The two-parameter form
 * parses that text as a JSON array of rows into refList.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 配置表单例：第一次取 Instance 时从 Resources 读取 AssetPath 对应的表
/// </summary>
public abstract class BaseRefDataSingleton<T> where T : BaseRefDataSingleton<T>, new()
{
    private static T _instance;

    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new T();
                _instance.Init();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Resources 下的表名
    /// </summary>
    protected abstract string AssetPath { get; }

    /// <summary>
    /// 解析表的文本
    /// </summary>
    protected abstract void Add(string dt);

    public virtual void Init()
    {
        TextAsset asset = Resources.Load<TextAsset>(AssetPath);
        // A missing asset is only logged; OnLoaded still runs, refList stays empty, and lookups
        // such as Get then return null.
        if (asset == null)
        {
            DebugGame.LogError("Can't find table " + AssetPath);
        }
        else
        {
            Add(asset.text);
        }
        OnLoaded();
    }

    protected virtual void OnLoaded()
    {
    }
}

/// <summary>
/// 行数据为 D 的配置表：表文件是 D 的 JSON 数组
/// </summary>
public abstract class BaseRefDataSingleton<T, D> : BaseRefDataSingleton<T> where T : BaseRefDataSingleton<T, D>, new()
{
    public List<D> refList = new List<D>();

    public override void Init()
    {
        // Clearing first makes a second Init call reload the table instead of appending duplicate
        // rows.
        refList.Clear();
        base.Init();
    }

    protected override void Add(string dt)
    {
        refList.AddRange(JsonHelper.getJsonArray<D>(dt));
    }
}
