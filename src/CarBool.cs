/*
 * A pooled moving object: Spawn resets its rotation and schedules DeleteSelf to hand it back to
 * PoolControl two seconds later. Each physics step moves it along its up axis and writes into te a
 * gold amount chosen from the first two characters of its GameObject name.
 */
using UnityEngine;
using UnityEngine.UI;

public class CarBool : MonoBehaviour, IControl
{
    float time;
    int index;
    public Text te;
    public void Spawn()
    {
        Debug.Log("从对象池里面取出一个游戏物体");
        //销毁生成的对象
        Invoke("DeleteSelf", 2);
        transform.localEulerAngles = new Vector3(0, 0, 0);
    }

    public void UnSpawn()
    {
        Debug.Log("把游戏物体放入对象池");
    }

    void DeleteSelf()
    {
        PoolControl.Instance.UnSpawn(gameObject);
    }

    void FixedUpdate()
    {
        // Substring(0, 2) throws if the name has fewer than two characters; e.g. a name starting
        // "03" shows 20.
        te.text = AddGold(name.Substring(0, 2)).ToString();
        time += Time.deltaTime;
        transform.Translate(transform.up * Time.deltaTime * 40);
    }
    void Update()
    {
    }

    /// <summary>
    /// Only "01" to "10" set index. Any other prefix returns the value left by the last match, or 0
    /// if nothing has matched yet.
    /// </summary>
    public int AddGold(string name)
    {
        if (name == "01")
        {
            index = 10;
        }
        else if(name == "02")
        {
            index = 15;
        }
        else if(name == "03")
        {
            index = 20;
        }
        else if (name == "04")
        {
            index = 40;
        }
        else if (name == "05")
        {
            index = 50;
        }
        else if (name == "06")
        {
            index = 60;
        }
        else if (name == "07")
        {
            index = 80;
        }
        else if (name == "08")
        {
            index = 100;
        }
        else if (name == "09")
        {
            index = 150;
        }
        else if(name == "10")
        {
            index = 500;
        }
        return index;
    }
}
