using UnityEngine;
using UnityEngine.UI;

public class BtnPaging : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Makes this page button the current one; every other page button must be reset with
    /// SetDefault first, since nothing here clears them.
    /// </summary>
    public void SetHighlight()
    {
        this.gameObject.GetComponentInChildren<Text>().fontStyle = FontStyle.Bold;
        this.gameObject.GetComponentInChildren<Text>().color = UnityEngine.Color.yellow;
    }

    public void SetDefault()
    {
        this.gameObject.GetComponentInChildren<Text>().fontStyle = FontStyle.Normal;
        this.gameObject.GetComponentInChildren<Text>().color = UnityEngine.Color.white;
    }
}
