/*
 * Forwards a click on a minion entry to the menu script, sending either the whole Minion or its
 * separate fields, then hides the login panel.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class MinionSelected : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler  {
	public MenuScript menuScript;
	public Texture2D textureToSend;
	public string minionName;
	public int index;
	public string minionID;
	public int headType = 0;
	public int bodyType = 0;

	public Minion minion = null;

	public void OnPointerDown(PointerEventData eventData)
	{
	}

	public void OnPointerUp(PointerEventData eventData)
	{
	}

	public void OnPointerClick(PointerEventData eventData)
	{
		if (menuScript != null) {
			// With no Minion set, the separate fields go through the overload that takes index,
			// name, ID and head and body types.
			if (minion == null) {
                menuScript.MinionSelected(index, textureToSend, minionName, minionID, headType, bodyType);
			}
			else {
				menuScript.MinionSelected (minion, textureToSend);
			}
				
			DoozyUI.UIManager.HideUiElement("LoginPanel");
		}
		else
			Debug.LogError ("HERE!");
	}
}
