using UnityEngine;
using Pathfinding;

public class SelfExplosion : MonoBehaviour
{
    private float AttackNum;
    // Start is called before the first frame update
    void Start()
    {
        AttackNum = (10 + PlayeData.GetAttackLevel() * 3) * PlayeData.GetCharacterLevel() * 2;
        Destroy(this.transform.parent.gameObject, 1.0f);
        
    }

    // Update is called once per frame
    void Update()
    {
    }

    void OnTriggerEnter(Collider collider)
    {
        if (collider.tag == "Enemy")
        {
            Debug.Log("伤害" + AttackNum);
            collider.GetComponent<Health>().RefreshHp(AttackNum);
        }
    }
}
