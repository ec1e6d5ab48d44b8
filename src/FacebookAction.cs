/*
 * Button component that runs the Facebook action chosen in the inspector when it is clicked while
 * enabled. For Gift it sends num of the single selected gift type.
 */
using UnityEngine;
using System.Collections.Generic;

public class FacebookAction : MonoBehaviour
{
	public Action action ;
	public FBGifts gift ;

	public int num = 1;

	public enum Action 
	{
		Unknown ,
		Share ,
		Invite ,
		Query ,
		Gift ,
		Url
	}

	void OnClick()
	{
		if(enabled)
		{
			switch ( action ) 
			{
			case Action.Share : 
			{
				FacebookInitialize.Utils.ShareToMyWall();

				break;
			}
			case Action.Invite:
			{
				FacebookInitialize.Utils.InviteMyFriends();

				break;
			}
			case Action.Query:
			{

				FacebookInitialize.Utils.GetAppUserInMyFriends(false);

				break;
			}

			case Action.Gift:
			{
				// The dictionary has exactly one entry, so each click sends num copies of one gift
				// type.
				FacebookInitialize.Gifting.SendGiftToMyFriend("1",new Dictionary<FBGifts, int>{
					{gift, num}
				}	);

				break;
			}

			case Action.Url:
			{
                Application.OpenURL("https://page.example/game");
				break;
			}
				
			default:
			{
				Debug.LogError("Unknown Facebook action!");
				break;
			}
			}
		}
	}

}
