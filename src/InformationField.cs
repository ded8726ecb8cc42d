/*
 * Holds one title and content pair of text: every title is stored uppercase, while content is
 * written exactly as given, so an empty string clears it.
 */
using UnityEngine;
using UnityEngine.UI;

public class InformationField : MonoBehaviour {
    
    #region references
    
    [Header("On Load")]
    public string onLoadTitleText;
    public string onLoadContentText;
    
    [Header("References")]
    public Text titleField;
    public Text contentField;
    
    #endregion

    private void Awake()
    {
    }

    public void SetInformation(string title, string content)
    {
        titleField.text = title.ToUpper();
        contentField.text = content;
    }
    
    public void SetTitle(string title)
    {
        titleField.text = title.ToUpper();
    }
    
    public void SetContent(string content)
    {
        contentField.text = content;
    }
}
