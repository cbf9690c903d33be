using System;
using System.Collections.Generic;
using System.Linq;
using PlayerIOClient;

/// <summary>
/// Data provider interface.
/// </summary>
public interface IBackendService
{
    /// <summary>
    /// Raised as the connection state changes. IsConnected reports the current state.
    /// </summary>
    event Action onConnected;
    event Action onDisconnected;

    bool IsConnected { get; }

    void Connect();
    void Disconnect();

    /// <summary>
    /// Only meaningful once SyncTime has aligned the client with the server.
    /// </summary>
    DateTime ServerTime { get; }

    /// <summary>
    /// Sync client time to server's time.
    /// </summary>
    void SyncTime();

    void SyncNews();

    void SyncEventQuests();

    void SyncPromotions();

    void SyncEventStages();

    void SyncEventStageDatas();

    void SyncEventProgress();

    void SyncRewards();

    /// <summary>
    /// Sync promotion data and wheel data for now. Send event on complete.
    /// </summary>
    void SyncRemoteData();

    /// <summary>
    /// Sync all.
    /// </summary>
    void SyncAll(Action onComplete);

    /// <summary>
    /// Get file data from remote.
    /// </summary>
    /// <param name="path">File path.</param>
    /// <param name="onComplete">On complete. Feed the result if done or not.</param>
    void GetFile(string path, Action<float> onProgress, Action<bool> onComplete);

    /// <summary>
    /// Get news data.
    /// </summary>
    IEnumerable<News> GetNews();

    /// <summary>
    /// Retrive news with the least datetime. Return null if all news is marked.
    /// </summary>
    News PopNews();

    /// <summary>
    /// Mark retreived news with specified index. Marking increases internal index and remove it from list.
    /// </summary>
    void MarkNews(News n);

    List<EventQuest> GetEventQuests();

    List<Promotion> GetPromotions();

    /// <summary>
    /// Get wheel data declaration.
    /// </summary>
    List<Dictionary<string, object>> GetWheelData();

    /// <summary>
    /// Get chest content.
    /// </summary>
    List<Dictionary<string, object>> GetChestTable(int chestId);

    int GetEventProgress(int eventId);

    /// <summary>
    /// addProgress is an amount to add, not a new total. The result arrives asynchronously through
    /// onComplete.
    /// </summary>
    void SaveEventProgress(int eventId, int addProgress, Action<int, int, int[]> onComplete);

    List<SingleReward> GetDailyRewards();


    /// <summary>
    /// The check only reports. ConfirmDailyRewards is the separate step that commits the claim.
    /// </summary>
    void CheckDailyRewards(Action<int, bool> onComplete);
    void ConfirmDailyRewards(Action onComplete);
}
