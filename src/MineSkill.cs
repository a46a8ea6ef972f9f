using UnityEngine;

public class MineSkill : MonoBehaviour
{
    public GameObject MineBlastEffect;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    void OnTriggerEnter(Collider collider)
    {
        if(collider.tag == "Enemy")
        {
            MineBlastEffect.SetActive(true);
            this.gameObject.SetActive(false);          
            
        }

    }
}
