/*
 * Reward box. When it first lands on layer 9, it snaps to the player's height and joins
 * GoldenPillar_1. The first bullet after that removes it from the list, starts its effect and
 * animator, adds 100 gold through RewardLevelPanel, and destroys it after 1.5 s.
 */
using System.Collections.Generic;
using UnityEngine;

public class RewardLevelBox : MonoBehaviour
{
    bool IsDrop;
    bool IsBeHit;
    public GameObject Effect;
    public Animator animator;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    private void OnCollisionEnter(Collision collision)
    {
        // IsDrop stops repeat collisions from adding the box to the list twice.
        if (collision.collider.gameObject.layer == 9 && !IsDrop)
        {
            transform.position = new Vector3(transform.position.x, BattleController._instance.m_Player.transform.position.y, transform.position.z);
            RewardLevel.GoldenPillar_1.Add(gameObject);
            IsDrop = true;
        }

    }

    private void OnTriggerEnter(Collider collider)
    {
        if (collider.tag == "Bullet" && IsDrop)
        {
            // Clearing IsDrop first means further bullets during the 1.5 s before destruction pay
            // nothing; the bullet itself is left untouched.
            IsDrop = false;
            RewardLevel.GoldenPillar_1.Remove(gameObject);
            Effect.SetActive(true);
            animator.enabled = true;
            RewardLevelPanel._instance.AddGold += 100;
            RewardLevelPanel._instance.AddGoldAnim();
            Destroy(gameObject,1.5f);
        }
    }
}
