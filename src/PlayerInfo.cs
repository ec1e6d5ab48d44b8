/*
 * Persistent singleton that holds player statistics, loaded from xDataPrefs under the "PlayerInfo"
 * section. The static properties go through Singleton<PlayerInfo>.Instance and read 0 when there
 * is none. Setters save the value and report it to a leaderboard; the best-score setters accept
 * only higher values and also show an ad and report to Facebook.
 */
using UnityEngine;

public class PlayerInfo : MonoBehaviour
{
	#region private field
    
    int normalModeBestScores = 0;
	int infinityModeBestScores = 0;
	int zombiesKilledInTotal  = 0;
	/// <summary>
	/// Starts at 2, which matches the default Init uses, though the getter returns 0 when no
	/// instance exists.
	/// </summary>
	int purchasedGuns	= 2;

	#endregion

	#region private method

	void Awake () 
	{
		// Only the object that Singleton<PlayerInfo>.Instance returns is kept; any other copy
		// destroys its whole GameObject before loading data.
		if (Singleton<PlayerInfo>.Instance != this) 
		{
			GameObject.Destroy(this.gameObject);
			return;
		}
		GameObject.DontDestroyOnLoad (this.gameObject);		
		Init ();
	}

	//实现初始化方法
	void Init()
	{
		// Missing keys fall back to 0, or to 2 for purchased guns.
		normalModeBestScores = xDataPrefs.Get<int>("PlayerInfo","NormalModeBestScores",0);
		infinityModeBestScores = xDataPrefs.Get<int>("PlayerInfo","InfinityModeBestScores",0);
		zombiesKilledInTotal =  xDataPrefs.Get<int>("PlayerInfo","ZombiesKilledInTotal",0);
		purchasedGuns = xDataPrefs.Get<int>("PlayerInfo","PurchasedGuns",2);
	}

	#endregion 

	#region static 
	
	// pulic method	
	public static int  NormalModeBestScores 
	{
		get
		{
			if(Singleton<PlayerInfo>.Instance != null)
			{
				return Singleton<PlayerInfo>.Instance.normalModeBestScores;
			}
			return 0;
		}
		set
		{
			// Only a strictly higher score gets through; an equal or lower value is ignored, with
			// no save, ad or report.
			if(Singleton<PlayerInfo>.Instance != null && Singleton<PlayerInfo>.Instance.normalModeBestScores < value)
			{
				CBPHAdManager.ShowAd(ADPlaceMent.new_high_score);
				Singleton<PlayerInfo>.Instance.normalModeBestScores = value;
				xDataPrefs.Set("PlayerInfo","NormalModeBestScores",Singleton<PlayerInfo>.Instance.normalModeBestScores);
				Singleton<SocialController>.Instance.ReportLeaderBoardScores("YOUR_LEADERBOARD_ID_NORMAL_MODE",Singleton<PlayerInfo>.Instance.normalModeBestScores);
				FacebookInitialize.Utils.ReportScore(Singleton<PlayerInfo>.Instance.normalModeBestScores, null);
			}
		}
	}
	// public method
	public static int InfinityModeBestScores 
	{
		get
		{
			if(Singleton<PlayerInfo>.Instance != null)
			{
				return Singleton<PlayerInfo>.Instance.infinityModeBestScores;
			}
			return 0;
		}
		set
		{
			if(Singleton<PlayerInfo>.Instance != null && Singleton<PlayerInfo>.Instance.infinityModeBestScores < value)
			{
				CBPHAdManager.ShowAd(ADPlaceMent.new_high_score);
				Singleton<PlayerInfo>.Instance.infinityModeBestScores = value;
				xDataPrefs.Set("PlayerInfo","InfinityModeBestScores",Singleton<PlayerInfo>.Instance.infinityModeBestScores);
				Singleton<SocialController>.Instance.ReportLeaderBoardScores("YOUR_LEADERBOARD_ID_INFINITY_MODE",Singleton<PlayerInfo>.Instance.infinityModeBestScores);
				FacebookInitialize.Utils.ReportScore(Singleton<PlayerInfo>.Instance.infinityModeBestScores, null);
			}
		} 
	}
	// public method
	public static int ZombiesKilledInTotal 
	{
		get
		{
			if(Singleton<PlayerInfo>.Instance != null)
			{
				return Singleton<PlayerInfo>.Instance.zombiesKilledInTotal;
			}
			return 0;
		}
		set
		{
			// Unlike the best scores, any value is stored and reported, including a lower one.
			if(Singleton<PlayerInfo>.Instance != null )
			{
				Singleton<PlayerInfo>.Instance.zombiesKilledInTotal = value;
				xDataPrefs.Set("PlayerInfo","ZombiesKilledInTotal",Singleton<PlayerInfo>.Instance.zombiesKilledInTotal);
				Singleton<SocialController>.Instance.ReportLeaderBoardScores("YOUR_LEADERBOARD_ID_ZOMBIES_KILLED",Singleton<PlayerInfo>.Instance.zombiesKilledInTotal);
			}
		} 
	}
	// public method
	public static int PurchasedGuns
	{
		get
		{
			if(Singleton<PlayerInfo>.Instance != null )
			{
				return Singleton<PlayerInfo>.Instance.purchasedGuns;
			}
			return 0;
		}
		set
		{
			// Any value is saved and reported, even one lower than the current count.
			if(Singleton<PlayerInfo>.Instance != null)
			{
				Singleton<PlayerInfo>.Instance.purchasedGuns = value;
				xDataPrefs.Set("PlayerInfo","PurchasedGuns",Singleton<PlayerInfo>.Instance.purchasedGuns);
				Singleton<SocialController>.Instance.ReportLeaderBoardScores("YOUR_LEADERBOARD_ID_PURCHASED_GUNS",Singleton<PlayerInfo>.Instance.purchasedGuns);
			}
		}
	}
	#endregion
}
