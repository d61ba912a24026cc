using UnityEngine;
using TMPro;

public class ShopPopupHandler : MonoBehaviour, IPopupWnd
{
	public CustomPopupAnimation	customPopup;

	public TextMeshPro		title;
	public TextMeshPro[]	productText;
	public TextMeshPro		message;

	private string[]	productIds = { "coin_500", "coin_1200", "coin_3000" };
	private int[]		productCoins = { 500, 1200, 3000 };

	private bool		isPurchasing = false;

	//===============================================================
	#region IPopupWnd member method

	public void DoDataExchange()
	{
	}

	public void OnEnterPopup(System.Object param)
	{
		isPurchasing = false;

		title.text = "Coin Shop";
		message.text = string.Empty;
		for( int i = 0; i < productText.Length && i < productIds.Length; ++i )
		{
			productText[i].text = string.Format("{0:n0} coins", productCoins[i]);
		}

		customPopup.ShowPopup();
	}

	public void OnLeavePopup()
	{
	}

	#endregion IPopupWnd member method

	//===============================================================
	#region
	private void OnClickProduct1()
	{
		Purchase(0);
	}

	private void OnClickProduct2()
	{
		Purchase(1);
	}

	private void OnClickProduct3()
	{
		Purchase(2);
	}

	void Purchase( int idx )
	{
		if( isPurchasing ) return;

		BMSoundHelper.Play ("btn_click", false, 1.0f);
		isPurchasing = true;

		PriveLio.Store.UncleBill.Purchase( productIds[idx], (bool isPaid) =>
		{
			isPurchasing = false;
			if( isPaid )
			{
				PriveLio.Wallet.Gain( "coin", productCoins[idx], "SHOP" );
				PriveLio.Wallet.Save();
				message.text = string.Format("+{0:n0} coins", productCoins[idx]);
			}
			else
			{
				message.text = "The purchase was not completed.";
			}
		});
	}

	private void OnClickClose()
	{
		BMSoundHelper.Play ("btn_click", false, 1.0f);
		customPopup.ClosePopup("ShopPopup", null);
	}

	void OnEscape ()
	{
		OnClickClose();
	}
	#endregion
}
