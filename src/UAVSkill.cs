/*
 * Controls a drone that follows the player and shoots the nearest enemy in range. Start puts it
 * under the level object, 5 units up at the player's position. Each frame UpdatePos picks a target
 * from the battle enemy list and the rigidbody is tweened toward the player. While a target
 * exists, the drone turns toward it and spawns a pooled bullet every 0.5 seconds.
 */
using UnityEngine;
using DG.Tweening;

public class UAVSkill : MonoBehaviour
{
    private float AttackDistance = 5.0f;
    private float TimeDelay = 1.0f;
    private float AttackNumber = 10f;
    private float AttackInterval = 0.5f;

    private Transform Follow;
    private Transform AttackTarget;
    private bool IsOnAttack;
    private bool IsArrive;
    private GameObject Bullet;

    public Transform Dor;

    private Rigidbody m_Rigidbody;
    private int loadindex; 
    // Start is called before the first frame update
    void Start()
    {
        if (BattleController._instance.m_Player != null)
        {
            Follow = BattleController._instance.m_Player.transform;
            transform.SetParent(BattleController._instance.LevelObj.transform);
            transform.position = new Vector3(Follow.position.x, 5, Follow.position.z);
        }  
        m_Rigidbody = GetComponent<Rigidbody>();
    }

    // Update is called once per frame
    void Update()
    {
        
        UpdatePos();        
        if (Follow != null)
        {
            // On the first frame a zero-length tween snaps the drone onto the player's position.
            // After that a new 2 second tween toward the player starts every frame, so the drone
            // trails behind.
            if (loadindex == 0)
            {
                m_Rigidbody.DOMove(Follow.position, 0.0f, false);
                loadindex++;
            }
            else
            {
                m_Rigidbody.DOMove(Follow.position, 2.0f, false);
            }
        }
           
        if (AttackTarget != null)
        {
            // The look point uses the drone's own height, so the drone turns only around the
            // vertical axis.
            transform.DOLookAt(new Vector3(AttackTarget.position.x, transform.position.y, AttackTarget.position.z),0.5f,AxisConstraint.None,null);
            AttackInterval -= Time.deltaTime;
            // AttackInterval is not reset when the target is lost, so a new target can be fired on
            // as soon as the leftover time runs out.
            if (AttackInterval <= 0)
            {
                AttackInterval = 0.5f;
                LoadBullet();
            }
        }
        
    }
    void FixedUpdate()
    {
          
    }
    void LateUpdate()
    {
        
    }
    private void LoadBullet()
    {
        Bullet = PoolControl.Instance.Spawn("Bullet/Bullet", Dor);
        // Each bullet removes itself after 3 seconds, gets the current target and uses bullet type
        // 5.
        Bullet.GetComponent<BulletController>().BulletDeleteSelf = 3f;
        Bullet.GetComponent<BulletController>().Target = AttackTarget;
        Bullet.GetComponent<BulletController>().BulletType = 5;
    }
    private void UpdatePos()
    {
        if (BattleController._instance.EnemyList == null)
            return;
        // Cleared each frame so that an enemy which died or left range is dropped.
        AttackTarget = null;
        // Find the closest enemy
        float distanceToClosestEnemy = Mathf.Infinity;
        for (int i = 0; i < BattleController._instance.EnemyList.Count; i++)
        {
            // Destroyed enemies compare equal to null under Unity's overloaded ==, so they are
            // skipped.
            if (BattleController._instance.EnemyList[i] != null)
            {
                Vector3 diff = (BattleController._instance.EnemyList[i].transform.position - this.transform.position);
                float curDistance = diff.sqrMagnitude;

                // Squared distances decide which enemy is nearest, and the plain distance check
                // against AttackNumber (10) means the result is the nearest enemy within 10 units,
                // or null. For example, enemies at 12 and 8 units give the one at 8, while a
                // single enemy at 12 gives none.
                if (curDistance < distanceToClosestEnemy)
                {
                    if (Vector3.Distance(BattleController._instance.EnemyList[i].transform.position, this.transform.position) < AttackNumber)
                    {
                        AttackTarget = BattleController._instance.EnemyList[i].transform;
                    }
                        
                    distanceToClosestEnemy = curDistance;
                }
            }
        }
    }
    
}
