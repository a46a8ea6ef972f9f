/*
 * Chases and faces the player every LateUpdate, closing a time-scaled fraction of the remaining
 * gap each frame, so the pet slows as it nears.
 */
using UnityEngine;

public class PetMove : MonoBehaviour
{
    public Transform player;
    public float speed = 1;
    // Start is called before the first frame update
    void Start()
    {
        
    }
    void LateUpdate()
    {
        if (player != null)
        {
            PetSmoothFollow();
            transform.LookAt(player.position);
        }
       
    }

    void Update()
    {
        
    }
 

    /// <summary>
    /// 宠物平滑流动
    /// </summary>
    private void PetSmoothFollow()
    {
        transform.position = Vector3.Lerp(transform.position, player.position, Time.deltaTime * speed);
    }
}
