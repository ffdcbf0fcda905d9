/*
 * Builds a hexagonal grid of Zero_OBJ copies around this object's position, parents them here and
 * records their transforms in MapItemTrans. Start publishes the static instance and builds the
 * grid, and CreateMap always clears the old grid first. Ring i holds 6i items: six corners plus
 * i-1 points on each edge. With RoundMax 10 that makes 1 + 3·10·11 = 331 items. ResetMap calls
 * ResetItem on every child, so each child must carry a MapItem component.
 */
using System.Collections.Generic;
using UnityEngine;

public class MapManager : MonoBehaviour
{
    public static MapManager instance;
    public int RoundMax = 10;
    public float Radius = 1;
    public GameObject Zero_OBJ;
    public List<Transform> MapItemTrans = new List<Transform>();//生成之后，用来随机的位置数组
    private float mapId;//地图总数，名称
    private Vector3[] Pos_6 = new Vector3[6];

    // Start is called before the first frame update
    void Start()
    {
        instance = this;
        CreateMap();
    }
    public void ResetMap()
    {
        for (int i=0;i<this.transform.childCount;i++)
        {
            this.transform.GetChild(i).GetComponent<MapItem>().ResetItem();
        }
    }
    // Update is called once per frame
    void Update()
    {

    }
    public void ClearMap()
    {
        // Resetting the counter makes names start again from MapItem_0.
        mapId = 0;
        MapItemTrans.Clear();
        // Iterates backwards because DestroyImmediate removes the child at once and shifts the
        // later indices.
        for (int i = this.transform.childCount-1; i >=0 ; i--)
        {
            DestroyImmediate(this.transform.GetChild(i).gameObject);
        }
    }
    private void initItem(GameObject obj)
    {
        obj.name = "MapItem_" + mapId;
        mapId += 1;
        obj.transform.parent = this.transform;
        MapItemTrans.Add(obj.transform);
    }
    public void CreateMap()
    {
        ClearMap();
        GameObject g_zero=GameObject.Instantiate(Zero_OBJ, this.transform.position, Quaternion.identity);
        initItem(g_zero);

        GameObject gobj;
        for (int i = 1; i <= RoundMax; i++)// 层级 每层间距为Radius
        {
            for (int j = 0; j < 6; j++)// 生成正六边边的顶点坐标
            {
                // Corner j lies at 60·j degrees on a circle of radius Radius·i, with sine on x and
                // cosine on z, so j = 0 points along +z.
                Pos_6[j] = new Vector3(Mathf.Sin(60 * j * Mathf.PI / 180) * Radius * i, 0, Mathf.Cos(60 * j * Mathf.PI / 180) * Radius * i) + this.transform.position;
                gobj = GameObject.Instantiate(Zero_OBJ, Pos_6[j], Quaternion.identity);
                initItem(gobj);

            }
            if (i > 1)
            {
                for (int k = 0; k < 6; k++)// 生成正六边边上（点坐标之间）的坐标（每条线上有（i-1）个坐标）
                {
                    int nextK = (k + 1) % 6;
                    Vector3 dir = Vector3.Normalize(Pos_6[nextK] - Pos_6[k]);
                    for (int m = 1; m < i; m++)
                    {
                        // A hexagon's side equals its circumradius Radius·i, so steps of Radius
                        // give i-1 evenly spaced points; for i = 2 that is one midpoint per edge.
                        Vector3 gPos = dir * (Radius * m) + Pos_6[k];
                        gobj = GameObject.Instantiate(Zero_OBJ, gPos, Quaternion.identity);
                        initItem(gobj);
                    }
                }
            }
        }
    }
}
