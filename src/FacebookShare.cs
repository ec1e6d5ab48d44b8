using UnityEngine;

public class FacebookShare : MonoBehaviour
{
    public GameObject goReward;
    public int reward;
    bool isValid = true;

    void Awake()
    {
        goReward.GetComponentInChildren<UILabel>().text = "+" + reward;
        goReward.SetActive(false);
    }

    void OnEnable()
    {
        // isValid is never set back to true in this class, so the button stays greyed.
        if (!FacebookInitialize.IsLoggedIn)
            SetInvalid();
    }

    void Update()
    {
        if (NetworkTime.UtcNow.HasValue && FacebookInitialize.Utils != null)
            goReward.SetActive(NetworkTime.IsNewDay(FacebookInitialize.Utils.ShareDT));
    }

    void OnClick()
    {
        if (isValid)
            FacebookInitialize.Utils.ShareToMyWall(goReward.activeSelf ? reward : 0, () => { });
    }

    void SetInvalid()
    {
        isValid = false;
        GetComponent<BoxCollider>().enabled = false;
        UISprite[] sprites = this.GetComponentsInChildren<UISprite>();
        for (int i = 0; i < sprites.Length; i++)
        {
            sprites[i].color = Color.gray;
        }
    }
}
