/*
 * Keeps one 3D model per equipped gun slot under the matching anchor transform. It polls the
 * equipped guns every frame and rebuilds only the slots whose gun changed.
 */
using UnityEngine;

public class EquipedGunsCameraController : MonoBehaviour {

	public Transform[] GunsAnchors;

	private GunModel[] equipedGuns = new GunModel[ItemsDataBase.GunTypesCount];
	private GameObject[] showingGameObjects = new GameObject[ItemsDataBase.GunTypesCount];
	public GunModel[] EquipedGuns {
		get { return equipedGuns; }
		set {
			for(int i=0; i<equipedGuns.Length; i++)
			{
				// value and GunsAnchors are indexed by the same slot number as equipedGuns, one
				// entry per slot.
				if(equipedGuns[i] != value[i]){
					equipedGuns[i] = value[i];
					RefreshGun(equipedGuns[i], GunsAnchors[i], ref showingGameObjects[i]);
				}
			}
		}
	}

	void Start () {
	}

	void Update () {
		EquipedGuns = ItemsDataBase.Instance.GetEquipedGuns();
	}

	void RefreshGun(BaseItemModel gun, Transform parent, ref GameObject showingGameObj){
		if (showingGameObj != null) {
			Destroy(showingGameObj);
		}
		// A null gun leaves the slot empty, since the old model has already been destroyed.
		if (gun == null) {
			return;
		}
		
		// The prefab is loaded by gun ID from the Resources Items folder, then reset so it sits
		// exactly on the anchor.
		showingGameObj = Instantiate(Resources.Load(string.Format("Items/{0}", gun.ID)) as GameObject) as GameObject;
		var trans = showingGameObj.transform;
		trans.parent = parent;
		trans.localPosition = Vector3.zero;
		trans.localRotation = Quaternion.identity;
		trans.localScale = Vector3.one;

		// Change to camera only.
		vp_Layer.Set(showingGameObj, 8, true);
	}
}
