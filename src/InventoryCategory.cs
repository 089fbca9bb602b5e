/*
 * Shows a category heading by copying the given name into its label.
 */
using UnityEngine;

public class InventoryCategory : MonoBehaviour 
{
    public UILabel categoryName;
    
    public void InitCategory(string name){
        categoryName.text = name;
    }
}
