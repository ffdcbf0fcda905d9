/*
 * Runs the skin shop panel. Show builds the item list once, then refreshes the gold label. The
 * GOLD_CHANGE and INIT_DATA events registered in Start keep the gold text and item states current
 * while the shop exists.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class ShopUI : MonoBehaviour
{
    public static ShopUI instance;
    public GameObject prefab;
    public Transform content;
    public Text GoldText;
    private GameObject view;
    private bool IsInitItems = false;
	private List<GameObject> list = new List<GameObject>();
    public void Show()
    {
        view.SetActive(true);
        InitItems();
        OnGoldChange();
    }

    public void Hide()
    {
        view.SetActive(false);
    }

    /// <summary>
    /// Refreshes every child of content that carries a SkinItem and skips the rest.
    /// </summary>
    public void UpdateSkinItems(){
        for(int i=0;i<content.childCount;i++){
            var trans = content.GetChild(i);
            var item = trans.GetComponent<SkinItem>();
            if(item){
                item.UpdateSkin();
            }
        }
    }

    void InitItems()
    {
        if (IsInitItems)
            return;

        IsInitItems = true;
        // Creates items for skins 1 to 36, each parented under content in id order.
        for (int i = 1; i <= 36; i++)
        {
            var item = GameObject.Instantiate(prefab);
            item.transform.SetParent(content);
            var SkinItemComponent = item.GetComponent<SkinItem>();
            SkinItemComponent.SetSkin(i);
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        instance = this;
        view = transform.Find("view").gameObject;
        EventManager.On(ListenerType.GOLD_CHANGE, OnGoldChange);
        EventManager.On(ListenerType.INIT_DATA, UpdateSkinItems);
    }

    void OnGoldChange()
    {
        // Concatenating with an empty string turns the number into text.
        GoldText.text = "" + LocalDataManager.instance.Gold;
    }

    // Update is called once per frame
    void Update()
    {

    }
}
