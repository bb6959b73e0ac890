/*
 * Shows purchase status over a grey-out. ShowProcessing plays the status tween forward, while
 * failure, cancellation and restore events set the text and play the tween back after a 1.5 second
 * delay. Success hides everything at once. Each outcome clears the HUD controller's
 * buyingSomething flag when the HUD Panel was found.
 */
using UnityEngine;

public class PaymentStatusUI : MonoBehaviour {
	public UILabel statusText;
	public TweenPosition statusTween;
	public UISprite greyOut;
	private UIController uic;
	// Use this for initialization
	void Start () 
	{	
		// Handlers attach in Start and detach in OnDisable; the overloads taking PurchasableItem
		// adapt the event signatures to the parameterless methods.
		Unibiller.onPurchaseFailed += ShowFailed;
		Unibiller.onPurchaseCancelled += ShowFailed;
		Unibiller.onPurchaseComplete += ShowSuccess;
		Unibiller.onTransactionsRestored += ShowTransactionsRestored;
		GameObject hudPanel = GameObject.Find("HUD Panel");
		if( hudPanel != null )
			uic = hudPanel.GetComponent<UIController>();
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}

	void OnDisable()
	{
		Unibiller.onPurchaseFailed -= ShowFailed;
		Unibiller.onPurchaseCancelled -= ShowFailed;
		Unibiller.onPurchaseComplete -= ShowSuccess;
		Unibiller.onTransactionsRestored -= ShowTransactionsRestored;
	}

	public void ShowProcessing()
	{
		statusText.text = Language.Get("PROCESSING");
		// Clearing the callback keeps a finished forward play from hiding the grey-out.
		statusTween.callWhenFinished = null;
		NGUITools.SetActive(greyOut.gameObject,true);
		statusTween.PlayForward();
	}
	
	public void ShowFailed()
	{
		statusText.text = Language.Get("FAILED_TO_CONNECT");
		statusTween.delay = 1.5f;
		statusTween.eventReceiver = gameObject;
		// When the reverse play ends, the tween calls HidePaymentStatusUI by name on this object,
		// which removes the grey-out.
		statusTween.callWhenFinished = "HidePaymentStatusUI";
		statusTween.PlayReverse();
		if( uic != null )
			uic.buyingSomething = false;
	}

	public void ShowFailed(PurchasableItem item)
	{
		ShowFailed();
	}

	public void ShowTransactionsRestored(bool wasRestored)
	{
		if(wasRestored)
		{
			statusText.text = Language.Get("RESTORE_SUCCESS");
			statusTween.delay = 1.5f;
			statusTween.eventReceiver = gameObject;
			statusTween.callWhenFinished = "HidePaymentStatusUI";
			statusTween.PlayReverse();
			if( uic != null )
				uic.buyingSomething = false;
		}else
		{
			ShowNothingToRestore();
		}
	}
	
	public void ShowNothingToRestore()
	{
		statusText.text = Language.Get("NO_PRODUCTS_TO_RESTORE");
		statusTween.delay = 1.5f;
		statusTween.eventReceiver = gameObject;
		statusTween.callWhenFinished = "HidePaymentStatusUI";
		statusTween.PlayReverse();
		if( uic != null )
			uic.buyingSomething = false;
	}
	
	public void ShowSuccess()
	{
		NGUITools.SetActive(greyOut.gameObject,false);
		statusTween.ResetToBeginning();
		if( uic != null )
			uic.buyingSomething = false;
	}

	public void ShowSuccess(PurchasableItem item)
	{
		ShowSuccess();
	}
	
	public void HidePaymentStatusUI()
	{
		NGUITools.SetActive(greyOut.gameObject,false);
	}
}
