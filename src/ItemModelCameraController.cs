/*
 * Keeps at most one clone of a shop model under the anchor, or under this object when no anchor is
 * set, and eases it to the anchor's origin. Each Show call destroys the previous clone, places the
 * new one at the side offset with identity rotation and unit scale, and resets the timer that
 * Update advances to lerp it home. RefreshLock works apart from the slide and only switches the
 * lock object and the level label.
 */
using UnityEngine;

/// <summary>
/// Shows the shop's item model under modelAnchor, sliding in from the left, the right or the top
/// over slideDuration; the lock shows while an item not bought is above the player's level.
/// </summary>
public class ItemModelCameraController : MonoBehaviour
{
	public Transform modelAnchor;
	public float slideDistance = 5f;
	public float slideDuration = 0.3f;
	public GameObject lockObject;
	public UILabel lockLabel;

	Vector3 slideFrom;
	float slideTime;
	GameObject showingModel;

	public void ShowFromLeft(GameObject model)
	{
		Show(model, new Vector3(-slideDistance, 0f, 0f));
	}

	public void ShowFromRight(GameObject model)
	{
		Show(model, new Vector3(slideDistance, 0f, 0f));
	}

	public void ShowFromTop(GameObject model)
	{
		Show(model, new Vector3(0f, slideDistance, 0f));
	}

	public void RefreshLock(int unlockLevel, int playerLevel, bool isPurchased)
	{
		bool locked = !isPurchased && unlockLevel > playerLevel;
		if (lockObject != null)
		{
			lockObject.SetActive(locked);
		}
		if (lockLabel != null)
		{
			// With unlockLevel 10, a player at level 9 sees "Lv.10"; at level 10, or once the item
			// is bought, the label empties.
			lockLabel.text = locked ? string.Format("Lv.{0}", unlockLevel) : string.Empty;
		}
	}

	void Show(GameObject model, Vector3 from)
	{
		if (showingModel != null)
		{
			Destroy(showingModel);
			showingModel = null;
		}
		if (model == null)
		{
			return;
		}
		showingModel = Instantiate(model) as GameObject;
		showingModel.SetActive(true);
		Transform trans = showingModel.transform;
		trans.parent = modelAnchor != null ? modelAnchor : transform;
		trans.localPosition = from;
		trans.localRotation = Quaternion.identity;
		trans.localScale = Vector3.one;
		slideFrom = from;
		slideTime = 0f;
	}

	void Update()
	{
		if (showingModel == null || slideTime >= slideDuration)
		{
			return;
		}
		slideTime += Time.deltaTime;
		// With slideDuration 0.3 and 0.1 s frames, t goes 0.33, 0.67, 1; the clamp keeps a long
		// last frame from overshooting the anchor.
		float t = slideDuration > 0f ? Mathf.Clamp01(slideTime / slideDuration) : 1f;
		showingModel.transform.localPosition = Vector3.Lerp(slideFrom, Vector3.zero, t);
	}
}
