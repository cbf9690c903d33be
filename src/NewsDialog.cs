/*
 * Popup for a single news item. Enter stores the item, sets its countdown, starts the image load
 * and clears the don't-display choice. Close marks the item with the backend if the player ticked
 * that choice, then exits and passes ShowNews as the callback.
 */
using System;
using UnityEngine;

public class NewsDialog : BaseMenu
{
	public GameObject	loading;
	public UITexture	image;
	public CountDownLabel cdLabel;
	
	private News		news;
	private bool		dontDisplay = false;
	
	private void OnImageLoaded(Texture2D tex) {
		// The image arrives later through a callback. Unity's null check skips it if the dialog
		// was destroyed in the meantime.
		if (this != null) {
			NGUITools.SetActive(loading, false);
			image.mainTexture = tex;
		}
	}
	
	private void LoadImage() {
		ImageLoader.Load(news.imageUrl, OnImageLoaded);
	}
	
	public override void Enter(Action callback = null, params object[] o) {
		news = o[0] as News;
		
		if (cdLabel != null) {
			IBackendService backend = ApplicationController.Instance.GetBackendService();
				
			cdLabel.duration = (float)(news.validityEnd - DateTimeUtil.ToUnix(backend.ServerTime));
		}
		
		LoadImage();
		// Cleared on every entry so an earlier choice does not carry over.
		dontDisplay = false;
		
		Enter(callback);		
	}
	
	public override void Close() {
		if (readyToClose) {
			if (dontDisplay) {
				IBackendService backend = ApplicationController.Instance.GetBackendService();
				
				backend.MarkNews(news);
			}
			
			Exit(ApplicationController.Instance.ShowNews);
		}
	}
	
	
	public void ViewDetails() {
		UIController.Instance.Show(news.detailDialog, this, news, news.additionalParam);
	}
	
	public void DontDisplayToday(bool dontDisplay) {
		this.dontDisplay = dontDisplay;
	}
}
