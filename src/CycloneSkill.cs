/*
 * Plays a one-shot cyclone. On enable it plays the particle effect and turns its sphere trigger on
 * for only 0.1 seconds, so only enemies overlapping in that window get the cyclone flag on their
 * EnemyMelee component. After 0.5 seconds it deactivates its parent, and OnDisable resets the
 * timer for the next activation.
 */
using UnityEngine;
using Pathfinding;

public class CycloneSkill : MonoBehaviour
{
    private float SurvivalNum = 0.5f;
    public ParticleSystem Effect;
    void OnEnable()
    {
        Effect.Play();
        this.GetComponent<SphereCollider>().enabled = true;
        Invoke("CloseCollider", 0.1f);  
    }
    private void OnDisable()
    {
        SurvivalNum = 0.5f;
    }
    private void CloseCollider()
    {
        this.GetComponent<SphereCollider>().enabled = false;
    }
    void Start()
    {      
        
    }

    // Update is called once per frame
    void Update()
    {
        SurvivalNum -= Time.deltaTime;
        if(SurvivalNum <= 0)
        {
            this.gameObject.transform.parent.gameObject.SetActive(false);
        }
    }
    void OnTriggerEnter(Collider collider)
    {
        if (collider.tag == "Enemy")
        {
            if (collider.GetComponent<EnemyMelee>() != null)
            {
                collider.GetComponent<EnemyMelee>().IsCycloneSkill = true;
            }
        }
    }
}
