/*
 * Lists news items as buttons in a grid. Enter takes an enumerable of news, and GenerateNews
 * spawns one template copy per valid item. For each copy it records the button-to-item mapping,
 * sets the countdown and starts the image load, then repositions the grid. ViewDetails looks up
 * the pressed button and opens that item's detail dialog with this hub as the source menu.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NewsHubDialog : BaseMenu
{
	public GameObject 	template;
	public UIGrid       grid;
	
	private IEnumerable<News>	news;
	private Dictionary<GameObject, News>	btnMap;
	
	private void LoadImage(UITexture image, GameObject loading, News n) {
		ImageLoader.Load(n.imageUrl, tex => {
			if (this != null) {
				NGUITools.SetActive(loading, false);
				image.mainTexture = tex;
			}
		} );
	}
	
	private void GenerateNews() {
		// Rebuilt on every entry. A null news list leaves it empty, and the grid is only
		// repositioned.
		btnMap = new Dictionary<GameObject, News>();
		
		if (news != null) {
			IBackendService backend = ApplicationController.Instance.GetBackendService();
			
			foreach (News n in news) {
				if (n.isValid) {
					GameObject instance = template.Spawn(grid.transform.position);
					instance.transform.parent = grid.transform;
					instance.transform.localScale = Vector3.one;

					btnMap.Add(instance, n);
					
					NGUITools.SetActive(instance, true);
					
					CountDownLabel cdLabel = instance.GetComponentInChildren<CountDownLabel>();
					
					if (cdLabel != null) {
						cdLabel.duration = (float)(n.validityEnd - DateTimeUtil.ToUnix(backend.ServerTime));
					}
					
					UITexture image = instance.GetComponentInChildren<UITexture>();
					// Each template copy needs a child named Loading. Otherwise Find returns null
					// and reading gameObject throws.
					GameObject loading = instance.transform.Find("Loading").gameObject;
					LoadImage(image, loading, n);
				}
			}
		}
		
		grid.Reposition();
	}
	
	public override void Enter(Action callback = null, params object[] o) {		
		news = o[0] as IEnumerable<News>;

		GenerateNews();
		
		Enter(callback);		
	}
	
	public void ViewDetails(GameObject sender) {
		News n = null;
		// An unknown sender leaves n null, so nothing opens.
		btnMap.TryGetValue(sender, out n);
		
		if (n != null) {
			UIController.Instance.Show( n.detailDialog, this, n, n.additionalParam);
		}
	}
}
