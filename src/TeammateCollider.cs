/*
 * Recruits a waiting soldier when the player or an existing teammate enters its trigger. It then
 * registers the soldier with the battle, gives it a follow slot and sets its starting health.
 */
using DG.Tweening;
using UnityEngine;

public class TeammateCollider : MonoBehaviour
{
    #region
    public Teammate Team;
    public bool IsFollow;
    public GameObject Effect;
    public GameObject Mat;
    public int Type;//0冲锋 1悬赏
    #endregion

    #region//方法
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    private void OnTriggerEnter(Collider collider)
    {
        if (collider.tag == "Player" || collider.tag == "Teammate")
        {
            
            // IsFollow makes recruitment happen once. Only Type 0 recruits; Type 1 does nothing in
            // this handler.
            if (!IsFollow)
            {
                Effect.SetActive(false);
                if (Type == 0)
                {

                    JoinTips();
                    AudioManager._instance.PlayTeammateJoinAudioClick();
                    BattleController._instance.TeammateList.Add(Team.gameObject);
                    ExistenceLevel.TeammateNum--;
                    Team.tag = "Teammate";
                    Team.hero.enabled = true;
                    BattleController._instance.LoadMat(Mat, 1);
                    GeneratePos._instance.OnLoad();
                    // The loop does not stop at the first free slot, so the last childless slot in
                    // ObjList becomes Follow. If no slot is free, Follow stays unset and the
                    // soldier stays idle.
                    for (int i = 0; i < GeneratePos._instance.ObjList.Count; i++)
                    {

                        if (GeneratePos._instance.ObjList[i].transform.childCount == 0)
                        {
                            Team.Follow = GeneratePos._instance.ObjList[i].transform;
                            Team.gameObject.layer = 10;
                        }
                    }
                    IsFollow = true;
                    UpdateHp();
                }
            }

        }
    }
    /// <summary>
    /// 加入士兵出现提示
    /// </summary>
    private void JoinTips()
    {
        GameObject JoinTip = Instantiate(Resources.Load<GameObject>("UI/JoinTips"));
        JoinTip.GetComponent<JoinTips>().Target = Team.gameObject;
    }

    /// <summary>
    /// 更新血量
    /// </summary>
    private void UpdateHp()
    {
        // Health is 40 per soldier level plus 5 per player HP level. For example, Level 2 with HP
        // level 3 gives 80 + 15 = 95.
        int Hp = 20*Team.GetComponent<Teammate>().Level*2;
        Hp += PlayeData.GetHpLevel() * 5;
        Team.GetComponent<Health>().Hp = Hp;
    }
    #endregion
}
