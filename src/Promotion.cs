/*
 * Describes a timed promotion read from a backend record, with a type, a target id and a protected
 * numeric value. isValid compares the stored window with the service's current server time.
 * invValue exposes the complement of the value.
 */
using UnityEngine;
using UnityEngine.Analytics;
using System;
using System.Collections.Generic;

public class Promotion 
{
    public enum PromoType
    {
	    CharacterDiscount,
	    SkinDiscount,
	    GemDiscount,
	    ChestDiscount,
	    Bundles,
	    BonusExp,
	    BonusCoin,
	    SpecialWheel,
        SpecialRelicTable,
    }

	public int id;
	public PromoType type;
	public int targetId;
	public SecureFloat value;
	// for displaying in news dialog
	private long validityStart;
	public long validityEnd;

	public float invValue
	{
		get
		{
			// With value 0.2, invValue is 0.8.
			return 1f - value;
		}
	}
	
	public bool isValid
	{
		get
		{
			var time = DateTimeUtil.ToUnix(_service.ServerTime);
			return time >= validityStart && time <= validityEnd;
		}
	}
	
	private IBackendService _service;

	public Promotion(Dictionary<string, object> data, IBackendService service)
	{
		id = Convert.ToInt32(data["id"]);
		// Stored integers map to PromoType in declaration order, from 0 for CharacterDiscount to 8
		// for SpecialRelicTable.
		type = (PromoType)Convert.ToInt32(data["promotion_type"]);
		targetId = Convert.ToInt32(data["target_id"]);
		// The value is read as a double, narrowed to float, and then wrapped in SecureFloat.
		value = (SecureFloat)(float)Convert.ToDouble(data["value"]);
		validityStart = System.Convert.ToInt64(data["validity_start"]);
		validityEnd = System.Convert.ToInt64(data["validity_end"]);
		_service = service;
	}
}
