/*
 * Shows the SDK version from TopOnManager in a text field and, one second later, makes this
 * object's Button destroy the object when clicked.
 */
using UnityEngine;
using UnityEngine.UI;
using Demo;

public class AboutCo : MonoBehaviour
{

    // 版本号  
    public Text _verText;

    void Start()
    {
        Invoke("OnInit", 1f);
    
        // 赋值  
        _verText.text = TopOnManager.Instance.sdkVer;
    }

    // 初始化  
    private void OnInit() {
        // 点击事件  
        gameObject.GetComponent<Button>().onClick.AddListener(onClickBtn);
    }
    // 关闭  
    private void onClickBtn() {
        Destroy(this.gameObject);
    }
}
