/*
 * Builds an airplane as one mesh from part prefabs chosen by name in an AirPlaneConfig. The
 * AirPlanesElementsDatabase on the same object turns the config into part mesh filters and
 * renderers. AirPlaneGenerator then merges those meshes into its own MeshFilter and gives its
 * MeshRenderer the parts' materials. Start sets the static instance, the database and a default
 * config, then builds once, so any later call needs both to be set already.
 */
using UnityEngine;
using System.Collections.Generic;
// 请在项目中引入此脚本，添加到任意对象上都可以。
//调用GenerateAAirPlane()方法即可生成了。前提是要设置好config数据。
[System.Serializable]
public class AirPlaneConfig
{
    public string header;
    public string body;
    public string wing_part1;
    public string wing_part2;
    public string tail;
}

[System.Serializable]
public class AirPlaneElement
{
    public GameObject element;
    private GameObject temp;

    /// <summary>
    /// Both getters share one temporary copy of element, which is destroyed after 1 second. Once it
    /// is gone, temp compares equal to null, and the next call makes a new copy.
    /// </summary>
    public MeshRenderer GetMeshRenderer()
    {
        if(temp == null)
        {
            temp = (GameObject)GameObject.Instantiate(element);
            GameObject.Destroy(temp, 1f);
        }

        return temp.GetComponent<MeshRenderer>();
    }

    public MeshFilter GetMeshFilter()
    {
        if (temp == null)
        {
            temp = (GameObject)GameObject.Instantiate(element);
            GameObject.Destroy(temp, 1f);
        }

        return temp.GetComponent<MeshFilter>();
    }
}

[RequireComponent(typeof(AirPlanesElementsDatabase))]
public class AirPlaneGenerator : MonoBehaviour 
{
    public static AirPlanesElementsDatabase database;
    public static AirPlaneConfig config;
    public static AirPlaneGenerator instance;//方面外面引用的  外部设置 操作 飞机

    void Start()
    {
        instance = this;
        database = gameObject.GetComponent<AirPlanesElementsDatabase>();
        config = new AirPlaneConfig();
        config.body = "body01";
        config.header = "header01";
        config.tail = "tail01";
        config.wing_part1 = "wing_part1_01";
        GenerateAAirPlane();

    }
    /// <summary>
    /// 生成一架飞机
    /// </summary>
    public void GenerateAAirPlane()
    {
        List<MeshFilter> mesh = database.GetAirPlaneMeshFilterListByAirPlaneConfig(config);
        List<MeshRenderer> meshR = database.GetAirPlaneMeshRenderListByAirPlaneConfig(config);
        List<CombineInstance> combine = new List<CombineInstance>();
        foreach (MeshFilter m in mesh)
        {
            CombineInstance ci = new CombineInstance();
            ci.mesh = m.sharedMesh;
            ci.transform = m.gameObject.transform.localToWorldMatrix;
            combine.Add(ci);
        }
        MeshFilter Mf = transform.GetComponent<MeshFilter>();

        if (Mf == null)
        {
            Mf = gameObject.AddComponent<MeshFilter>();
        }
        // A new Mesh replaces any earlier one, and each part's world matrix bakes its position,
        // rotation and scale into the merged vertices. Each part keeps its own submesh, so it
        // takes its own material below.
        Mf.mesh = new Mesh();
        Mf.mesh.CombineMeshes(combine.ToArray(), false);

        MeshRenderer Mr = transform.GetComponent<MeshRenderer>();
        if (Mr == null)
        {
            Mr = gameObject.AddComponent<MeshRenderer>();
        }
        List<Material> mats = new List<Material>();
        // Materials from all parts are joined in renderer order, so a part with two materials adds
        // both.
        for (int i = 0; i < meshR.Count; i++)
        {
            mats.AddRange(meshR[i].sharedMaterials);
        }
        //对应实际的材质
        Mr.sharedMaterials = mats.ToArray();
    }
}
