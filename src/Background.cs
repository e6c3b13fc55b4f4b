/*
 * Swaps this object's Image between two sprites; any sprite other than background1 switches to
 * background1.
 */
using UnityEngine;
using UnityEngine.UI;

public class Background : MonoBehaviour
{

    public Sprite background1;
    public Sprite background2;

    public void ChangeBackground()
    {
        if (GetComponent<Image>().sprite == background1)
            GetComponent<Image>().sprite = background2;
        else
            GetComponent<Image>().sprite = background1;
    }
}
