/*
 * Lazily created single instance that, once InitAsset is called, holds the car model and skin UI
 * asset bundles loaded from fixed relative file paths.
 */
using UnityEngine;

public class AssetManager
{
    private static AssetManager _instance;
    /// <summary>
    /// 车辆模型资源
    /// </summary>
    public AssetBundle CarModel;
    /// <summary>
    /// 车辆皮肤UI资源
    /// </summary>
    public AssetBundle CarSkinUI;

    public static AssetManager Instance
    {
        get {
            if (_instance == null) {
                _instance = new AssetManager();
            }

            return _instance;
        }
    }

    public void InitAsset()
    {
        // Both bundle fields stay null until this method runs.
        CarModel = AssetBundle.LoadFromFile("AssetBundles/car/model.ab");
        CarSkinUI = AssetBundle.LoadFromFile("AssetBundles/car/skinui.ab");
        Debug.Log("加载资源完成");
    }
}
