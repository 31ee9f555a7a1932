/*
 * Makes the attached button's image pulse while the static flag bInvitePending is set, and resets
 * it to opaque white otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class ColorFlicker : MonoBehaviour
{
    public static bool bInvitePending = false;
    private Button thisButton;

    private Color lerpColor;
    // Start is called before the first frame update
    void Start()
    {
        thisButton = gameObject.GetComponent<Button>();
    }

    // Update is called once per frame
    void Update()
    {
        if(bInvitePending == true)
        {
            // PingPong of twice the time swings from 0 to 1 and back each second, so the alpha
            // fades out and in once per second.
            lerpColor = Color.Lerp(new Color(1f, 1f, 1f, 1f), new Color(1f, 1f, 1f, 0f), Mathf.PingPong(Time.time * 2, 1));

            thisButton.image.color = lerpColor;
        }
        else
        {
            if(thisButton.image.color.a <= 1)
            {
                thisButton.image.color = new Color(1f, 1f, 1f, 1f);
            }
        }
    }
}
