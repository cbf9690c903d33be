/*
 * Tracks a per-id lock state in a static map that is loaded from and saved to Storage under
 * "LockMap", and shows a lock overlay from it every frame. An id missing from the map is Locked,
 * false means Unlocked but not yet shown, and true means Displayed. When Display sees Unlocked, it
 * plays "open" and blocks UI input for unlockDuration. UnBlock then marks the id Displayed and
 * saves the map. Unlock and Lock change only the in-memory map; SaveStatus writes it out.
 */
using UnityEngine;
using System.Collections.Generic;

public class UILock : MonoBehaviour
{
    private static Dictionary<string, bool> _lockMap;

    public GameObject lockObj;
    public Animator lockAnim;

    public float unlockDuration;
    public string lockId;

    public enum LockStatus
    {
        Locked,
        Unlocked,
        Displayed
    }

    private bool isUnlocking;
    public bool destroyOnEmpty = true;

    /// <summary>
    /// Loads the map once, on first access, and falls back to an empty map when Storage returns
    /// null.
    /// </summary>
    private static Dictionary<string, bool> lockMap
    {
        get
        {
            if (_lockMap == null)
            {
                _lockMap = Storage.Deserialize<Dictionary<string, bool>>("LockMap");
                if (_lockMap == null)
                {
                    _lockMap = new Dictionary<string, bool>();
                }
            }
            return _lockMap;
        }
    }

    static void MarkDisplayed(string lockId)
    {
        lockMap[lockId] = true;
        SaveStatus();
    }

    public static LockStatus CheckStatus(string lockId)
    {
        bool status;
        if (lockMap.TryGetValue(lockId, out status))
        {
            return status ? LockStatus.Displayed : LockStatus.Unlocked;
        }

        return LockStatus.Locked;
    }

    /// <summary>
    /// Adds only when the id is absent, so Add never hits a duplicate key and never turns a
    /// Displayed lock back to Unlocked.
    /// </summary>
    public static void Unlock(string lockId)
    {
        if (CheckStatus(lockId) == LockStatus.Locked)
        {
            lockMap.Add(lockId, false);
        }
    }

    /// <summary>
    /// Removing the entry, whether Unlocked or Displayed, is what makes it Locked again.
    /// </summary>
    public static void Lock(string lockId)
    {
        if (CheckStatus(lockId) != LockStatus.Locked)
        {
            lockMap.Remove(lockId);
        }
    }

    public static void SaveStatus()
    {
        Storage.Serialize(lockMap, "LockMap");
    }

    /// <summary>
    /// If the object is disabled mid-animation the timed UnBlock may not finish, so it runs here:
    /// the input is unblocked and the lock marked displayed to keep it from replaying.
    /// </summary>
    void OnDisable()
    {
        if (isUnlocking)
        {
            UnBlock();
        }
    }

    void Update()
    {
        Display();
    }

    void Block()
    {
        // Set before the timer starts so that later Display calls, which still see Unlocked until
        // UnBlock runs, don't block input again.
        isUnlocking = true;
        UIController.Instance.BlockInput();
        CoroutineHelper.DoAfter(this, unlockDuration, UnBlock);
    }

    void UnBlock()
    {
        UIController.Instance.UnblockInput();
        MarkDisplayed(lockId);
        isUnlocking = false;
    }

    void Display()
    {
        // With no id there is nothing to look up: this destroys the component itself, not its
        // GameObject, or hides the overlay.
        if (string.IsNullOrEmpty(lockId))
        {
            if (destroyOnEmpty)
            {
                Destroy(this);
            }
            else
            {
                NGUITools.SetActive(lockObj, false);
            }
        }
        else
        {
            switch (CheckStatus(lockId))
            {
                case LockStatus.Locked:
                    NGUITools.SetActive(lockObj, true);
                    lockAnim.SetTrigger("reset");
                    break;
                case LockStatus.Unlocked:
                    NGUITools.SetActive(lockObj, true);
                    lockAnim.SetTrigger("open");
                    if (!isUnlocking)
                    {
                        Block();
                    }
                    break;
                case LockStatus.Displayed:
                    NGUITools.SetActive(lockObj, false);
                    break;
            }
        }
    }
}
