/*
 * Each bullet hitting the pillar is removed, the pillar sinks 0.1 units, Effect replays from its
 * start position with a 0.5 s life, and RewardLevelPanel.Gold gains 0.5.
 */
using System.Collections.Generic;
using UnityEngine;

public class GoldenPillar : MonoBehaviour
{
    public GameObject Effect;
    private Vector3 effectPos;
    // Start is called before the first frame update
    void Start()
    {
        // Cached because each hit moves Effect back here, while the pillar itself keeps sinking.
        effectPos = Effect.transform.position;
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void OnTriggerEnter(Collider collider)
    {
        if (collider.tag == "Bullet")
        {
            collider.GetComponent<BulletController>().DeleteSelf();
            if (Effect != null)
            {
                Vector3 pos = transform.position;
                pos.y -= 0.1f;
                transform.position = pos;
                // E.g. starting at y 0, the 17th hit reaches -1.7 and the pillar leaves the list.
                // Later hits still pay gold, and Remove on a missing item does nothing.
                if (transform.position.y < -1.62f)
                {
                    RewardLevel.GoldenPillar_1.Remove(gameObject);
                }
                Effect.transform.position = effectPos;
                Effect.SetActive(true);
                Effect.GetComponent<RewardGold>().DeleteTime = 0.5f;
                RewardLevelPanel.Gold += 0.5f;
            } 
        }
    }
}
