// Stand-in for DoozyUI, a UI kit: shows and hides the scene's objects by name and prints notifications.
using UnityEngine;

namespace DoozyUI
{
    public static class UIManager
    {
        public static void ShowUiElement(string elementName) { SetActive(elementName, true); }
        public static void HideUiElement(string elementName) { SetActive(elementName, false); }

        static void SetActive(string elementName, bool value)
        {
            foreach (var o in Engine.Find(elementName)) o.SetActive(value);
        }

        public static void ShowNotification(string prefabName, float lifetime, bool addToQueue, string title, Sprite icon)
        {
            Debug.Log("Notification: " + title + " [" + icon.name + "]");
        }

        public static void ShowNotification(string prefabName, float lifetime, bool addToQueue, string title, string message)
        {
            Debug.Log("Notification: " + (title + " " + message).Trim());
        }
    }
}
