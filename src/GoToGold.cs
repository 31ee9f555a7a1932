/*
 * Sets the shop's gold flag, hides the confirmation panel and destroys the third ancestor after
 * 0.5 seconds.
 */
using UnityEngine;

public class GoToGold : MonoBehaviour
{

    public void GoldSection()
    {
        ShopScript.bChangeToGold = true;

        DoozyUI.UIManager.HideUiElement("AreYouSure");

        Destroy(transform.parent.parent.parent.gameObject, 0.5f);

    }

    
}
