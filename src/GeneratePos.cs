/*
 * Lays out formation slot objects in rings around the player's Pos transform. LoadObj adds a slot
 * from the "Pos" prefab and OnDestroyObj removes one; both then call LoadPosL to recompute every
 * slot position from index, the slot count. The angle fields are accumulators that must be reset
 * to 90 before each layout. Load puts a teammate prefab at a given slot. Start depends on
 * BattleController._instance and its player already existing.
 */
using System.Collections.Generic;
using UnityEngine;

public class GeneratePos : MonoBehaviour
{
    public static GeneratePos _instance;
    Vector3 centerPos;
    public List<GameObject> ObjList;
    public Transform Player;
    public int index = 0;
    private float radius = 1f;

    int circle;
    bool IsTwoCircle;
    float angleIndex1 = 90;
    float angleIndex2 = 90;
    float angleIndex3 = 90;
    private void Start()
    {
        if (_instance == null)
        {
            _instance = this;
        }
        Player = BattleController._instance.m_Player.GetComponent<PlayerController>().Pos;
    }
    private void Update()
    {
    }
    /// <summary>
    /// 加载
    /// </summary>
    public void OnLoad()
    {
        LoadObj();
    }

    /// <summary>
    /// 销毁宝箱使用的
    /// </summary>
    public void OnDestroyObj(GameObject obj)
    {
        angleIndex1 = 90;
        angleIndex2 = 90;
        angleIndex3 = 90;
        for (int i = 0; i < ObjList.Count; i++)
        {
            if (ObjList[i] == obj)
            {
                Destroy(ObjList[i]);
                ObjList.RemoveAt(i);
            }
           
        }
        // index must stay equal to ObjList.Count, since LoadPosL reads the list up to index.
        index--;
        LoadPosL();
    }
    /// <summary>
    /// 默认加载方法
    /// </summary>
    public void LoadObj()
    {
        if (Player == null)
        {
            Player = BattleController._instance.m_Player.GetComponent<PlayerController>().Pos;
        }
        centerPos = Player.position;
        GameObject obj = Instantiate(Resources.Load("Pos")) as GameObject;
        // Slots are children of Player, so they follow its movement between relayouts.
        obj.transform.SetParent(Player);
        index++;
        angleIndex1 = 90;
        angleIndex2 = 90;
        angleIndex3 = 90;
        ObjList.Add(obj);
        LoadPosL();
    }



    public void LoadPosL()
    {
        centerPos = Player.position;
        // Slots 0 to 7 sit on a 0.7 ring, 8 to 23 on a 1.4 ring and the rest on 2.1, all at height
        // 0.2 and starting at 90 degrees, with angles converted to radians using 3.14.
        for (int i = 0; i < index; i++)
        {

            if (i <= 7)
            {
                radius = 0.7f;
                float x = centerPos.x + radius * Mathf.Cos(angleIndex1 * 3.14f / 180);
                float z = centerPos.z + radius * Mathf.Sin(angleIndex1 * 3.14f / 180);
                Vector3 pos = new Vector3(x, 0.2f, z);
                ObjList[i].transform.position = pos;
                ObjList[i].transform.localEulerAngles = Vector3.zero;
                if (index > 8)
                {
                    angleIndex1 = angleIndex1 + 45;
                }
                else
                {
                    // A full inner ring uses 45-degree steps; otherwise its slots share 360
                    // degrees by integer division, e.g. 3 slots step 120 and land at 90, 210 and
                    // 330.
                    angleIndex1 = angleIndex1 + (360 / index);
                }
            }
            else if (i > 7 && i <= 23)
            {
                 radius = 1.4f;
                float x = centerPos.x + radius * Mathf.Cos(angleIndex2 * 3.14f / 180);
                float z = centerPos.z + radius * Mathf.Sin(angleIndex2 * 3.14f / 180);
                Vector3 pos = new Vector3(x, 0.2f, z);
                ObjList[i].transform.position = pos;
                ObjList[i].transform.localEulerAngles = Vector3.zero;

                if (index > 23+1)
                {
                    angleIndex2 = angleIndex2 + 22;
                }
                else
                {
                    // The middle ring steps 22 degrees once index exceeds 24; otherwise it uses
                    // 360 divided by its slot count, e.g. index 12 puts 4 slots 90 degrees apart.
                    angleIndex2 = angleIndex2 + (360 / (index - 8));
                }
            }
            else if (i > 23)
            {
                radius = 2.1f;
                float x = centerPos.x + radius * Mathf.Cos(angleIndex3 * 3.14f / 180);
                float z = centerPos.z + radius * Mathf.Sin(angleIndex3 * 3.14f /180);
                Vector3 pos = new Vector3(x, 0.2f, z);
                ObjList[i].transform.position = pos;
                ObjList[i].transform.localEulerAngles = Vector3.zero;
                angleIndex3 = angleIndex3 + (360 / (index - 24));
            }
           


        }
    }
    /// <summary>
    /// 根据下表生成指定📍
    /// </summary>
    /// <param name="pos"></param>
    public void Load(Transform pos)
    {
        var teammate = Instantiate(Resources.Load("Player _1")) as GameObject;
        teammate.transform.SetParent(pos);
        teammate.transform.localPosition = Vector3.zero;
        teammate.transform.localEulerAngles = Vector3.zero;
    }

}
