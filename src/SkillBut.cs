/*
 * Handles one offered skill button: a click highlights it among its sibling buttons, loads its
 * intro and highlight sprites by SkillID, and stores SkillID in the static SkillPanel.SkillId that
 * SkillPanel.OnChoiceSkill later applies. SkillPanel assigns SkillID when it rolls the offers.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class SkillBut : MonoBehaviour
{
    /// <summary>
    /// ID：1拳击,2枪械，3刀剑，4自动炮，5暴击，6移动速度，7,旋风斩，8UAV，9地雷，10极冻自爆，11燃烧自爆，12手雷
    /// </summary>
    public int SkillID;
    public Image Introduce;

    //当前按钮
    private Button but;
    private List<Button> Skill;

    //选中状态标志
    public GameObject OnChoice;


    void Start()
    {
        but = this.GetComponent<Button>();

        // The parent must carry a SkillPanel; its button list is shared here, and Start has to run
        // before the first click.
        Skill= transform.parent.GetComponent<SkillPanel>().SkillBut;
    }
    void Update()
    {
        
    }

    public void OnClick()
    {
        OnChoice.SetActive(true);

        //启用介绍底部
        Introduce.gameObject.SetActive(true);

        LoadSkillIntroduce(SkillID);
        //未按下按钮隐藏标志
        for (int i = 0; i < Skill.Count; i++)
        {
            // Child 0 of each button is its selection mark. All are hidden, then this button's own
            // mark is shown.
            Skill[i].transform.GetChild(0).gameObject.SetActive(false);
        }
        //按下按钮 状态标志打开
        transform.GetChild(0).gameObject.SetActive(true);
        //当前按钮判断技能
        OnSelect(SkillID);

        // Static, so SkillPanel reads the pick without holding a reference to this button.
        SkillPanel.SkillId = SkillID;
    }
    /// <summary>
    /// 载入技能介绍
    /// </summary>
    void LoadSkillIntroduce(int index)
    {
        // For example, SkillID 7 loads the sprite at "Skill/Introduce/7".
        Introduce.sprite = Resources.Load<Sprite>("Skill/Introduce/" + index);
    }
    void OnSelect(int index)
    {
        transform.GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>("Skill/ButClick/" + index);
    }
}
