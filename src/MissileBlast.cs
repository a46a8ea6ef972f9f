using UnityEngine;

/// <summary>
/// Blast area of a missile. Only Type 0 hurts enemies, for 10 + 3 * attack level; Type 1 deals no
/// damage here.
/// </summary>
public class MissileBlast : MonoBehaviour
{
    public int Type; //0 普通 1 boss阶段爆炸
    public int AttackNum;
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
    void OnTriggerEnter(Collider collider)
    {
        if(Type == 0)
        {
            AttackNum = 10 + PlayeData.GetAttackLevel() * 3;
            if (collider.tag == "Enemy")
            {
                if (collider.GetComponent<Health>().Hp >= 0)
                {
                    collider.GetComponent<Health>().RefreshHp(AttackNum);
                }
            }
        }
    }
}
