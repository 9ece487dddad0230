/*
 * UI slot showing an icon and a text: SetElement fills both fields, and ClearElement empties them.
 */
using UnityEngine;
using UnityEngine.UI;

public class InventoryElement : MonoBehaviour {
    [SerializeField] private Image Icon;
    [SerializeField] private Text Text;

    public void SetElement(Sprite _image, string _text){
        Icon.sprite = _image;
        Text.text = _text;
    }

    public void ClearElement(){
        Icon.sprite = null;
        Text.text = string.Empty;
    }

}
