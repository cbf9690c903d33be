/*
 * Holds a news entry read from a backend record, including text, a click action and a validity
 * window. The dialog prefab and the split action are resolved from stored strings only when they
 * are read. isValid compares the window with the service's current server time.
 */
using UnityEngine;
using UnityEngine.Analytics;
using System;
using System.Collections.Generic;

public class News
{
    /// <summary>
    /// These constants name kinds of news, and nothing in this class reads them.
    /// </summary>
    public const string SHOP_PROMOTION = "shop_promotion";
    public const string BUND_PROMOTION = "bund_promotion";
    public const string CHAR_PROMOTION = "char_promotion";
    public const string QUEST_EVENT = "quest_event";
    public const string WHEEL_EVENT = "wheel_event";
    public const string RELIC_EVENT = "relic_event";
    public const string STAGE_EVENT = "stage";

    public int id;

	public string imageUrl;
	public string title;
	public string message;
	private string _detailDialogString;
	public string additionalParam;
	public string clickAction;
	public string clickMessage;

	public GameObject detailDialog
	{
		// ResourceManager.Load is called again on every read, using the path stored from the
		// "detail_dialog" key.
		get
		{
			return ResourceManager.Load<GameObject>(_detailDialogString);
		}
	}

	private string[] _splitAction;
	public string[] splitAction
	{
		// clickAction is split on single spaces on the first read and then cached. For example,
		// "open shop 3" becomes ["open", "shop", "3"]. Later changes to clickAction do not update
		// the cached result.
		get
		{
			if (_splitAction == null)
			{
				_splitAction = clickAction.Split(' ');
			}
			return _splitAction;
		}
	}

	private long validityStart;
	public long validityEnd;

	public bool isValid
	{
		get
		{
			var time = DateTimeUtil.ToUnix(_service.ServerTime);
			// Both ends are inclusive, so an entry is still valid at exactly validityEnd.
			return time >= validityStart && time <= validityEnd;
		}
	}

	private IBackendService _service;

    public News(Dictionary<string, object> data, IBackendService service)
    {
		// Every key read here must exist in data, or the indexer throws.
		id = Convert.ToInt32(data["id"]);
		imageUrl = (string)data["image_url"];
		title = (string)data["title"];
		message = (string)data["message"];
		_detailDialogString = (string)data["detail_dialog"];
		additionalParam = (string)data["add_param"];
		clickAction = (string)data["click_action"];
		clickMessage = (string)data["click_message"];
		validityStart = System.Convert.ToInt64(data["validity_start"]);
		validityEnd = System.Convert.ToInt64(data["validity_end"]);
		_service = service;
    }
}
