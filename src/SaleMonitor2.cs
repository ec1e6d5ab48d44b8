/*
 * Per-pack sale button: each frame, btnSale shows only while billing is ready and, for the three
 * listed packs, the matching SaleAddition value isn't -1; other SKUs need readiness alone.
 */
using UnityEngine;
using System.Collections.Generic;
using IAP;
public class SaleMonitor2 : MonoBehaviour
{
	public IAPSKU salePack;
	public GameObject goSale;
	public GameObject btnSale;

	void Update()
	{
		bool active = IAPInitialize.IsReady;
		switch(salePack)
		{
		case IAPSKU.SaleAWPPack:
			active = active && !(SaleAddition.AWPPack == -1);
			break;
		case IAPSKU.SaleNewPack:
			active = active && !(SaleAddition.NewPack == -1);
			break;
		case IAPSKU.SaleEpicPack:
			active = active && !(SaleAddition.EpicPack == -1);
			break;
		default:
			break;
		}

		btnSale.SetActive(active);
	}
	
	public void showSaleUI()
	{
		// Tells the sale window which pack to show before it fades in.
		SaleAddition.CurrentSalePack = salePack;
		NGUITools.SetActive(goSale, true);
		goSale.GetComponent<TweenAlpha>().PlayForward();
	}
	
	public void OnClick()
	{
		string logevent = "Click Button";
		Dictionary<string, string> param = new Dictionary<string, string>();
		param.Add("Button Name", salePack.ToString());
		Flurry.logEvent(logevent, param);
	}
}
