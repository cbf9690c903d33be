/*
 * Detail view for one news item. Enter takes the source menu, the item and an optional extra
 * string, then fills the texts and the countdown. It shows the action button only when the item
 * has a click action. PerformAction asks UIController to process the item and, on success, closes
 * the source menu and this dialog.
 */
using System;
using UnityEngine;

public class NewsDetailDialog : BaseMenu
{
	public UILabel	  title;
	public UILabel	  message;
	public CountDownLabel cdLabel;
	
	public GameObject actionBtn;
	public UILabel	actionLabel;
	
	private BaseMenu  sourceMenu;
	private News	news;
	
	protected virtual void ProcessAdditionalParam(string param) {
		
	}

	public override void Enter(Action callback = null, params object[] o) {
		sourceMenu = o[0] as BaseMenu;
		news = o[1] as News;
		if (o.Length > 2) {
			ProcessAdditionalParam((string)o[2]);
		}
		
		title.text = news.title;
		message.text= news.message;
		
		if (cdLabel != null) {
			IBackendService backend = ApplicationController.Instance.GetBackendService();
				
			// Remaining time is expiry minus server time in Unix seconds, e.g. 1000 - 400 = 600.
			cdLabel.duration = (float)(news.validityEnd - DateTimeUtil.ToUnix(backend.ServerTime));
		}
		
		if (!String.IsNullOrEmpty(news.clickAction)) {
			NGUITools.SetActive(actionBtn, true);
			actionLabel.text = news.clickMessage;
		} else {
			NGUITools.SetActive(actionBtn, false);
		}
		
		Enter(callback);		
	}	
	
	public void PerformAction() {
		if (UIController.Instance.ProcessNews(news)) {
			if (sourceMenu != null) {
				sourceMenu.Close();
			}
			this.Close();
		}
	}
}
