/*
 * Fills one achievement row from its data. When the icon is null, it returns after setting the
 * text, so the sprite and the mask keep their previous state.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;


public class UI_Acm_Item : MonoBehaviour
{
    public GameObject Mask;
    public Image Icon_image;
    public TextMeshProUGUI Acm_name;
    public TextMeshProUGUI Acm_Descripet;
   
    public void Init_Item(ACM_Data data)
    {
        
        Acm_name.text = data.name;
        Acm_Descripet.text = data.descripet;
        if (data.Icon==null)
        {
            return;
        }
        Icon_image.sprite = data.Icon;
        Mask.SetActive(!data.Is_Get);

    }
}
