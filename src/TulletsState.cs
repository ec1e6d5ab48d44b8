/*
 * Shop state that pages through all tullets from ItemsDataBase, starting at the equipped one and
 * showing its firing frequency on a slider. onInitialized loads the array once and then calls end.
 * begin places currentShowingIndex on the equipped tullet and checks the tullet toggle. Next and
 * previous moves are clamped to the array ends. The frequency slider tween is shown and hidden
 * together with the item info.
 */
using UnityEngine;

public class TulletsState : AbstractTulletState
{
    protected TulletModel[] tullets;

    public TulletsState()
    {
    }

    public override int ItemsLength
    {
        get { return tullets.Length; }
    }

    public override void onInitialized()
    {
        base.onInitialized();
        tullets = ItemsDataBase.Instance.GetAllTullets();
        end();
    }

    public override void begin()
    {
        // IndexOf returns -1 when the equipped tullet is not in the array; the clamp on the next
        // line then turns -1 into index 0, the first tullet.
        currentShowingIndex = System.Array.IndexOf(tullets, ItemsDataBase.Instance.GetEquipedTullet());
        currentShowingIndex = Mathf.Clamp(currentShowingIndex, 0, tullets.Length - 1);
        base.begin();        
        RefreshArrowButtons(tullets.Length);
        _context.tulletToggle.value = true;
    }

    public override void reason()
    {
    }

    public override void update(float deltaTime)
    {
    }

    public override void ShowNextItem()
    {
        int index = Mathf.Clamp(currentShowingIndex + 1, 0, tullets.Length - 1);
        ShowItem(index);
    }

    public override void ShowPreviousItem()
    {
        int index = Mathf.Clamp(currentShowingIndex - 1, 0, tullets.Length - 1);
        ShowItem(index);
    }

    protected override void ShowItemInfos()
    {
        base.ShowItemInfos();
        _context.TulletFreqquencySliderTween.Play(true);
        TulletModel model = tullets[currentShowingIndex];
        _context.SetLengthChangeSliderValues(_context.TulletFreqquencySlider, model.FrequencyPerMin, model.NextLevelFrequencyPerMin, model.MaxLevelFrequencyPerMin, 330, 20);
    }

    protected override void HideItemInfos()
    {
        base.HideItemInfos();
        _context.TulletFreqquencySliderTween.Play(false);
    }

    public override BaseItemModel CurrentShowingItem
    {
        get { return tullets[currentShowingIndex]; }
    }

    protected override void ShowItem(int index)
    {
        base.ShowItem(index);
        RefreshArrowButtons(tullets.Length);
    }
}
