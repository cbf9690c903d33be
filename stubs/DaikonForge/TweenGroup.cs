// Stands in for DaikonForge Tween's TweenGroup: plays its tweens one after another or all at once.
using System.Collections.Generic;

namespace DaikonForge.Tween
{
	public enum TweenGroupMode { Sequential, Concurrent }

	public class TweenGroup : TweenBase<TweenGroup>
	{
		readonly List<TweenBase> tweens = new List<TweenBase>();
		TweenGroupMode mode;
		int next, running;

		public static TweenGroup Obtain()
		{
			return Take(() => new TweenGroup());
		}

		public TweenGroup AppendTween(params TweenBase[] items) { tweens.AddRange(items); return this; }

		public TweenGroup AppendDelay(float seconds)
		{
			return AppendTween(Tween<float>.Obtain().SetDuration(seconds).SetAutoCleanup(true));
		}

		public TweenGroup SetMode(TweenGroupMode groupMode) { mode = groupMode; return this; }

		// A member keeps its own update type unless it has the default one; then it follows the group.
		protected override void Run()
		{
			State = TweenState.Playing;
			next = 0;
			running = tweens.Count;
			if (tweens.Count == 0)
				Finish(true);
			else if (mode == TweenGroupMode.Sequential)
				PlayNext();
			else
				foreach (var tween in tweens.ToArray())
					Start(tween);
		}

		void Start(TweenBase tween)
		{
			tween.owner = this;
			if (tween.updateType == TweenUpdateType.Update)
				tween.updateType = updateType;
			tween.Play();
		}

		void PlayNext()
		{
			if (next < tweens.Count)
				Start(tweens[next++]);
			else
				Finish(true);
		}

		internal void ChildDone()
		{
			if (mode == TweenGroupMode.Sequential)
				PlayNext();
			else if (--running == 0)
				Finish(true);
		}

		protected override void Reset()
		{
			tweens.Clear();
			mode = TweenGroupMode.Sequential;
			base.Reset();
		}
	}
}
