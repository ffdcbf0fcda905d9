/*
 * Builds a fixed table of 39 skin prices on Start and indexes it by id, so other code can look up
 * a skin through the static instance.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;

[System.Serializable]
public class SkinConfig
{
    public int id;
    public int CostGold;
}

public class ConfigManager : MonoBehaviour
{
    public static ConfigManager instance;
    public SkinConfig[] SkinConfigRes;

    // Start is called before the first frame update
    void Start()
    {
        instance = this;
        CreateConfig();
        InitConfig();
    }

    public void CreateConfig()
    {
        SkinConfigRes = new SkinConfig[39];
        for (int i = 1; i <= 39; i++) {
            SkinConfig skin = new SkinConfig();
            skin.id = i;
            // Prices rise by id band: ids 1–3 are free, 4–12 cost 300, 13–21 cost 500, 22–33 cost
            // 1000 and 34–39 cost 2000; for example, id 15 costs 500.
            if (i <= 3) {
                skin.CostGold = 0;
            }
            else if (i <= 12) {
                skin.CostGold = 300;
            }
            else if (i <= 21) {
                skin.CostGold = 500;
            }
            else if (i <= 33) {
                skin.CostGold = 1000;
            }
            else {
                skin.CostGold = 2000;
            }
            SkinConfigRes[i - 1] = skin;
        }
    }

    private Dictionary<int, SkinConfig> SkinConfigs = new Dictionary<int, SkinConfig>();
    private void InitConfig()
    {
        instance = this;
        foreach (SkinConfig item in SkinConfigRes) {
            SkinConfigs.Add(item.id, item);
        }
    }

    public SkinConfig GetSkinConfigById(int id)
    {
        // Ids outside 1–39 are not keys, so the dictionary indexer throws KeyNotFoundException for
        // them.
        return this.SkinConfigs[id];
    }
}
