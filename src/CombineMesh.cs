/*
 * On Start, merges child meshes into one mesh per material name. Each MeshFilter's shared mesh is
 * recorded with its world matrix and grouped by its renderer's material name, and its GameObject
 * is destroyed. A new "Combine" child then gets one GameObject per material name, holding the
 * combined Mesh and that material, with shadow casting off and shadow receiving on.
 */
using System.Collections.Generic;
using UnityEngine;

public class CombineMesh : MonoBehaviour
{
    void Start()
    {
        MeshFilter[] meshFilters = gameObject.GetComponentsInChildren<MeshFilter>();
        Dictionary<string, Material> materialDic = new Dictionary<string, Material>();
        Dictionary<string, List<CombineInstance>> instanceDic = new Dictionary<string, List<CombineInstance>>();

        for (int i = 0; i < meshFilters.Length; i++)
        {
            CombineInstance combineInstance = new CombineInstance();
            // The shared mesh is only read, so no instance copy is made; positions are baked in
            // world space from localToWorldMatrix.
            combineInstance.mesh = meshFilters[i].sharedMesh;
            combineInstance.transform = meshFilters[i].transform.localToWorldMatrix;
            // Grouping is by material name, so different materials that share a name are drawn
            // with whichever one was seen first.
            Material material = meshFilters[i].GetComponent<MeshRenderer>().sharedMaterial;
            //添加模型所用材质
            if (!materialDic.ContainsKey(material.name))
            {
                materialDic.Add(material.name, material);
            }

            //把材质使用情况记下来
            if (instanceDic.ContainsKey(material.name))
            {
                instanceDic[material.name].Add(combineInstance);
            }
            else
            {
                List<CombineInstance> instances = new List<CombineInstance>();
                instances.Add(combineInstance);
                instanceDic[material.name] = instances;
            }

            // Destroy takes effect at the end of the frame, after the combine below has run.
            Destroy(meshFilters[i].gameObject);
        }

        //生成父对象
        GameObject meshcombine = new GameObject("Combine");
        meshcombine.transform.parent = transform;

        //遍历材质和模型列表，生成新模型
        foreach (KeyValuePair<string, Material> md in materialDic)
        {
            //生成子对象
            GameObject go = new GameObject(md.Key);
            go.transform.parent = meshcombine.transform;

            MeshFilter filter = (MeshFilter)go.AddComponent(typeof(MeshFilter));
            filter.mesh = new Mesh();

            // Each instance's localToWorldMatrix is applied, so vertices end up in world
            // coordinates. A new Mesh uses 16-bit indices by default, which limits it to 65535
            // vertices.
            filter.mesh.CombineMeshes(instanceDic[md.Key].ToArray());

            MeshRenderer meshRenderer = (MeshRenderer)go.AddComponent(typeof(MeshRenderer));
            meshRenderer.sharedMaterial = md.Value;
            meshRenderer.castShadows = false;
            meshRenderer.receiveShadows = true;
        }
    }
}
