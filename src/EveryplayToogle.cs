public class EveryplayToogle : AbstractToogleSetting 
{
    protected override void OnEnable()
    {
        // The toggle is inverted: checked means Everyplay is off.
        toggle.value = !GameController.EnableEveryplay;
    }

    protected override void OnTotorialToggleValueChange()
    {
        // When Everyplay cannot be enabled, the click is ignored and the stored setting is left
        // unchanged.
        if(EveryplayManager.CanEnableEveryPlay)
        {
            base.OnTotorialToggleValueChange();
            GameController.EnableEveryplay = !toggle.value;
        }
    }
}
