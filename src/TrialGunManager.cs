/*
 * Keeps one daily trial gun, saved in xDataPrefs under "Trial". Awake loads the record, builds a
 * new one when it is missing or has no ID, and swaps the gun once the day held in Date arrives;
 * resuming from a pause runs Awake again. Pausing or quitting saves the record and schedules a
 * notification for Date once per Awake. TrialGunModel holds the gun's ID, type, date, remaining
 * tries and the previously equipped gun, and its RemainCount setter handles the end of a trial.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class TrialGunManager : MonoBehaviour {
	public const float DISCOUNT = 0.5f;

	private static TrialGunManager instance = null;
	public static TrialGunManager Instance {
		get {
			return Singleton<TrialGunManager>.Instance;
		}
	}

	private TrialGunModel trialGun;
	public TrialGunModel TrialGun { get { return trialGun; } }

	private bool notificationIsSent;
	void Awake () {
		xDataPrefs.GetClassInstance<TrialGunModel> ("Trial", ref trialGun);
		if (trialGun == null || string.IsNullOrEmpty (trialGun.ID)) {
			trialGun = new TrialGunModel (generateANewTrialGun ());
			xDataPrefs.SetClassInstance<TrialGunModel> ("Trial", trialGun);
		} else {
			// Network time is used when available, with device UTC as the fallback.
			DateTime now = NetworkTime.UtcNow ?? DateTime.UtcNow;
			// The dates are compared. Date holds the day after the gun was picked, so
			// the gun changes once that day arrives.
			if (now.Date >= trialGun.Date.Date) {
				GunModel newGM = generateANewTrialGun ();
				trialGun.ID = newGM.ID;
				trialGun.Date = now.AddDays (1);
				trialGun.Type = newGM.Type;
				// Setting this through the setter applies when the count is rising, for example
				// from 0 to 1; PreviousEquiedID is left as it was.
				trialGun.RemainCount = 1;
				xDataPrefs.SetClassInstance<TrialGunModel> ("Trial", trialGun);
			}
		}
		// Resetting the flag here lets each resume schedule its own notification.
		notificationIsSent = false;
	}

	void OnApplicationPause (bool pause) {
		if (!pause)
			Awake ();
		else
			sendNewTrialGunNotification ();
	}

	void OnApplicationQuit () {
		sendNewTrialGunNotification ();
	}

	void sendNewTrialGunNotification () {
		// Saved on leaving: a resume's Awake and the next start read the record back.
		xDataPrefs.SetClassInstance<TrialGunModel> ("Trial", trialGun);
		if (!notificationIsSent) {
			notificationIsSent = true;
			NotificationManager.Instance.NotificationMessage (Localization.Get ("msg-push-new-trial-gun"), TrialGun.Date, false);
		}
	}

	GunModel generateANewTrialGun () {
		List<GunModel> gmList = new List<GunModel> ();
		gmList.AddRange (ItemsDataBase.Instance.GetAllGunsByType (ItemTypes.SecondaryGun));
		gmList.AddRange (ItemsDataBase.Instance.GetAllGunsByType (ItemTypes.RPG));
		// The pool holds only secondary guns and RPGs. Random.Range with integers excludes its
		// upper bound, so any index in the list can be picked.
		List<GunModel> trialAble = gmList.FindAll (g => g.TrialAble);
		gmList.RemoveAll (g => !g.TrialAble || g.IsPurchased);
		// Owned and non-trial guns are excluded; once every trial gun is owned, an owned one is picked.
		if (gmList.Count == 0)
			gmList = trialAble;
		return gmList [UnityEngine.Random.Range (0, gmList.Count)];
	}
}

[Serializable]
public class TrialGunModel {
	public TrialGunModel () {
	}
	/// <summary>
	/// A new record expires on the following day and grants one try.
	/// </summary>
	public TrialGunModel (BaseItemModel gm) {
		iD = gm.ID;
		type = gm.Type;
		DateTime now = NetworkTime.UtcNow ?? DateTime.UtcNow;
		date = now.AddDays (1);
		previousEquiedID = null;
		RemainCount = 1;
	}

	string iD;
	public string ID {
		get {
			return iD;
		}
		set {
			iD = value;
		}
	}

	DateTime date;
	public DateTime Date {
		get {
			return date;
		}
		set {
			date = value;
		}
	}

	public bool IsEquiped {
		get {
			// The equipped gun array is indexed by the item type's integer value.
			GunModel g = ItemsDataBase.Instance.GetEquipedGuns () [Extension.ToInt32 (Type)];
			return g != null && string.Equals (g.ID, ID);
		}
	}

	public bool IsPurchased {
		get {
			GunModel[] gms = ItemsDataBase.Instance.GetAllGunsByType (Type);
			GunModel gm = Array.Find (gms, a => string.Equals (a.ID, ID));
			return gm != null && gm.IsPurchased;
		}
	}

	int remainCount;
	public int RemainCount {
		get {
			return remainCount;
		}
		set {
			if (remainCount != value) {
				// Decreases are ignored unless the trial gun is equipped and a previous gun was
				// recorded, so a try is used only after OnClickTry. Increases always apply.
				if (remainCount > value && (!IsEquiped || string.IsNullOrEmpty (previousEquiedID)))
					return;
				remainCount = value;
				// At zero, the previously equipped gun is re-equipped if the trial gun was not
				// bought. After five seconds a sale offer appears; choosing OK opens the selection
				// screen on the trial gun and, half a second later, loads the empty scene.
				if (remainCount == 0) {
					GunModel[] gms = ItemsDataBase.Instance.GetAllGunsByType (Type);
					GunModel usingGM = null;
					GunModel usingSaveGM = null;
					for (int i = 0; i < gms.Length; i++) {
						if (gms [i].ID == ID)
							usingGM = gms [i];
						if (gms [i].ID == PreviousEquiedID)
							usingSaveGM = gms [i];
						if (usingGM != null && usingSaveGM != null)
							break;
					}
					if (!usingGM.IsPurchased)
						ItemsDataBase.Instance.Equip (usingSaveGM);
					PreviousEquiedID = null;

					var msg = String.Format (Localization.Get ("msg-onsale"), Localization.Get (TrialGunManager.Instance.TrialGun.ID));
					vp_Timer.In (5, () => {
						UIMessage.ShowWemonConform (msg, "lb-sale-info", "Cancel", (a) => {
							if (a == UIMessage.ConformEnum.OK) {
								UIController.Instance.StateMachine.changeState<SelectGunsUIState> (true).ShowGunByID (TrialGunManager.Instance.TrialGun.ID);
								vp_Timer.In (0.5f, () => {
									UnityEngine.Application.LoadLevelAsync (GameScene.EmptyScene.ToString());
								});
							}
						}, true);
					});
				}
			}
		}
	}

	ItemTypes type;
	public ItemTypes Type {
		get {
			return type;
		}
		set {
			type = value;
		}
	}

	string previousEquiedID;
	public string PreviousEquiedID {
		get {
			return previousEquiedID;
		}
		set {
			previousEquiedID = value;
		}
	}
}
