using UnityEngine;

/// <summary>
/// Tip that follows Target 2 units below and removes itself after 2 seconds.
/// </summary>
public class JoinTips : MonoBehaviour
{
    public GameObject Target;
    private void Start()
    {
        Invoke("DeleteSelf", 2);
    }
    void Update()
    {
        if (Target != null)
        {
            transform.position = new Vector3(Target.transform.position.x, Target.transform.position.y-2f, Target.transform.position.z);
        }
    }

    public void DeleteSelf()
    {
        Destroy(gameObject);
    }
}
