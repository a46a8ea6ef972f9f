using UnityEngine;

public class EarlyWarning : MonoBehaviour, IControl
{
    float DeleteTime = 1;
    private bool IsDeleteSelf;
    public void Spawn()
    {
    }

    public void UnSpawn()
    {
    }

    // Start is called before the first frame update
    void Start()
    {
    }

    void DeleteSelf()
    {
        IsDeleteSelf = false;
        DeleteTime = 1;
        PoolControl.Instance.UnSpawn(gameObject);

    }
    // Update is called once per frame
    void Update()
    {
        if (!IsDeleteSelf)
        {
            DeleteTime -= Time.deltaTime;
            if (DeleteTime <= 0)
            {
                IsDeleteSelf = true;
                DeleteSelf();
            }
        }

    }
}
