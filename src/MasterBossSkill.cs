/*
 * Grows the inner ring to a 10 by 10 footprint over three seconds and turns on the blast effect
 * once its scale reaches 9.8. The object destroys itself as soon as the battle is won.
 */
using DG.Tweening;
using UnityEngine;

public class MasterBossSkill : MonoBehaviour
{
    public Transform InnerRing;
    public GameObject BlastEffect;
    public bool IsOpenBlast;

    private void Start()
    {
        InnerRing.DOScale(new Vector3(10f, 0.01f, 10f), 3f);
    }

    void Update()
    {
        if (BattleController._instance.IsWin)
        {
            Destroy(gameObject);
            return;
        }

        if (InnerRing!=null)
        {
            if (InnerRing.transform.localScale.x>=9.8f && !IsOpenBlast)
            {
                BlastEffect.SetActive(true);
                IsOpenBlast = true;
            }
        }
        
    }
}
