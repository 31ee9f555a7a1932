/*
 * Shows details for a chosen charity on two UI pages and lets the player join it for 20 Diamonds.
 * CharityClicked fills in the texts and shows the join button or the open button, depending on
 * whether PlayerPrefs holds a key named after the charity. YesBuyItem sets that key, takes the
 * cost and hides the confirmation panel. WhatCharity carries the last chosen name from
 * CharityClicked into YesBuyItem.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharityScript : MonoBehaviour
{
    public Text Page1Text;

    public Text Page2Title;
    public Text Page2Text;

    public Sprite[] Icons;

    public Image IconToChange;

    public GameObject JoinButton;

    public GameObject AlreadyEnrolledText;
    public GameObject OpenButton;

    public Button[] CharitiesEntered;

    public MenuScript MenuScriptRef;



    private CharityEvent CharityRef;

    /// <summary>
    /// Holds the charity that YesBuyItem will enroll, and doubles as its PlayerPrefs key.
    /// </summary>
    private string WhatCharity = "Big Brothers Big Sisters";
    void Start()
    {
        CharityRef = new CharityEvent();
        CharityClicked("Big Brothers Big Sisters");
    }

    void Update()
    {
        
    }

    public void CharityClicked(string id)
    {
        Page1Text.text = "Charity: " + id + "\nDays left: 14\n£Prizes: varies depending on rank";
        Page2Title.text = id;
        Page2Text.text = "a portion of the proceeds generated from this challenge will be donated to " + id + "!";

        // Only this name swaps the icon, so Icons needs at least three entries; other names keep
        // the sprite already shown.
        if(id == "Big Brothers Big Sisters")
        {
            IconToChange.sprite = Icons[2];
        }

        WhatCharity = id;

        if(!PlayerPrefs.HasKey(WhatCharity))
        {
            JoinButton.SetActive(true);
            OpenButton.SetActive(false);
        }
        else
        {
            JoinButton.SetActive(false);
            OpenButton.SetActive(true);
        }
    }

    

    public void YesBuyItem()
    {
        Debug.LogError("Change from PP to new stuff later");
        // With fewer than 20 Diamonds nothing changes and the confirmation panel stays open.
        if (UserStats.Instance.GetValue<int>("Diamonds") >= 20)
        {
            PlayerPrefs.SetInt(WhatCharity, 1);
            UserStats.Instance.SetValue("Diamonds", UserStats.Instance.GetValue<int>("Diamonds") - 20);
            JoinButton.SetActive(false);
            OpenButton.SetActive(true);
            DoozyUI.UIManager.HideUiElement("CharityAreYouSure");
        }
    }

    public void NoButton()
    {
        DoozyUI.UIManager.HideUiElement("CharityAreYouSure");
    }
}
