/*
 * Binds a name input to GameController.PlayerName. The field is filled from the stored name on
 * enable, and every edit writes straight back.
 */
using UnityEngine;

public class PlayerWidget : MonoBehaviour 
{
    public UIInput PlayerNameInput;

    void Awake()
    {
        if (this.PlayerNameInput == null)
        {
            this.PlayerNameInput = this.GetComponent<UIInput>();
        }
        EventDelegate.Add(this.PlayerNameInput.onChange, PlayrNameOnChange);
    }

    void OnEnable()
    {
        this.PlayerNameInput.value = GameController.PlayerName;
    }

    void PlayrNameOnChange()
    {
        GameController.PlayerName = this.PlayerNameInput.value;
    }
}
