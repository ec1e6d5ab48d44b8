/*
 * Cycles a quality level 0→1→2→0 on each click and shows only the label whose index matches it.
 * Update copies the local value to GameController.Quality whenever the two differ.
 */
using UnityEngine;

public class QualitySettingButton : MonoBehaviour 
{
    public UILabel[] labels;

    private int quality;

    void Start()
    {
        quality = GameController.Quality;
        DoRefresh();
    }

    private void DoRefresh()
    {
        for (int i = 0; i < 3; i++)
        {
            labels[i].cachedGameObject.SetActive(quality == i);
        }
    }

    void OnClick()
    {
        quality++;

        if(quality > 2)
        {
            quality = 0;
        }

        DoRefresh();
    }

    void Update()
    {
        if(GameController.Quality != quality)
        {
            GameController.Quality = quality;
        }
    }
}
