/*
 * Shows a 3D model in a UI hierarchy by parenting it under a scaled ModelAxis child created on the
 * given root. Create must be called before SetModel, which swaps in the new model and destroys the
 * previous one.
 */
using UnityEngine;

/// <summary>
/// 在界面上显示 3D 模型：模型挂在根节点下的 ModelAxis 上（这里不做渲染，辉光和待机动作不起作用）
/// </summary>
public class UIModelRenderer
{
    private Transform _axis;

    public GameObject Model { get; private set; }

    public static UIModelRenderer Create(GameObject root, int width, int height, float scale, bool orthographic)
    {
        var renderer = new UIModelRenderer();
        renderer._axis = new GameObject("ModelAxis").transform;
        renderer._axis.SetParent(root.transform, false);
        // The scale applies to every model later placed on the axis.
        renderer._axis.localScale = Vector3.one * scale;
        return renderer;
    }

    public void SetBloom(float threshold, float intensity, float radius, int iterations)
    {
    }

    /// <summary>
    /// 换上新模型（null 清空），旧模型销毁
    /// </summary>
    public void SetModel(GameObject model, float distance, float height, float offsetX, float size)
    {
        if (Model != null && Model != model)
        {
            // The old model is destroyed only when it differs from the new one, so setting the
            // same model again keeps it.
            Object.Destroy(Model);
        }
        Model = model;
        if (model != null)
        {
            model.transform.SetParent(_axis, false);
            // Height is subtracted, so a larger height moves the model down, and distance moves it
            // along local z.
            model.transform.localPosition = new Vector3(offsetX, -height, distance);
        }
    }

    public void RandomIdle(int min, int max)
    {
    }
}
