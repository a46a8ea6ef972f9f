using UnityEngine;

public class MineBlast : MonoBehaviour
{
    private float AttackNum;
    // Start is called before the first frame update
    void Start()
    {
        AttackNum = (10 + PlayeData.GetAttackLevel() * 3) * PlayeData.GetCharacterLevel() * 2;
        Invoke("DestroyObj", 0.5f);
    }
    private void DestroyObj()
    {
        Destroy(this.transform.parent.gameObject);
        BattleController._instance.AntitankGrenadeNum = 0;
    }
    // Update is called once per frame
    void Update()
    {
        
    }
    void OnTriggerEnter(Collider collider)
    {             
        if (collider.tag == "Enemy")
        {
            Debug.Log("伤害"+ AttackNum);
            collider.GetComponent<Health>().RefreshHp(AttackNum);
        }
    }
    
}
