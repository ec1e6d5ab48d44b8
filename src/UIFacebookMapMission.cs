/*
 * Shows up to two friend avatars for the Facebook missions of the enclosing map item, plus a
 * "more" label when there are three or more. Awake caches each icon's parent slot and hides it.
 * OnEnable hides every slot again and refills them, so reused items never keep stale avatars.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIFacebookMapMission : MonoBehaviour 
{ 
    public UITexture[] facebookIcon;

    GameObject[] facebookItems;
    public UILabel more;

    List<FacebookMissionModel> facebookMissions;

    void Awake()
    {
        facebookItems = new GameObject[facebookIcon.Length];
        for(int i = facebookIcon.Length - 1; i >= 0; --i)
        {
            // The icon's parent is the slot that gets toggled, so hiding it hides the icon with
            // it.
            facebookItems[i] = facebookIcon[i].cachedTransform.parent.gameObject;
            facebookItems[i].SetActive(false);
        }
    }

    void OnEnable()
    {
        more.enabled = false;
        for(int i = facebookIcon.Length - 1; i >= 0; --i)
        {
            facebookItems[i].SetActive(false);
        }
        // An item not given its stage yet (a template enabled as it is copied) shows no friends.
        var mapItem = NGUITools.FindInParents<AbstractMapUIItem>(gameObject);
        facebookMissions = mapItem == null || mapItem.mapModel == null ? null : MissionManager.GetGameMapFacebookMissions(mapItem.mapModel.Map);
        if(facebookMissions != null)
        {
            int count = facebookMissions.Count;
            more.enabled = count >= 3;
            // For example, 5 missions show two slots and the label, while 1 mission shows one slot
            // and no label.
            for(int i = 0; i < Mathf.Min(2, count); ++i)
            {
                facebookItems[i].SetActive(true);
                facebookIcon[i].mainTexture = FacebookInitialize.Utils.GetFBImage(facebookMissions[i].SpecifyName);
            }
        }
    }
}
