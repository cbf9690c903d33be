/*
 * Fills a scroll view's Content child with pooled UINotificationItem copies, one for each model
 * passed to RefreshScrollViewContent. It keeps at most one item selected, like an accordion. It
 * turns item sub-button clicks into OnSubbuttonActionClick events that carry the item's model.
 * ClearItems and RemoveItem unsubscribe before recycling. Disabling the view clears all items.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Fentaza.Framework
{
    public class UINotificationScrollView : MonoBehaviour
    {
        private List<UINotificationItem> notifItems = new List<UINotificationItem>();

        public UINotificationItem itemPrefab;
        private RectTransform contentView;

        public event Action<TTNotificationItemModel, SubButtonAction> OnSubbuttonActionClick;

        void Awake()
        {
            // Requires a direct child named Content. Without one, Find returns null and Awake
            // throws.
            contentView = transform.Find("Content").GetComponent<RectTransform>();
            itemPrefab.CreatePool();
            itemPrefab.gameObject.SetActive(false);
        }

        void OnDisable()
        {
            ClearItems();
        }

        public void RefreshScrollViewContent(List<TTNotificationItemModel> itemModels)
        {
            ClearItems();

            for (int i = 0; i < itemModels.Count; i++)
            {
                // Items are set up first and are parented and activated afterwards, in
                // RenderItems.
                var item = itemPrefab.Spawn();
                
                item.SetData(itemModels[i]);
                item.OnNotifItemClick += OnNotificationItemClicked;
                item.OnSubButtonClicked += OnNotificationSubButtonClicked;

                notifItems.Add(item);
            }

            RenderItems();
        }

        public void ClearItems()
        {
            for (int i = 0; i < notifItems.Count; i++)
            {
                notifItems[i].OnNotifItemClick -= OnNotificationItemClicked;
                notifItems[i].OnSubButtonClicked -= OnNotificationSubButtonClicked;

                notifItems[i].Recycle();
            }

            notifItems.Clear();
        }

        public void RemoveItem(TTNotificationItemModel item)
        {
            try
            {
                // Single throws when no item, or more than one item, matches by Equals. The catch
                // logs that, and in this case the list is left unchanged.
                var ni = notifItems.Single(e => e.Model.Equals(item));
                ni.OnNotifItemClick -= OnNotificationItemClicked;
                ni.OnSubButtonClicked -= OnNotificationSubButtonClicked;
                
                notifItems.Remove(ni);
                ni.Recycle();

                // Re-applies the parent, scale and activation to the remaining items.
                RenderItems();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        void OnNotificationItemClicked(UINotificationItem item)
        {
            // Clicking the selected item closes it. Otherwise every item is cleared first and the
            // clicked one is then selected.
            if (item.isSelected)
            {
                item.isSelected = false;
                return;
            }

            for (int i = 0; i < notifItems.Count; i++)
            {
                notifItems[i].isSelected = false;
            }

            item.isSelected = true;
        }

        void OnNotificationSubButtonClicked(UINotificationItem item, SubButtonAction buttonAction)
        {
            if (OnSubbuttonActionClick != null)
            {
                // Listeners get the model rather than the view, and can pass it back to
                // RemoveItem.
                OnSubbuttonActionClick(item.Model, buttonAction);
            }
        }

        void RenderItems()
        {
            for (int i = 0; i < notifItems.Count; i++)
            {
                // Reparents every item on each call and resets its scale to one.
                var rt = notifItems[i].GetComponent<RectTransform>();
                rt.SetParent(contentView);
                rt.localScale = Vector3.one;
                rt.gameObject.SetActive(true);
            }
        }
    }
}
