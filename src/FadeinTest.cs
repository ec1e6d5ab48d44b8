/*
 * Each click alternates between fading the camera in and fading it out, starting with a fade in.
 */
using UnityEngine;

public class FadeinTest : MonoBehaviour
{
    public bool fadein = true;
    void OnClick()
    {
        if (fadein)
        {
            CameraFade.Instance.FadeIn();
        }
        else
        {
            CameraFade.Instance.FadeOut();
        }
        fadein = !fadein;
    }
}
