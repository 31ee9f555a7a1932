using UnityEngine;

public class ShopScript : MonoBehaviour
{
    // Set when the shop should open on its gold section.
    public static bool bChangeToGold = false;
}
