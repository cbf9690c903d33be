/*
 * Declares the callback signatures used to report the results of SDK operations. Most take a
 * success flag, some carry the resulting data (text, lists, models, an item or ads id, a time),
 * and a few take no arguments.
 */
using System;
using System.Collections.Generic;

namespace Fentaza.Framework
{

/// <summary>
/// The class has no members of its own. The delegates are nested types, so callers refer to them as
/// FentazaSDKDelegate.delegateLoginComplete and so on.
/// </summary>
public class FentazaSDKDelegate
{

public delegate void delegateInitComplete(bool isInitSuccess);
public delegate void delegateSocialPostComplete(bool isSuccess);
public delegate void delegateSocialPostScreenshotComplete (bool isSuccess);
public delegate void delegateSocialPostImageComplete(bool isSuccess);
public delegate void delegateAchievementToastClicked();
public delegate void delegateAchievementTriggerComplete(bool isSuccess);
public delegate void delegateLoginComplete(bool isLoginSuccess);
public delegate void delegateInviteFriendsComplete();
public delegate void delegateGiveItemComplete(bool isSuccess);
public delegate void delegateAskItemComplete(bool isSuccess);
public delegate void delegateUploadSaveFileComplete(bool isUploadSuccess);
/// <summary>
/// Delivers the downloaded content itself rather than a success flag.
/// </summary>
public delegate void delegateDownloadSaveFileComplete(string downloadedText);
public delegate void delegateDeleteSaveFileComplete(bool isDownloadSuccess);
public delegate void delegateSubmitLeaderboardScoreComplete(bool isSuccess);
public delegate void delegateGetLeaderboardScoreComplete(List<TTScoreModel> globalScores);
public delegate void delegateGetLeaderboardInfoComplete(TTLeaderboardModel leaderboard);
public delegate void delegateMatchCreate(TTMatchModel match);
public delegate void delegateMatchCancel(bool isSuccess);
public delegate void delegateMatchArchive(bool isSuccess);
public delegate void delegateGetMatchesComplete(List<TTMatchModel> matches);
public delegate void delegateFentazaViewStateHandler(bool isFentazaViewShown);
public delegate void delegateUnlinkCompleteHandler(bool isUnlinkSuccess);
public delegate void IAPinitCompleteHandler (bool isSuccess);
public delegate void IAPRestoreCompleteHandler (bool isSuccess);
public delegate void IAPPurchaseCompleteHandler (string itemID);
public delegate void IAPPurchaseFailedHandler (string itemID);
public delegate void IAPFakePurchaseHandler (string itemID);
/// <summary>
/// Nullable, so an invoker can pass null instead of a time. What null means is decided by the
/// invoker.
/// </summary>
public delegate void delegateServerTimeComplete (DateTime? utcTime);
public delegate void AdsActionHandler (string adsId);

} /* FentazaSDKDelegate */

}
