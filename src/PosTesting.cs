/*
 * Probe for a spawn point: unless it has touched layer 9 within 0.5 s, or whenever it touches
 * layer 8, it removes itself from ExistenceLevel.pos, and from MasterBossPos in LevelType 4, then
 * destroys itself.
 */
using System.Collections.Generic;
using UnityEngine;

public class PosTesting : MonoBehaviour
{
    float DeadTime = 0.5f;
    private bool IsOnGround;

    // Start is called before the first frame update
    void Start()
    {
        Invoke("Dead", DeadTime);
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void Dead()
    {
        // IsOnGround is set only by a layer 9 trigger, so a probe that touched the ground in time
        // is kept.
        if (!IsOnGround)
        {
            if (BattleController.LevelType == 4)
            {
                BattleController._instance.MasterBossPos.Remove(gameObject.transform);
            }
            ExistenceLevel._instance.pos.Remove(gameObject);
            Destroy(gameObject);
        }

    }

    private void OnTriggerEnter(Collider collider)
    {
        // Layer 8 removes the point even after it has landed, because this check ignores
        // IsOnGround.
        if (collider.gameObject.layer == 8)
        {
            if (BattleController.LevelType == 4)
            {
                BattleController._instance.MasterBossPos.Remove(gameObject.transform);
            }
            ExistenceLevel._instance.pos.Remove(gameObject);
            Destroy(gameObject);
        }
        if (collider.gameObject.layer == 9)
        {
            IsOnGround = true;
        }
    }
}
