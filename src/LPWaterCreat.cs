/*
 * Loads the Water prefab synchronously through a ResLoader, places an instance under the given
 * parent at its local origin, swaps its renderer shader, initialises its low-poly water component
 * and then returns the loader to the cache.
 */
using Ixberex;
using UnityEngine;

public class LPWaterCreat : TSingleton<LPWaterCreat>
{
    public void CreatWater(Transform parent,string name)
    {
        string assetName = "Water";
        ResLoader loader = ResLoader.Allocate("Water");
        loader.Add2Load(assetName);
        loader.LoadSync();
        IRes assetItemRes = ResMgr.S.GetRes(assetName);
        // The loader goes back to the cache once the load is done; on either failed load no object
        // is created.
        if (assetItemRes == null || assetItemRes.asset == null)
        {
            loader.Recycle2Cache();
            return;
        }
        // A loaded asset that is not a GameObject casts to null here and is handled like a failed
        // load.
        GameObject waterPrefab = assetItemRes.asset as GameObject;
        if(waterPrefab == null)
        {
            loader.Recycle2Cache();
            return;
        }

        GameObject go = GameObject.Instantiate(waterPrefab);
        go.name = "Water_plan_b";
        go.transform.SetParent(parent.transform);
        go.transform.localPosition = Vector3.zero;
        // Uniform scale of 3, so a prefab one unit wide spans three units in the parent's space.
        go.transform.localScale = Vector3.one * 3f;
        go.GetComponent<Renderer>().material.shader = ShaderFinder.FindShader("Standard");
        go.SetActive(false);
        go.GetComponent<Renderer>().material.shader = ShaderFinder.FindShader("LowPolyWater/Advanced");
        go.SetActive(true);
        go.GetComponent<LPWAsset.LowPolyWaterScript>().Init();
        loader.Recycle2Cache();
    }
}
