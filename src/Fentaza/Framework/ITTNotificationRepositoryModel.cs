/*
 * Holds notification items, which are added one at a time or set from JSON text, with clearing, an
 * emptiness check, and filtering by MATCH, REWARD or REQUEST category.
 */
using System.Collections.Generic;

namespace Fentaza.Framework
{
    public interface ITTNotificationRepositoryModel
    {
        List<TTNotificationItemModel> notificationItems { get; }

        void AddItem(TTNotificationItemModel item);

        void clearItems();

        bool hasItems();

        void SetNotificationItemsFromJSON(string jsonText);

        List<TTNotificationItemModel> FilterByCategory(TTNotificationItemCategory category);
    }
}
