/*
 * Routes the single current sale from SellerManagement to whichever of three panels matches its
 * type, and clears the other two. Each manager subscribes to a static event once loading reaches
 * 90 percent. As a result, ActualUiUpdate refreshes every subscribed manager at once.
 */
using UnityEngine;
using System.Collections;
using System;

public class SaleUIManager:MonoBehaviour{
	public SaleUi Discount;
	public SaleUi Sale;
	public SaleUi WeekendSale;
	public static event System.Action saleUIUpdate;

	/// <summary>
	/// Waits frame by frame until LoadingGame reaches 90 percent before subscribing and drawing, so
	/// SellerManagement is only read after that point.
	/// </summary>
	IEnumerator OnEnableCoroutine()
	{
		while (LoadingGame.Instance.Percent < 90f)
		{
			yield return null;
		}
		Debug.Log("" + SellerManagement.getInstance());
		saleUIUpdate += UpdateUi;
		SaleUIManager.ActualUiUpdate();
	}
		
	void OnEnable()
	{
		StartCoroutine(OnEnableCoroutine());
	}
		

	void OnDisable(){
		saleUIUpdate -= UpdateUi;
	}

	public static void ActualUiUpdate(){
		if (saleUIUpdate != null) {
			saleUIUpdate ();
		}
	}

	/// <summary>
	/// Unknown sale types and the no-sale case both clear all three panels.
	/// </summary>
	void UpdateUi(){
		Sale currentSale = SellerManagement.getInstance ().currentSale;
		if (currentSale != null) {
			if (currentSale.type == SALE_TYPE.SALE_DISCOUNT) {
				this.Discount.setData (currentSale);
				this.Sale.setData (null);
				this.WeekendSale.setData (null);
			} else if (currentSale.type == SALE_TYPE.SALE_STRIP) {
				this.Discount.setData (null);
				this.Sale.setData (currentSale);
				this.WeekendSale.setData (null);
			} else if (currentSale.type == SALE_TYPE.SALE_WEEKEND) {
				this.Discount.setData (null);
				this.Sale.setData (null);
				this.WeekendSale.setData (currentSale);
			} else {
				this.Discount.setData (null);
				this.Sale.setData (null);
				this.WeekendSale.setData (null);
			}
		} else {
			this.Discount.setData (null);
			this.Sale.setData (null);
			this.WeekendSale.setData (null);
		}
	}
}
