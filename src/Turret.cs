/*
 * Runs a temporary gun tower that grows in, aims at the nearest enemy within range and fires
 * bullets. Every DeleteTime seconds it re-deploys at the player's position instead of being
 * removed. Update handles the re-deploy timer, the target search and the firing cadence, and
 * Attack spawns the pooled sound and bullet.
 */
using DG.Tweening;
using UnityEngine;

public class Turret : MonoBehaviour
{
    #region
    public Transform Barrel;
    public Transform AttackTarget;
    public Transform Dor;
    private GameObject Bullet;//普通子弹
    public float AttackNumber = 12f;
    /// <summary>
    /// Starts at 0.5 for the first shot, then gives 1 second between shots.
    /// </summary>
    private float AttackSpace = 0.5f; //射击速度
    private int ArmsType = 4; //枪械类型
    public float DeleteTime = 15f;//删除自己
    private float LoadTime;//加载时间
    public AudioSource MachineGunTowerAudio;
    private GameObject Audio;//音效
    #endregion

    #region//方法
    // Start is called before the first frame update
    void Start()
    {
        transform.DOScale(new Vector3(0.8f,0.8f,0.8f), 0.5f);
    }

    // Update is called once per frame
    void Update()
    {
        if (BattleController._instance.IsWin || BattleController._instance.IsFail)
        {
            Destroy(this.gameObject);
        }
        LoadTime += Time.deltaTime;
        // Reaching DeleteTime resets LoadTime and replays the grow-in at the player's position
        // instead of destroying the tower.
        if (LoadTime >= DeleteTime)
        {
            LoadTime = 0;
            transform.localScale = new Vector3(0.1f,0.1f,0.1f);
            transform.DOScale(new Vector3(0.8f, 0.8f, 0.8f), 0.5f);
            transform.position = BattleController._instance.m_Player.transform.position;
            PlayMachineGunTowerAudioClick();
        }

        UpdatePos();
        if (AttackTarget != null && Vector3.Distance(transform.position, AttackTarget.position) < AttackNumber && AttackTarget.GetComponent<Health>().Hp > 0)
        {
            Vector3 v = AttackTarget.position - Barrel.transform.position;
            v.y = 0;
            // Only yaw changes, because v is flattened. Slerp covers 10% of the remaining turn
            // each frame, and the negated direction points the barrel's local -z axis at the
            // target.
            Barrel.transform.rotation = Quaternion.Slerp(Barrel.transform.rotation, Quaternion.LookRotation(-v), 0.1f);

            AttackSpace -= Time.deltaTime;
            // Requiring LoadTime of at least 0.5 keeps the tower silent for the first half second
            // after each deployment, which matches the 0.5-second grow-in.
            if (AttackSpace <= 0 && LoadTime >= 0.5f)//子弹打出去
            {
                Attack();
                AttackSpace = 1f;
            }

        }
    }
    /// <summary>
    /// 攻击
    /// </summary>
    private void Attack()
    {
        Audio = PoolControl.Instance.Spawn("Audio/AttackAudio", Dor);
        Audio.GetComponent<AttackAudio>().AudioType = ArmsType;
        Bullet = PoolControl.Instance.Spawn("Bullet/Bullet", Dor);
        Bullet.GetComponent<BulletController>().BulletDeleteSelf = 10f;
        Bullet.GetComponent<BulletController>().Target = AttackTarget;
        Bullet.GetComponent<BulletController>().BulletType = ArmsType;
    }

    /// <summary>
    /// 更新位置
    /// </summary>
    private void UpdatePos()
    {
        // Keeps the nearest enemy only if it is within AttackNumber; otherwise the previous target
        // stays. Update re-checks range and health before firing.
        if (BattleController._instance.EnemyList == null)
        {
            return;
        }

        float minSqrDistance = Mathf.Infinity;
        foreach (GameObject enemy in BattleController._instance.EnemyList)
        {
            if (enemy != null)
            {
                Vector3 diff = enemy.transform.position - transform.position;
                float sqrDistance = diff.sqrMagnitude;
                if (sqrDistance < minSqrDistance)
                {
                    if (Vector3.Distance(enemy.transform.position, transform.position) < AttackNumber)
                    {
                        AttackTarget = enemy.transform;
                    }
                    minSqrDistance = sqrDistance;
                }
            }
        }
    }

    public void PlayMachineGunTowerAudioClick()
    {
      
        // Checks the global mute flag before playing the deployment sound.
        if (AudioManager._instance.IsCloseAudio)
        {
            return;
        }
        MachineGunTowerAudio.Play();
    }

    #endregion
}
