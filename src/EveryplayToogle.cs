/// <summary>
/// Binds the toggle to the inverse of GameController.EnableEveryplay and writes changes back only
/// when EveryplayManager.CanEnableEveryPlay holds.
/// </summary>
public class EveryplayToogle : AbstractToogleSetting 
{
    protected override void OnEnable()
    {
        toggle.value = !GameController.EnableEveryplay;
    }

    protected override void OnToggleValueChange()
    {
        if(EveryplayManager.CanEnableEveryPlay)
        {
            base.OnToggleValueChange();
            GameController.EnableEveryplay = !toggle.value;
        }
    }
}
