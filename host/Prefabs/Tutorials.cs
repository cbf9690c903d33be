using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Host
{
	// The tutorial modules' steps, the blockers and conversation dialog they show, the Conversation assets, and the tutorial parts of other prefabs (pause button, hidden skill button, named widgets).
	public static partial class Boot
	{
		static GameObject highlight, conversation;

		// A step of a module (in the order it runs); the module's tutorial manager hands it on.
		static void Steps(string module, params ITutorial[] steps)
		{
			Module(module).steps.AddRange(steps);
		}

		static ShowConversation Talk(string name, params string[] lines)
		{
			Conversation talk = Build.Asset("Conversations/" + name, ScriptableObject.CreateInstance<Conversation>());
			talk.actorList = new Dictionary<string, string> { { "Guide", "Portraits/Guide" } };
			talk.conversationList = new ConversationState[lines.Length];
			for (int i = 0; i < lines.Length; i++)
			{
				object line = new ConversationState { actorName = "Guide" };
				typeof(ConversationState).GetField("_message", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(line, lines[i]);
				talk.conversationList[i] = (ConversationState)line;
			}
			ShowConversation step = new ShowConversation();
			typeof(ShowConversation).GetProperty("dialogPrefab").SetValue(step, conversation);
			typeof(ShowConversation).GetProperty("conversation").SetValue(step, talk);
			return step;
		}

		static BlockWidget Highlight(string menuType, string label, params string[] path)
		{
			return new BlockWidget { dynamicBlocker = highlight, menuType = menuType, widgetNames = path, label = label, pauseGame = menuType == "VButtonControlGUI", deepSearch = true };
		}

		// A highlight of the level select's node (under Worlds or Stages, named kind and a two-digit id) that step picks.
		static BlockDynamicWidget Latest(BlockDynamicWidget step, string kind, string label)
		{
			step.dynamicBlocker = highlight;
			step.menuType = "LevelSelectDialog";
			step.widgetNames = new[] { kind + "s" };
			step.dynamicName = kind;
			step.dynamicFormat = "00";
			step.dynamicChildren = new string[0];
			step.label = label;
			return step;
		}

		// The dim overlay with a hole: a tap on the hole (Mask) reaches the target and closes the overlay; its label tells what to do.
		static GameObject Blocker(string path)
		{
			GameObject g = Build.Resource(path);
			g.AddComponent<UIWidget>().depth = 20;
			DynamicBlocker blocker = g.AddComponent<DynamicBlocker>();
			blocker.destroyOnExit = true;
			blocker.mask = Build.Child<UIWidget>(g, "Mask");
			blocker.eventForwarder = blocker.mask.gameObject.AddComponent<UIForwardEvents>();
			blocker.mask.gameObject.AddComponent<UIButton>().onClick.Add(new EventDelegate(blocker, "Close"));
			blocker.label = Build.Label(g, "Label");
			return g;
		}

		static void TutorialSteps()
		{
			highlight = Blocker("Tutorials/Highlight");
			ConversationDialog talk = Build.Resource("Tutorials/Conversation").AddComponent<ConversationDialog>();
			conversation = talk.gameObject;
			conversation.AddComponent<UIWidget>().depth = 20;
			talk.destroyOnExit = true;
			talk.actor = Build.Child<UITexture>(conversation, "Actor");
			talk.message = Build.Label(conversation, "Message");
			Build.Button(conversation, "BtnNext", talk, "Next");
			Build.Asset("Portraits/Guide", new Texture2D(64, 64));

			// The first run's final-wave drop: a Zeus token.
			DropData firstDrop = ScriptableObject.CreateInstance<DropData>();
			firstDrop.dropList = new List<RandomElement> { new RandomElement { chance = 1f, minCount = 1, maxCount = 1, obj = Load<GameObject>("PickUps/Zeus") } };

			Steps("FirstRun",
				new RecordTutorial { eventKey = AnalyticsEvent.tutorial_initiate },
				new RecordTutorial { eventKey = AnalyticsEvent.tutorial_complete, tutorialStep = "first_run" },
				new FirstRun { spawnDelay = 6f },
				new CloseModule { moduleToClose = Module("Blessing") },
				Talk("Victory", "The gate holds, hero! The temple waits for you."),
				new UnlockUILock { lockId = "lock_fortune_wheel" },
				new RecordTutorial { eventKey = AnalyticsEvent.tutorial_complete, tutorialStep = "first_run" },
				new CompleteTutorial());
			Steps("HowTo", new WaitGame { onStartGame = true }, OutsideMenus(new ControlTutorial { touchManualModule = Module("Touch"), vButtonModule = Module("VButton") }));
			Steps("VButton",
				new SetPausableState { pausableState = false, waitIfNotExist = true },
				new SetUseButtonState { useButtonState = false },
				Talk("Controls", "Zombies are coming to the gate!", "Walk with the arrows and strike with the sword."),
				Highlight("VButtonControlGUI", "Tap to walk right.", "Common", "RightBtn"),
				Highlight("VButtonControlGUI", "Tap to strike.", "Common", "AttackBtn"),
				new WaitForTarget(),
				new BounceTutorial { minDistance = 0.5f, maxDistance = 3f, blocker = highlight, leftBlocker = highlight, rightBlocker = highlight },
				new SetUseButtonState { useButtonState = true },
				new SetPausableState { pausableState = true, waitIfNotExist = true });
			Steps("Touch",
				Ask("Touch controls", "See how to play by touch?", new ShowModalAndContinue { modal = TouchModal(), onPress = true }),
				new WaitForTarget(),
				new BounceTutorial { minDistance = 0.5f, maxDistance = 3f, blocker = highlight, leftBlocker = highlight, rightBlocker = highlight });
			TouchSteps();
			Steps("Skill", new SkillTutorial { delay = 1f, dynamicBlocker = highlight });
			Steps("Blessing", new BlessingTutorial { emptyBlocker = dialogs["Blocker"], dynamicBlocker = highlight, delay = 15f });
			Steps("Drop",
				new DropTutorial { newTable = new Dictionary<int, DropData> { { 0, firstDrop } }, endOnStageId = 0 },
				new ForceChangeDropTable { newTable = new Dictionary<int, DropData> { { 0, Load<DropData>("DropZombie") } } });
			// The wait for the first run's win is saved: after a restart the next death shows the revive.
			Steps("Revive",
				new WaitGame { onEndGame = true, winOnly = true, onSpecificLevel = 0, saveKey = "tutorial_revive_wait" },
				new ReviveTutorial { dynamicBlocker = highlight, clickableBlocker = highlight, delay = 0.5f });
			Steps("Navigation",
				new WaitGame { onEndGame = true, winOnly = true, onSpecificLevel = 0 },
				new WaitForWidget { menuType = "ConversationDialog", widgetNames = new string[0], maxWaiting = 2f },
				new MenuSpecificTutorial { menuName = "GameOverMenu", tutorial = Highlight("GameOverDialog", "Visit the temple.", "BtnMenu") },
				new WaitForMenu { menuName = "MenuHub" },
				new BlockWidgetByName { dynamicBlocker = highlight, widgetName = "BtnCharacter", label = "Meet your heroes here." },
				new WaitForMenu { menuName = "Character" },
				// The level select's steps run again if they were done before the navigation (opened from a news' stage or a hero's trial).
				new ResetModule { moduleToReset = Module("LevelSelect") },
				new CompleteTutorial());

			// The level select, the first time it opens: after a second (a padlock opening in it meanwhile), the latest stage's world highlighted, then that stage.
			Steps("LevelSelect", new WaitForTime { time = 1f }, Latest(new BlockLatestWorld(), "World", "Your latest world."), Latest(new BlockLatestStage(), "Stage", "Your next battle."));

			// The first chest, free and rigged while the module runs: it ends when its open-chest overlay closes.
			Steps("Chest", new WaitForWidget { menuType = "OpenChestOverlay", widgetNames = new string[0] });

			// The first boss: two highlights on it as it comes, then the module ends when the Lich King (zombie 3) falls.
			Steps("Boss", new BossTutorial { dynamicBlocker = highlight, delay = 1f, blockLabel1 = "tutorial.boss.label.1", blockLabel2 = "tutorial.boss.label.2" }, new WaitBoss { waitUntil = WaitBoss.WaitUntil.Killed, bossID = 3 });

			// The first fuse, free while the module runs: in the Relic menu it ends once the fuse's input block is over.
			Steps("Fuse", new WaitForMenu { menuName = "Relic" }, new WaitForWidgetByName { widgetName = "Blocker(Clone)" });

			// The first spin (its fixed result): the wheel highlighted until it has turned and stopped.
			Steps("Spin", new SpinTutorial { dynamicBlocker = highlight, menuType = "FortuneWheelDialog", widgetNames = new[] { "Wheel" }, label = "Fling the wheel to spin it!", deepSearch = true });
			Load<GameObject>("MenuGroups/Detail").transform.Find("FortuneWheel/Wheel").gameObject.AddComponent<UISprite>();

			// The pause button is held back until the first run is done and while a control tutorial runs; the skill button shows once the first run is done (the skill step shows it earlier).
			Transform common = Load<ControlScheme>("Button").ui.transform.Find("Common");
			Transform touchCommon = Load<ControlScheme>("Touch").ui.transform.Find("Common");
			foreach (Transform c in new[] { common, touchCommon })
				c.Find("SkillBtn").gameObject.AddComponent<DisableObjectWaitingModule>().modulesToWait = new[] { Module("FirstRun") };
			PauseButtonDisabler pause = Load<GameObject>("MenuGroups/Main").transform.Find("InGameMenu/BtnPause").gameObject.AddComponent<PauseButtonDisabler>();
			pause.firstRunModule = Module("FirstRun");
			pause.howToModule = Module("HowTo");
			pause.touchModule = Module("Touch");
			pause.buttonModule = Module("VButton");
			Load<GameObject>("MenuGroups/Detail").transform.Find("MenuHub/BtnCharacter").gameObject.AddComponent<NamedObject>();

			// The temple's fortune wheel waits for the first run, behind a padlock that opens (once) when it is done.
			GameObject wheel = Load<GameObject>("MenuGroups/Detail").transform.Find("MenuHub/BtnFortuneWheel").gameObject;
			wheel.AddComponent<DisableButtonWaitingModule>().modulesToWait = new[] { Module("FirstRun") };
			Build.Padlock(wheel, "lock_fortune_wheel");
			wheel.AddComponent<ForceOpenUILock>();
		}

		static GameObject TouchModal()
		{
			GameObject modal = Build.Resource("Tutorials/TouchModal");
			modal.AddComponent<UIWidget>().depth = 20;
			Build.Label(modal, "Label", "Touch the left or right of the screen to walk; tap to strike.");
			return modal;
		}
	}
}
