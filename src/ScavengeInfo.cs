/*
 * Popup that shows a scavenged item's name and sprite. When the item is null, it shows a
 * nothing-found line and hides the image. DestroyInfo removes the popup object.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScavengeInfo : MonoBehaviour
{
    [SerializeField] Text itemText;
    [SerializeField] Image itemImage;

    public void Init(ItemSpecs item)
    {
        if (item != null) 
        {
            itemText.text = "+ " + item.itemName;
            itemImage.sprite = item.itemSprite;
        }
        else 
        {
            itemText.text = "Nothing found...";
            itemImage.gameObject.SetActive(false);
        }
    }

    public void DestroyInfo()
    {
        Destroy(gameObject);
    }
}
