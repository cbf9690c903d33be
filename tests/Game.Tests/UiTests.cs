/*
 * Exercises NGUI and Unity UI pieces built in code through the host's text commands: "tap",
 * "press", "release", "wait", "key" and "screen" find objects by the end of their path and reply
 * with text. PlayButton and Controller each build an NGUI root with its event camera plus a
 * target, either a notifying button or the game's UI controller with a confirmation dialog prefab.
 * The tests then check click, long press and dropped input, a discrete bar, the fever pulse,
 * mission text, the confirmation dialog and back key, the reward hub tabs and the survey
 * checkboxes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Fentaza.Framework;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class UiTests
	{
		public UiTests()
		{
			Engine.Reset();
		}

		static GameObject Child(GameObject parent, string name)
		{
			// Parenting through the transform builds the slash-separated paths that the command
			// replies and screen dump print, as in "UI Root/PlayBtn/Label".
			GameObject g = new GameObject(name);
			g.transform.parent = parent.transform;
			return g;
		}

		// An NGUI root with its event camera and a button that notifies on click, labelled "Play".
		static ObjectNotifier PlayButton(out UICamera camera)
		{
			GameObject root = new GameObject("UI Root", typeof(UIRoot));
			camera = Child(root, "Camera").AddComponent<UICamera>();
			GameObject play = Child(root, "PlayBtn");
			Child(play, "Label").AddComponent<UILabel>().text = "Play";
			return play.AddComponent<ObjectNotifier>();
		}

		[Fact]
		public void TapReachesTheClickHandlerAndScreenShowsTheLabel()
		{
			UICamera camera;
			ObjectNotifier play = PlayButton(out camera);
			int clicks = 0;
			play.onClickDelegate = () => clicks++;

			// The command names only the button's end, while the reply gives its full path from
			// the root.
			Assert.Equal("tapped UI Root/PlayBtn", Commands.Execute("tap PlayBtn"));
			Assert.Equal(1, clicks);
			string screen = Commands.Execute("screen");
			Assert.Contains("label UI Root/PlayBtn/Label: Play", screen);
			Assert.Contains("button UI Root/PlayBtn", screen);
		}

		[Fact]
		public void AHeldPressIsALongPressAndItsReleaseAClick()
		{
			UICamera camera;
			ObjectNotifier play = PlayButton(out camera);
			int longPresses = 0, releases = 0, clicks = 0;
			play.onLongPressDelegate = () => longPresses++;
			play.onReleaseDelegate = () => releases++;
			play.onClickDelegate = () => clicks++;

			Commands.Execute("press PlayBtn");
			// Holding for half a second counts as a long press before any release.
			Commands.Execute("wait 0.5");
			Assert.Equal(1, longPresses);
			Assert.Equal(0, releases);
			Commands.Execute("release PlayBtn");
			Assert.Equal(1, releases);
			// The release then fires both the release and the click handlers once.
			Assert.Equal(1, clicks);
		}

		[Fact]
		public void ATouchIsDroppedWhileTheCameraInputIsOff()
		{
			UICamera camera;
			ObjectNotifier play = PlayButton(out camera);
			int clicks = 0;
			play.onClickDelegate = () => clicks++;
			camera.useMouse = false;
			// With mouse and touch both off on the event camera the tap reaches no handler.
			camera.useTouch = false;

			Assert.StartsWith("dropped", Commands.Execute("tap PlayBtn"));
			Assert.Equal(0, clicks);
		}

		[Fact]
		public void DiscreteBarShowsItsFirstElementsAndTheGridClosesTheGaps()
		{
			GameObject barObject = new GameObject("Bar");
			UIGrid grid = Child(barObject, "Grid").AddComponent<UIGrid>();
			grid.cellWidth = 50f;
			GameObject[] elements = new GameObject[4];
			for (int i = 0; i < 4; i++)
			{
				elements[i] = Child(grid.gameObject, "Pip" + i);
				// Each pip starts with its Glow child hidden.
				Child(elements[i], "Glow").SetActive(false);
			}
			DiscreteBar bar = barObject.AddComponent<DiscreteBar>();
			bar.barElements = elements;

			// A value of 2 keeps the first two pips on with their glow shown and turns the rest
			// off.
			bar.value = 2;

			Assert.True(elements[0].activeSelf);
			Assert.True(elements[0].transform.Find("Glow").gameObject.activeSelf);
			Assert.False(elements[2].activeSelf);
			// The grid lays out the active pips one 50-unit cell apart, so Pip1 sits at x = 50.
			Assert.Equal(new Vector3(50f, 0f, 0f), elements[1].transform.localPosition);
		}

		[Fact]
		public void FeverPulseRunsOnUnscaledTimeAndStopsItself()
		{
			GameObject fever = new GameObject("Fever");
			UILabel label = fever.AddComponent<UILabel>();
			TweenScale pulse = fever.AddComponent<TweenScale>();
			pulse.tweenGroup = 1;
			pulse.duration = 0.5f;
			pulse.from = Vector3.one;
			pulse.to = new Vector3(2f, 2f, 1f);
			pulse.enabled = false;
			fever.AddComponent<FeverLabel>().label = label;
			// With the time scale at 0 the pulse can only advance on unscaled time.
			Time.timeScale = 0f;

			FeverLabel.ShowKill();
			FeverLabel.UpdateKill(7);
			Assert.Equal("7", label.text);
			Assert.True(pulse.enabled);
			Engine.Run(0.25f);
			Assert.True(pulse.enabled);
			// A quarter second in, the 0.5 s pulse is about halfway from 1 to 2.
			Assert.InRange(fever.transform.localScale.x, 1.2f, 1.8f);
			Engine.Run(0.5f);
			Assert.False(pulse.enabled);
			// Once the pulse has run its length it turns itself off at the end scale.
			Assert.Equal(2f, fever.transform.localScale.x);
		}

		[Fact]
		public void MissionTextComesFromTheLocalizationTableOrFallsBackToTheKey()
		{
			// The table is read from the Localization.csv copied beside the test binaries.
			Resources.Register("Localization", new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "assets", "Resources", "Localization.csv"))));
			Localization.language = "English";
			MissionData data = new MissionData(new Dictionary<string, object> {
				{ "id", 3 }, { "goal", 10 }, { "description", "Kill <value> zombies" }, { "topic", "kills" }, { "only_greater", false }, { "save_progress", true } });

			// The <value> placeholder in the description is filled with the goal, 10.
			Assert.Equal("Kill 10 zombies", data.description);
			// With 3 of 10 done the string gives the 7 left in NGUI colour markup; at the goal it
			// reads Complete.
			Assert.Equal("[00FF00]7[-] to go", new Mission(data, 3f).GetCompletionString());
			Assert.Equal("Complete", new Mission(data, 10f).GetCompletionString());
		}

		// The game's UI controller under an NGUI root with its event camera, and a confirmation dialog prefab whose
		// show/hide tween is ungrouped (tweenGroup -1, as UIController tracks) and whose buttons call Yes and No.
		static UIController Controller()
		{
			GameObject root = new GameObject("UI Root", typeof(UIRoot));
			UICamera camera = Child(root, "Camera").AddComponent<UICamera>();
			UIController ui = Child(root, "UI").AddComponent<UIController>();
			// The controller is given the NGUI event camera of the root it sits under.
			ui.source = camera;
			GameObject confirm = Prefab.Create("Confirm");
			confirm.AddComponent<UIPanel>();
			TweenScale zoom = confirm.AddComponent<TweenScale>();
			zoom.tweenGroup = -1;
			zoom.duration = 0.5f;
			zoom.from = new Vector3(0.5f, 0.5f, 1f);
			zoom.enabled = false;
			ConfirmationDialog dialog = confirm.AddComponent<ConfirmationDialog>();
			dialog.title = Prefab.Child(confirm, "Title").AddComponent<UILabel>();
			dialog.message = Prefab.Child(confirm, "Message").AddComponent<UILabel>();
			// Each button calls the dialog's method by name when clicked.
			Prefab.Child(confirm, "YesBtn").AddComponent<UIButton>().onClick.Add(new EventDelegate(dialog, "Yes"));
			Prefab.Child(confirm, "NoBtn").AddComponent<UIButton>().onClick.Add(new EventDelegate(dialog, "No"));
			ui.confirmationDialog = confirm;
			return ui;
		}

		[Fact]
		public void AConfirmationBlocksTouchesWhileItOpensAndYesHidesItAfterItsTween()
		{
			int yes = 0;
			GameObject dialog = Controller().ShowConfirmation("Sure?", "Really?", () => yes++);
			Commands.Execute("wait 0.1");

			// A tenth of a second in, the opening tween is still running and the tap is dropped.
			Assert.StartsWith("dropped", Commands.Execute("tap YesBtn"));
			Commands.Execute("wait 1");
			Assert.Contains("/Title: Sure?", Commands.Execute("screen"));
			Assert.StartsWith("tapped", Commands.Execute("tap YesBtn"));
			Assert.Equal(1, yes);
			// Yes runs its callback once, and the dialog stays active until its hide tween has
			// played.
			Assert.True(dialog.activeSelf);
			Commands.Execute("wait 1");
			Assert.False(dialog.activeSelf);
		}

		[Fact]
		public void TheBackKeyAnswersNoOnTheConfirmation()
		{
			int yes = 0, no = 0;
			Controller().ShowConfirmation("Sure?", "Really?", () => yes++, () => no++);
			Commands.Execute("wait 1");

			// The escape key runs the No callback and never the Yes one.
			Commands.Execute("key escape");
			Assert.Equal(0, yes);
			Assert.Equal(1, no);
		}

		static UIToggle Tab(GameObject hub, RewardHubDialog dialog, string name)
		{
			GameObject tab = Prefab.Child(hub, name);
			UIToggle toggle = tab.AddComponent<UIToggle>();
			toggle.group = 1;
			// Every tab shares toggle group 1 and passes its own toggle to the dialog's Select on
			// click.
			tab.AddComponent<UIButton>().onClick.Add(new EventDelegate(dialog, "Select", toggle));
			return toggle;
		}

		static GameObject Panel(string name, string text)
		{
			GameObject panel = Prefab.Create(name);
			panel.AddComponent<UILabel>().text = text;
			return panel;
		}

		[Fact]
		public void RewardHubTabsAreAToggleGroupThatSwapsThePanel()
		{
			UIController ui = Controller();
			GameObject hub = Prefab.Create("RewardHub");
			RewardHubDialog dialog = hub.AddComponent<RewardHubDialog>();
			dialog.menuRoot = Prefab.Child(hub, "Menus").transform;
			dialog.rewardMenuList = new[] {
				new RewardHubDialog.ButtonMenuPair { button = Tab(hub, dialog, "DailyTab"), menu = Panel("DailyPanel", "Daily bonus") },
				new RewardHubDialog.ButtonMenuPair { button = Tab(hub, dialog, "ChestTab"), menu = Panel("ChestPanel", "Free chest") } };
			ui.rewardHub = hub;
			ui.OpenReward();
			// Half a second lets the hub open before the tabs are tapped.
			Commands.Execute("wait 0.5");

			Commands.Execute("tap ChestTab");
			Commands.Execute("tap DailyTab");

			string screen = Commands.Execute("screen");
			// The last tapped tab wins: the daily panel is cloned under Menus, the chest panel's
			// text is gone and only DailyTab is on.
			Assert.Contains("/Menus/DailyPanel(Clone): Daily bonus", screen);
			Assert.DoesNotContain("Free chest", screen);
			Assert.Contains("/DailyTab (on)", screen);
			Assert.DoesNotContain("/ChestTab (on)", screen);
		}

		[Fact]
		public void SurveyOptionsHangUnderTheContainersRectTransformAndTheTickedOneIsTheAnswer()
		{
			GameObject option = Prefab.Create("Option");
			option.AddComponent<RectTransform>();
			UIAnswerOptionCheckbox template = option.AddComponent<UIAnswerOptionCheckbox>();
			template.toggle = option.AddComponent<UnityEngine.UI.Toggle>();
			template.label = Prefab.Child(option, "Label").AddComponent<UnityEngine.UI.Text>();
			GameObject answers = new GameObject("Answers", typeof(RectTransform));
			// Kept inactive while the component is added so its Awake and OnEnable run only once
			// answerOptionPrefab is set.
			answers.SetActive(false);
			UIAnswerCheckbox box = answers.AddComponent<UIAnswerCheckbox>();
			box.answerOptionPrefab = template;
			answers.SetActive(true);

			box.LoadAnswers(new List<string> { "Red", "Green", "Blue" });
			// The RectTransform added at creation takes the place of the plain transform.
			Assert.Same(answers.GetComponent<RectTransform>(), answers.transform);
			Assert.Equal(3, answers.transform.childCount);
			Transform green = answers.transform.GetChild(1);
			Assert.Equal("Green", green.GetComponentInChildren<UnityEngine.UI.Text>().text);
			green.GetComponent<UnityEngine.UI.Toggle>().isOn = true;
			// Only the ticked option is returned as the user's answer.
			Assert.Equal(new List<string> { "Green" }, box.UserAnswers);
		}
	}
}
