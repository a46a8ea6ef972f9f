/*
 * Returns its pooled object to the pool half a second after Spawn sets the timer running.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class CriticalHit : MonoBehaviour, IControl
{
    private bool IsCollider = true;
    private float DeleteColTime = 0.5f;   
    public void Spawn()
    {
        IsCollider = true;
    }
    public void UnSpawn()
    {

    }
    private void DeleteSelf()
    {
        PoolControl.Instance.UnSpawn(this.gameObject);
    }
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (IsCollider == true)
        {
            DeleteColTime -= Time.deltaTime;
            // The timer is reset before the object returns to the pool, so the next Spawn gets a
            // fresh 0.5 seconds.
            if(DeleteColTime <= 0)
            {
                IsCollider = false;
                DeleteColTime = 0.5f;
                DeleteSelf();
            }
        }
    }
    
}
