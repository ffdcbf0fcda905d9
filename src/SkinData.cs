using UnityEngine;
using LitJson;

/// <summary>
/// Serializable so Unity can store it in serialized fields.
/// </summary>
[System.Serializable]
public class SkinData
{
    /// <summary>
    /// 皮肤id
    /// </summary>
    public int id;
    /// <summary>
    /// 使用皮肤所花费的金币
    /// </summary>
    public int useGold;
}
