/*
 * Each frame, this single-instance controller shows its "SaleMonitor" child and hides the original
 * title while billing is ready and a sale pack exists. showSaleUI opens goSale with a fade, and
 * OnClick logs a Flurry event.
 */
using UnityEngine;
using System.Collections.Generic;
using IAP;
public class SaleMonitor : MonoBehaviour
{
    public GameObject goSale;
	public GameObject orginTitle;
    private GameObject saleMonitorChild;
	private static SaleMonitor instance;

    void Awake()
    {
		// A later instance destroys only this component, leaving its GameObject in place.
		if(instance)
		{
			Destroy(this);
			return;
		}
		instance = this;

		saleMonitorChild = transform.FindChild("SaleMonitor").gameObject;
    }

    void Update()
    {
        bool enable = IAP.IAPInitialize.IsReady && SaleAddition.HasSalePack;
        saleMonitorChild.SetActive(enable);

		orginTitle.SetActive(!enable);
    }

    public void showSaleUI()
    {
        if (IAPInitialize.IsReady && SaleAddition.HasSalePack)
        {
            // Resetting CurrentSalePack marks this as the general sale rather than a specific
            // pack.
            SaleAddition.CurrentSalePack = IAPSKU.Undefined;
            NGUITools.SetActive(goSale, true);
			NGUITools.SetActive(orginTitle, false);
            goSale.GetComponent<TweenAlpha>().PlayForward();
        }
        
    }

	public static void ShowSaleUI()
	{
		instance.showSaleUI();
	}
    
    public void OnClick()
    {
        string logevent = "Click Button";
        Dictionary<string, string> param = new Dictionary<string, string>();
        param.Add("Button Name", "Sale Package");
        Flurry.logEvent(logevent, param);
    }
}
