/*
 * Shows the player's gold every frame. On return it closes this panel and the tips panel, rebuilds
 * the player and restarts battle initialization with first argument 0 at the saved level.
 */
using UnityEngine;
using UnityEngine.UI;

public class BattlePanel : MonoBehaviour
{
    public Text GoldNum;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        GoldNum.text = PlayeData.GetGold().ToString();        
    }
    public void OnReturn()
    {
        this.gameObject.SetActive(false);
        UIManger._instance.PlayTipsPanel.SetActive(false);
        AudioManager._instance.PlayButtonAudioClick();
        ExistenceLevel.ExistenceIndex = 0;
        // DestroyImmediate removes the old player within this frame, before LoadPlayer creates the
        // new one.
        Object.DestroyImmediate(BattleController._instance.m_Player);
        BattleController._instance.LoadPlayer();
        BattleController._instance.Initialization(0, PlayeData.GetLevel());
        
    }
}
