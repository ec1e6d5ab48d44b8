/*
 * Share button that stays grey and unclickable until login, shows a reward badge when the last
 * share was not today, and shares for that reward or for zero.
 */
using UnityEngine;

public class FacebookShare : MonoBehaviour
{
    public GameObject goReward;
    public int reward;
    bool isValid = true;

    void Awake()
    {
        // The label text is set only here, so changing reward later leaves it stale.
        goReward.GetComponentInChildren<UILabel>().text = "+" + reward;
        goReward.SetActive(false);
    }

    void OnEnable()
    {
        // Greyed until logged in; Update makes it valid again once the player is.
        if (!FacebookInitialize.IsLoggedIn)
            SetInvalid();
    }

    void Update()
    {
        if (!isValid && FacebookInitialize.IsLoggedIn)
            SetInvalid(false);
        if (NetworkTime.UtcNow.HasValue && FacebookInitialize.Utils != null)
            goReward.SetActive(NetworkTime.IsNewDay(FacebookInitialize.Utils.ShareDT));
    }

    void OnClick()
    {
        if (isValid)
            FacebookInitialize.Utils.ShareToMyWall(goReward.activeSelf ? reward : 0, () => { });
    }

    void SetInvalid(bool invalid = true)
    {
        // Calling with false re-enables the collider and turns the sprites white again.
        isValid = !invalid;
        GetComponent<BoxCollider>().enabled = !invalid;
        UISprite[] sprites = GetComponentsInChildren<UISprite>();
        for (int i = 0; i < sprites.Length; i++)
        {
            sprites[i].color = invalid ? Color.gray : Color.white;
        }
    }
}
