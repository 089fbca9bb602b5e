/*
 * Each time the object is enabled, fills the title and body labels from the data model's tutorial
 * text for this id.
 */
using UnityEngine;
using ThriftDataModel;

public class SetTutorialText : MonoBehaviour {
    
    public UILabel title;
    public UILabel text;
    public int id;
    
    private void OnEnable() {
        
        // Set the text and title for this tutorial screen
        if (Singleton<DataModelManager>.Instance.DataModel.TutorialText.ContainsKey(id)) {
            
            TutorialTextEntry entry = Singleton<DataModelManager>.Instance.DataModel.TutorialText[id];
            
            title.text = entry.Title;
            text.text = entry.Text;
        }
        else {
            // A missing id leaves the labels as they were and only logs an error.
            Debug.LogError("Tutorial text id: " + id + " does not exist in DataModel!");
        }
    }
}
