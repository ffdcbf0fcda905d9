/*
 * Shows one shop tile for a skin id. A skin is paid off in steps of 100 gold, tracked as useGold
 * against the config's CostGold. UpdateSkin derives the lock and in-use markers from that balance,
 * and OnClickItem either pays the next step or selects an unlocked skin.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkinItem : MonoBehaviour
{
    int skinId;
    public Image car_image;
    public GameObject LockImage;
    public Text Gold;
    public GameObject UseSkin;

    public void SetSkin(int skin)
    {
        skinId = skin;
        Sprite car = GameObject.Instantiate(Resources.Load("Skin/Car_" + skinId, typeof(Sprite))) as Sprite;
        car_image.sprite = car;
        UpdateSkin();
    }


    public void UpdateSkin()
    {
        var skinData = LocalDataManager.instance.getSkinDataById(skinId);
        var skinConfig = ConfigManager.instance.GetSkinConfigById(skinId);
        // This is the remaining price; a CostGold of 300 with 200 paid leaves 100 and keeps the
        // lock shown.
        int cost = skinConfig.CostGold - skinData.useGold;
        Gold.text = "" + cost;
        if (cost > 0)
        {
            LockImage.SetActive(true);
        }
        else
        {
            LockImage.SetActive(false);
            // The in-use marker is changed only for unlocked skins.
            if (LocalDataManager.instance.SkinId == skinId)
            {
                UseSkin.SetActive(true);
            }
            else
            {
                UseSkin.SetActive(false);
            }

        }
    }



    public void OnClickItem()
    {
        var skinData = LocalDataManager.instance.getSkinDataById(skinId);
        var skinConfig = ConfigManager.instance.GetSkinConfigById(skinId);

        int cost = skinConfig.CostGold - skinData.useGold;
        if (cost > 0)
        {
            //可以购买
            if (LocalDataManager.instance.Gold >= 100)
            {
                LocalDataManager.instance.Gold -= 100;
                skinData.useGold += 100;
                // The unlock event fires only when the paid total lands exactly on CostGold.
                if(skinData.useGold == skinConfig.CostGold){
                    Umeng.Analytics.Event("unlock_skin", "skin_" + skinId);
                }
                LocalDataManager.instance.SaveSkinData();
                UpdateSkin();
            }
        }
        else
        {
            
            if(LocalDataManager.instance.SkinId != skinId ){
                LocalDataManager.instance.SkinId = skinId;
                Umeng.Analytics.Event("use_skin", "skin_" + skinId);
                GameManager.instance.UseSkin();
                ShopUI.instance.UpdateSkinItems();
                ShopUI.instance.Hide();
            }
            
        }
    }
}
