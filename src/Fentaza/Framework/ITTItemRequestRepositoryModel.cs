/*
 * Exposes a read-only list of item requests alongside CreateList, which takes LitJson JsonData.
 */
using System.Collections.Generic;
using LitJson;

namespace Fentaza.Framework
{
    public interface ITTItemRequestRepositoryModel
    {
        List<TTItemRequestModel> ItemRequests { get; }

        void CreateList(JsonData jsonData);
    }
}
