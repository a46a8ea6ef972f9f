using UnityEngine;

/// <summary>
/// Tip that follows Targe 2 units below and removes itself after 2 seconds.
/// </summary>
public class JoinTips : MonoBehaviour
{
    public GameObject Targe;
    private void Start()
    {
        Invoke("DeleteSelf", 2);
    }
    void Update()
    {
        if (Targe != null)
        {
            transform.position = new Vector3(Targe.transform.position.x, Targe.transform.position.y-2f, Targe.transform.position.z);
        }
    }

    public void DeleteSelf()
    {
        Destroy(gameObject);
    }
}
