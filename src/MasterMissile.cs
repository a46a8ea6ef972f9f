/*
 * Damage zone that becomes active once scaled to 9.8 or more. It then hits the player or teammates
 * inside it; the player is skipped while any teammate remains. Any other collider, or contact
 * after a win, destroys the parent object.
 */
using DG.Tweening;
using UnityEngine;

public class MasterMissile : MonoBehaviour
{
    private float Hp;

    private void Start()
    {
        if (BattleController._instance.m_Player!=null)
        {
            // Captured once, so each blow equals the player's starting health, applied on every
            // physics step a target stays inside.
            Hp = BattleController._instance.m_Player.GetComponent<Health>().Hp;
        }
     
    }

    void Update()
    {



    }
    private void OnTriggerStay(Collider collider)
    {
        if (transform.localScale.x >= 9.8f)
        {
            if (collider.tag == "Player"|| collider.tag == "Teammate")
            {
                if (collider.tag == "Player" && BattleController._instance.TeammateList.Count>0)
                {
                    return;
                }
                if (!BattleController._instance.IsWin)
                {
                    collider.GetComponent<Health>().RefreshHp(Hp);
                }
                else
                {
                    Destroy(gameObject.transform.parent.gameObject);
                }
                
            }
            else
            {
                Destroy(gameObject.transform.parent.gameObject, 0.2f);
            }
        }
        
      
    }
 
    


}
