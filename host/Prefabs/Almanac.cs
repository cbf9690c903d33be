/*
 * Builds the Almanac screen's buttons and the three menus they lead to. Each builder creates named
 * children with Build and stores them in the dialog's fields. It also creates the hidden templates
 * the dialog clones for its rows and entries. The fortune wheel reads dialogs["Blocker"], so
 * BuildDialogs must already have filled that entry, or the lookup throws KeyNotFoundException.
 */
using UnityEngine;

namespace Host
{
	// The Almanac's buttons and the menus behind them in the detail MenuGroup: the Bestiary, the Records ("Record") and the fortune wheel.
	public static partial class Boot
	{
		// A button that goes to the menu its name ends in, through the hub's GoTo ("BtnRecord" → "Record").
		static UIButton GoToButton(GameObject parent, string name, MenuHub hub)
		{
			UIButton button = Build.Button(parent, name, hub, "GoTo");
			// Replaces the first delegate's arguments with the button's own GameObject, so one
			// GoTo handler can tell which button was pressed.
			button.onClick[0].parameters = new Object[] { button.gameObject };
			return button;
		}

		static void AlmanacButtons(AlmanacMenu almanac, MenuHub hub)
		{
			GameObject a = almanac.gameObject;
			GoToButton(a, "BtnBestiary", hub);
			GoToButton(a, "BtnRelicGallery", hub);
			GoToButton(a, "BtnRecord", hub);
			Build.Button(a, "BtnBack", almanac, "RespondToBackButton");

			// Created under the Almanac's parent, beside the Almanac rather than inside it.
			RecordDialog record = Build.Menu<RecordDialog>(a.transform.parent.gameObject, "Record");
			GameObject r = record.gameObject;
			record.grid = Build.Child<UIGrid>(r, "Grid");
			record.grid.arrangement = UIGrid.Arrangement.Vertical;
			record.grid.sorted = true;
			// Each cloned Row has a Line, a Label and a Value child.
			record.template = Build.Marker(r, "Row");
			Build.Child(record.template, "Line");
			Build.Label(record.template, "Label");
			Build.Label(record.template, "Value");
			// The way back from Records goes through the hub as well, not through a back handler.
			GoToButton(r, "BtnAlmanac", hub);
		}

		static void BestiaryMenu(BestiaryDialog bestiary)
		{
			GameObject b = bestiary.gameObject;
			bestiary.menuTitle = "general.title.Bestiary";
			bestiary.grid = Build.Child<UIGrid>(b, "Grid");
			bestiary.grid.sorted = true;
			// One entry per zombie skin: its icon, "?" while locked, "!" when its reward can be claimed.
			bestiary.template = Build.Marker(b, "Entry");
			UIToggle toggle = bestiary.template.AddComponent<UIToggle>();
			// The entry's button calls Select with the entry's own toggle as its argument.
			bestiary.template.AddComponent<UIButton>().onClick.Add(new EventDelegate(bestiary, "Select", toggle));
			Build.Child<UI2DSprite>(bestiary.template, "Icon");
			Build.Label(bestiary.template, "Mystery", "?");
			Build.Label(bestiary.template, "Marker", "!");

			GameObject display = Build.Child(b, "Display");
			bestiary.zombieDisplay = display.transform;
			bestiary.zombieName = Build.Label(display, "Name");
			GameObject zombie = Build.Child(display, "Zombie");
			bestiary.zombieTransform = zombie.transform;
			bestiary.zombieAnimator = zombie.AddComponent<Animator>();
			bestiary.zombieExt = Build.Child<SpriteRenderer>(zombie, "Ext");
			// An empty array, not null.
			bestiary.additionalSprites = new SpriteRenderer[0];
			bestiary.displayGrid = Build.Child<UIGrid>(display, "Info");
			GameObject info = bestiary.displayGrid.gameObject;
			bestiary.killBar = Build.Child<UISlider>(info, "KillBar");
			bestiary.killCount = Build.Label(bestiary.killBar.gameObject, "Count");
			bestiary.claimBtn = Build.Button(info, "BtnClaim", bestiary, "Claim").gameObject;
			bestiary.claimAmount = Build.Label(bestiary.claimBtn, "Amount");
			// BtnDesc and BtnView switch between the Display and Detail children, and
			// switchDuration sets how long each switch takes.
			bestiary.descBtn = Build.Button(info, "BtnDesc", bestiary, "ChangeToDetail").gameObject;

			GameObject detail = Build.Marker(b, "Detail");
			bestiary.zombieDetail = detail.transform;
			bestiary.desc = Build.Label(detail, "Desc");
			Build.Button(detail, "BtnView", bestiary, "ChangeToView");
			bestiary.switchDuration = 0.3f;
			bestiary.loading = Build.Marker(b, "Loading");
			Build.Button(b, "BtnBack", bestiary, "RespondToBackButton");
		}

		// The wheel of ten segments (36 degrees each, clockwise from the pointer at 0), flung clockwise to spin; the special wheel's ten items beside the default face.
		static void FortuneWheelMenu(FortuneWheelDialog wheel)
		{
			GameObject w = wheel.gameObject;
			wheel.segments = new FortuneWheelDialog.Segment[10];
			wheel.separators = new float[10];
			wheel.segmentGlows = new GameObject[10];
			GameObject face = Build.Child(w, "Wheel");
			wheel.wheel = face.transform;
			// The drag threshold is the same value as slowThreshold below.
			face.AddComponent<DragToRotate>().threshold = -200f;
			GameObject special = Build.Child(face, "Special");
			Build.Child(face, "Default");
			for (int i = 0; i < 10; i++)
			{
				// Segment i is centred 18 degrees past separator i: i=0 gives centre -18, up -6,
				// down -30 between separators 0 and -36; i=9 gives centre -342, up -330, down
				// -354.
				float center = -36f * i - 18f;
				wheel.segments[i] = new FortuneWheelDialog.Segment { center = center, up = center + 12f, down = center - 12f };
				wheel.separators[i] = -36f * i;
				// Names run Glow00 to Glow09, and the items Item00 to Item09.
				wheel.segmentGlows[i] = Build.Marker(face, "Glow" + i.ToString("00"));
				GameObject item = Build.Child(special, "Item" + i.ToString("00"));
				Build.Child<UISprite>(item, "Icon");
				Build.Child<UI2DSprite>(item, "IconSprite");
				GameObject stars = Build.Marker(item, "Stars");
				// Five star objects, in order, make up each item's DiscreteBar.
				stars.AddComponent<DiscreteBar>().barElements = new GameObject[] { Build.Child(stars, "Star1"), Build.Child(stars, "Star2"), Build.Child(stars, "Star3"), Build.Child(stars, "Star4"), Build.Child(stars, "Star5") };
				Build.Marker(item, "Label").AddComponent<UILabel>();
			}
			// Negative like the segment angles, so the spin moves the same way the angles
			// decrease.
			wheel.angularSpeed = -720f;
			wheel.rotateDuration = 2f;
			wheel.slowDownDuration = 3f;
			// Falls from 1 at the start to 0 at the end of the slow-down; the three entries share
			// this one curve object, so editing one edits all three.
			AnimationCurve slowDown = new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(1f, 0f));
			wheel.slowDownCurves = new[] { slowDown, slowDown, slowDown };
			wheel.blurMin = -400f;
			// The blur range runs from -400 to the full spin speed of -720.
			wheel.blurMax = -720f;
			wheel.slowThreshold = -200f;
			wheel.blur = Build.Marker(w, "Blur").AddComponent<UIWidget>();
			wheel.glow = Build.Child(w, "Glow");
			wheel.cage = Build.Child<Animator>(w, "Cage");
			wheel.paidBtn = Build.Button(w, "BtnPaid", wheel, "PaidRoll").gameObject;
			wheel.price = Build.Label(wheel.paidBtn, "Price");
			wheel.freeLabel = Build.Label(w, "FreeIn", "Free spin in").gameObject;
			wheel.freeTime = Build.Label(wheel.freeLabel, "Time");
			wheel.zeusLabel = Build.Label(w, "Zeus");
			wheel.hadesLabel = Build.Label(w, "Hades");
			wheel.poseidonLabel = Build.Label(w, "Poseidon");
			wheel.blocker = dialogs["Blocker"];
			wheel.rollSound = Build.Clip("WheelRoll");
			wheel.arrowSound = Build.Clip("WheelArrow");
			wheel.resultSound = Build.Clip("WheelResult");
			wheel.noneSound = Build.Clip("WheelNone");
			Build.Button(w, "BtnBack", wheel, "RespondToBackButton");
		}
	}
}
