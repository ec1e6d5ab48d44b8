/*
 * Three toggles choose quality levels 0, 1 and 2, and Start checks the toggle whose index equals
 * GameController.Quality. When a toggle is newly checked for a different level, the player must
 * confirm. Confirming stores the level and quits the game. Cancelling reruns Start, which puts the
 * toggles back on the stored quality.
 */
using UnityEngine;

public class QualitySettingToogles : MonoBehaviour 
{
    [SerializeField]
    private UIToggle[] toogles;

    void Start()
    {
        int count = toogles.Length;

        for (int i = 0; i < count; i++)
        {
            toogles[i].value = GameController.Quality == i;
        }
    }

    public void OnLowQualityToogleValueChanged()
    {
        // Acts only when the toggle turns on, so the event from a toggle switching off does
        // nothing.
        if (UIToggle.current.value)
        {
            SetQuality(0);
        }
    }

    public void OnMediumQualityToogleValueChanged()
    {
        if (UIToggle.current.value)
        {
            SetQuality(1);
        }
    }

    public void OnHighQualityToogleValueChanged()
    {
        if (UIToggle.current.value)
        {
            SetQuality(2);
        }
    }

    private void SetQuality(int quality)
    {
        if (GameController.Quality != quality)
        {
            UIMessage.ShowConform("msg-android-set-quality-restart-game", "lb-quit-game",null, (result) =>
            {
                if (result == UIMessage.ConformEnum.OK)
                {
                    GameController.Quality = quality;
                    Application.Quit();
                }
                else
                {
                    Start();
                }
            });
        }
    }
}
