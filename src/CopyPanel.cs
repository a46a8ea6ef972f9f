using UnityEngine;
using UnityEngine.UI;

public class CopyPanel : MonoBehaviour
{
	// Start is called before the first frame update
	public Text Gold;
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
		// Set every frame, so gold changes show while open.
		Gold.text = PlayeData.GetGold().ToString();
	}
	//关闭
	public void OnClose()
	{
		gameObject.SetActive(false);
	}
}
