// Stands in for Soomla's core (namespace Soomla): rewards with their schedules, CoreEvents, SoomlaUtils; times given kept in the store's storage file.
using System;
using System.Collections.Generic;
using Soomla.Store;
using UnityEngine;

namespace Soomla
{
	public static class SoomlaUtils
	{
		public static void LogError(string tag, string message)
		{
			Debug.LogError(tag + " " + message);
		}
	}

	public static class CoreEvents
	{
		public static Action<Reward> OnRewardGiven;
	}

	public class Schedule
	{
		int limit;

		public static Schedule AnyTimeOnce() { return new Schedule { limit = 1 }; }

		public static Schedule AnyTimeUnLimited() { return new Schedule(); }

		/// <summary>
		/// Only the number of times already given is checked here; Soomla's Schedule also checks
		/// its date ranges and recurrence, which the AnyTime schedules made in this stub leave open
		/// anyway.
		/// </summary>
		internal bool Approve(int timesGiven) { return limit == 0 || timesGiven < limit; }
	}

	public abstract class Reward
	{
		public string ID;
		public string Name;
		public Schedule Schedule = Schedule.AnyTimeUnLimited();

		protected Reward(string id, string name)
		{
			ID = id;
			Name = name;
		}

		string TimesKey { get { return "reward." + ID + ".given"; } }

		public bool CanGive()
		{
			return Schedule.Approve(KeyValueStorage.Get(TimesKey));
		}

		public bool Give()
		{
			if (!CanGive() || !giveInner())
				return false;
			KeyValueStorage.Set(TimesKey, KeyValueStorage.Get(TimesKey) + 1);
			if (CoreEvents.OnRewardGiven != null)
				CoreEvents.OnRewardGiven(this);
			return true;
		}

		protected abstract bool giveInner();

		protected abstract bool takeInner();
	}

	public class VirtualItemReward : Reward
	{
		public string AssociatedItemId;
		public int Amount;

		public VirtualItemReward(string rewardId, string name, string associatedItemId, int amount)
			: base(rewardId, name)
		{
			AssociatedItemId = associatedItemId;
			Amount = amount;
		}

		public VirtualItemReward(string rewardId, string name, string associatedItemId, int amount, Schedule schedule)
			: this(rewardId, name, associatedItemId, amount)
		{
			Schedule = schedule;
		}

		protected override bool giveInner()
		{
			try
			{
				StoreInventory.GiveItem(AssociatedItemId, Amount);
				return true;
			}
			catch (VirtualItemNotFoundException ex)
			{
				SoomlaUtils.LogError("SOOMLA VirtualItemReward", ex.Message);
				return false;
			}
		}

		protected override bool takeInner()
		{
			StoreInventory.TakeItem(AssociatedItemId, Amount);
			return true;
		}
	}

	/// Gives its rewards one per Give, in order; past the last it gives nothing until told which is next.
	public class SequenceReward : Reward
	{
		public List<Reward> Rewards;

		public SequenceReward(string id, string name, List<Reward> rewards)
			: base(id, name)
		{
			Rewards = rewards;
		}

		string NextKey { get { return "reward." + ID + ".next"; } }

		public void ForceNextRewardToGive(Reward reward)
		{
			KeyValueStorage.Set(NextKey, Rewards.IndexOf(reward));
		}

		protected override bool giveInner()
		{
			int next = KeyValueStorage.Get(NextKey);
			if (next < 0 || next >= Rewards.Count || !Rewards[next].Give())
				return false;
			KeyValueStorage.Set(NextKey, next + 1);
			return true;
		}

		protected override bool takeInner()
		{
			return false;
		}
	}
}
