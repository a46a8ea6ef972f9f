/*
 * Hides its object after DeleteTime seconds, then sets the timer to 0.5 s; OnEnable rearms the
 * countdown when the object is shown again.
 */
using UnityEngine;

public class RewardGold : MonoBehaviour
{
    public float DeleteTime = 0.2f;
    bool IsDeleteSelf;
    public ParticleSystem  ps;
    ParticleSystem.MainModule mainModule;
    // Start is called before the first frame update
    void Start()
    {
        // Y is forced to 2.5 only once, in Start; later activations keep whatever height they are
        // given.
        transform.position = new Vector3(transform.position.x, 2.5f, transform.position.z);
        mainModule = ps.main;
        // With a Callback stop action, Unity calls OnParticleSystemStopped when the system stops.
        mainModule.stopAction = ParticleSystemStopAction.Callback;
    }
    void OnParticleSystemStopped()
    {
    }
    private void OnEnable()
    {
        IsDeleteSelf = false;
    }
    // Update is called once per frame
    void Update()
    {
        if (!IsDeleteSelf)
        {
            DeleteTime -= Time.deltaTime;
            if (DeleteTime <= 0)
            {
                gameObject.SetActive(false);
                DeleteTime = 0.5f;
                IsDeleteSelf = true;
            }
        }

    }
}
