/*
 * Sets a level node's sprite and type icon from the saved level. The node loads sprite "0" from
 * UI/Main by default, "1" when levelNum is the current level and "2" when it is below it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LevelDisplay : MonoBehaviour
{
    public int Type;
    public int levelNum;    
    public int IsComplete;
    public List<GameObject> Icon;
    // Start is called before the first frame update
    void Start()
    {
        
    }
    private void OnEnable()
    {
        LoadSprite(0);
        for (int i = 0; i < Icon.Count; i++)
        {
            Icon[i].SetActive(false);
        }
        // Type 0 shows no icon; Type n shows Icon[n - 1], so Type must not exceed Icon.Count.
        if (Type != 0)
        {
            Icon[Type - 1].SetActive(true);
        }

        if (levelNum == PlayeData.GetLevel())
        {
            LoadSprite(1);

        }
        else if (levelNum < PlayeData.GetLevel())
        {
            LoadSprite(2);
        }
    }
    // Update is called once per frame
    void Update()
    {

        
    }
    private void LoadSprite(int type)
    {
        string imageName;
        if(type == 1)
        {
            imageName = "1";
        }
        else if(type == 2)
        {
            imageName = "2";
        }
        else
        {
            imageName = "0";
        }
            
        gameObject.GetComponent<Image>().sprite = Resources.Load<Sprite>("UI/Main/" + imageName);
    }
}
