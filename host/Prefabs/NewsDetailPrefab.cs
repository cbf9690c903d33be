using System.Collections.Generic;
using UnityEngine;

namespace Host
{
	// The news detail dialogs that the server's news name (detail_dialog "Dialogs/NewsDetail", "Dialogs/EventDetail": the quest's card beside the
	// details), the quest card that an event quest's "Join" shows, and the event stage's drops with the quest's item (the Olive Branch).
	public static partial class Boot
	{
		static void BuildNewsDetail()
		{
			DetailParts(Dialog<NewsDetailDialog>("NewsDetail"));
			EventDetailDialog eventDetail = Dialog<EventDetailDialog>("EventDetail");
			DetailParts(eventDetail);
			eventDetail.qc = QuestCardParts(Build.Child(eventDetail.gameObject, "QuestCard"));

			BaseMenu card = Dialog<BaseMenu>("QuestCard");
			QuestCardParts(card.gameObject);
			CloseButton(card);
			// The store icons that the quest's goal and tiers show (blank art).
			foreach (string icon in new[] { "icon_collectible_0", "icon_chest_pandora" })
				if (Resources.Load<Sprite>(icon) == null) Build.Asset(icon, Build.Sprite(icon));
		}

		// The event stage's drop table ("DropEvent" in the server's eventstagedata): the zombies' drops and an Olive Branch from each zombie.
		static void BuildEventDrops()
		{
			VirtualItemPickUp olive = PickUp<VirtualItemPickUp>("OliveBranch");
			olive.storeId = Collectible.PREFIX + 0;
			DropData drops = Build.Asset("DropEvent", ScriptableObject.CreateInstance<DropData>());
			drops.dropList = new List<RandomElement>(Load<DropData>("DropZombie").dropList);
			drops.dropList.Add(new RandomElement { chance = 1f, minCount = 1, maxCount = 1, obj = olive.gameObject });
		}

		static void DetailParts(NewsDetailDialog detail)
		{
			detail.title = Build.Label(detail.gameObject, "title");
			detail.message = Build.Label(detail.gameObject, "message");
			detail.actionBtn = Build.Button(detail.gameObject, "BtnAction", detail, "PerformAction").gameObject;
			detail.actionLabel = Build.Label(detail.actionBtn, "Label");
			CloseButton(detail);
		}

		// The card's image, countdown, goal and reward icons, the progress bar with its three tiers (goal, reward icon, check) and the progress label.
		static QuestCard QuestCardParts(GameObject go)
		{
			QuestCard card = go.AddComponent<QuestCard>();
			card.image = Build.Child<UITexture>(go, "Image");
			card.loading = Build.Child(go, "Loading");
			card.cdLabel = Build.Child<CountDownLabel>(go, "Timer");
			card.cdLabel.targetLabel = card.cdLabel.gameObject.AddComponent<UILabel>();
			card.cdLabel.threshold = 86400f;
			card.cdLabel.suffix = " days";
			card.goalAnchor = Build.Child(go, "Goal").transform;
			card.rewardAnchor = Build.Child(go, "Reward").transform;
			card.goalTemplate = card.template = IconTemplate<UISprite>(go, "IconTemplate");
			card.goal2dTemplate = card.sprite2dTemplate = IconTemplate<UI2DSprite>(go, "Icon2dTemplate");
			card.progress = Build.Child<UISlider>(go, "Progress");
			card.rewards = new UISprite[3];
			card.rewardLabels = new UILabel[3];
			card.rewardBgs = new Transform[3];
			card.rewardChecks = new GameObject[3];
			for (int i = 0; i < 3; i++)
			{
				card.rewards[i] = Build.Child<UISprite>(card.progress.gameObject, "Tier" + (i + 1));
				card.rewardLabels[i] = Build.Label(card.rewards[i].gameObject, "Goal");
				card.rewardBgs[i] = Build.Child(card.rewards[i].gameObject, "RewardBg").transform;
				card.rewardChecks[i] = Build.Marker(card.rewards[i].gameObject, "Check", "done");
			}
			card.progressLabel = Build.Label(go, "ProgressLabel");
			card.rewardEffect = Build.Marker(go, "RewardEffect");
			return card;
		}

		// A hidden icon (the store item's sprite) with its count label, that UIUtil.GenerateIcon clones under an anchor.
		static GameObject IconTemplate<W>(GameObject parent, string name) where W : UIWidget
		{
			GameObject template = Build.Marker(parent, name);
			template.AddComponent<W>().width = 60;
			Build.Label(template, "Count");
			return template;
		}
	}
}
