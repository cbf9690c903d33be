/*
 * Keeps an in-memory list of notification items that can be cleared, appended to, rebuilt from a
 * JSON payload or filtered by category. The same list instance lives as long as the repository.
 * notificationItems hands out that live list, so callers see later changes to it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LitJson;
using FentazaJson;

namespace Fentaza.Framework {
	public class TTNotificationRepositoryModel : ITTNotificationRepositoryModel {
		
		private List<TTNotificationItemModel> _notificationItems = new List<TTNotificationItemModel>();

		public TTNotificationRepositoryModel () {
			
		}

		
		#region Properties
		public List<TTNotificationItemModel> notificationItems{
			get{
				return _notificationItems;
			}
		}
		#endregion
		
		#region Methods
		public void AddItem(TTNotificationItemModel item)
		{
			_notificationItems.Add(item);
		}
		
		public void clearItems()
		{
			if(_notificationItems!=null)
			{
				_notificationItems.Clear();
			}
		}
		
		public bool hasItems()
		{
			if(_notificationItems.Count>0)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Sets the notification items from JSON.
		/// </summary>
		/// <param name="jsonText">Json text.</param>
		public void SetNotificationItemsFromJSON (string jsonText) {
			// Existing items are dropped before parsing, so invalid JSON leaves the list empty
			// rather than unchanged.
			clearItems();
			
			JsonData jsonObject = JsonMapper.ToObject(jsonText);	
			
			// Expects a top-level object with an array under the notificationItemsInfo key; each
			// element goes through the JsonData constructor of TTNotificationItemModel.
			JsonData dataList = jsonObject[TTStringKeys.Parsers.notificationItemsInfo];
			
			int count = dataList.Count;
			for(int i=0; i<count; i++)
			{
				JsonData data = dataList[i];
				
				// A null array element is skipped with a warning instead of failing the whole
				// list.
				if(data==null)
				{
					UnityEngine.Debug.LogWarning("notif data NULL");
					continue;
				}
				
				TTNotificationItemModel notifItem = new TTNotificationItemModel (data);

				_notificationItems.Add(notifItem);
				
			}

		}

		/// <summary>
		/// Filters the by category.
		/// </summary>
		/// <returns>The by category.</returns>
		/// <param name="category">Category.</param>
		public List<TTNotificationItemModel> FilterByCategory(TTNotificationItemCategory category)
		{
			// Returns a new list; an empty one when nothing matches. Changing it does not touch
			// the repository.
			List<TTNotificationItemModel> returnList = _notificationItems.Where(
				element => element.NotifCategory.Equals(category)).ToList();

			return returnList;
		}
		#endregion
	}
}
