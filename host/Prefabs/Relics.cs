/*
 * Registers the relic content: icon sprites, one BasicRelic asset per relic kind and star level 1
 * to 5 with its hook written by reflection, and the open-chest overlays. It also lays out the
 * relic dialogs. RelicButton, Material, Stars and Exp are shared builders that RelicMenu,
 * RelicSelect and RelicGallery call for their templates and detail panels. Each button click is
 * wired to a named method on its dialog through an EventDelegate. RelicMenu reads the tutorial
 * manager through Module, so BuildTutorials must have run before it.
 */
using System.Reflection;
using UnityEngine;

namespace Host
{
	// The relics: a BasicRelic asset per relic and star ("<relic><star>") with the effect its row names, the icons, the open-chest
	// overlays, the shop's chest buttons, the Relic menu (fuse and promote), RelicSelect, the chest stash and the relic gallery.
	public static partial class Boot
	{
		/// <summary>
		/// Registers the icons first, then the effects and sound the relic hooks reference, then
		/// the thirty relic assets and the three chest overlays.
		/// </summary>
		static void BuildRelics()
		{
			// Each sprite is registered under the same name it is loaded by, so an icon's name is
			// also its asset key.
			foreach (string icon in new[] { "icon_relic_0", "icon_relic_1", "icon_relic_2", "icon_relic_3", "icon_relic_4", "icon_relic_30", "icon_chest_normal", "icon_chest_pandora", "icon_chest_titan" })
				Build.Asset(icon, Build.Sprite(icon));
			GameObject heal = Effect("Effects/Heal"), lightning = Effect("Effects/Lightning", 0.5f), poison = Build.Resource("Effects/Poison");
			GameObject field = Build.Resource("Effects/StaticField");
			field.AddComponent<Animator>();
			// One thunder clip, registered as Sounds/Thunder, serves as both the field sound and
			// the lightning sound for StaticField and ThunderStrike.
			AudioClip thunder = Build.Asset("Sounds/Thunder", Build.Clip("Thunder"));
			// Each effect scales linearly with the star. At star 3 LifeOnHit adds 3, poison
			// strength is 0.06, the field deals 30 every 2 seconds, the multiplier is 1.15,
			// ThunderStrike's cooldown is 12 - 6 = 6 seconds and Berserker adds 3 damage per step.
			// At star 5 the cooldown drops to 2.
			for (int star = 1; star <= 5; star++)
			{
				Relic("LifeOnHit", star, new AddLifeOnHit { amount = star, effect = heal });
				Relic("PoisonOnHit", star, new AddPoisonOnHit { poisonEffect = poison, strength = 0.02f * star, duration = 3f });
				Relic("StaticField", star, new AddStaticField { damage = 10f * star, interval = 2f, staticFieldEffect = field, staticFieldSound = thunder, lightningEffect = lightning, lightningSound = thunder });
				Relic("ScoreMultiplier", star, new ScoreMultiplier { forcedMultiplier = 1f + 0.05f * star });
				// ThunderStrike is the only relic given an update hook instead of an equip hook.
				// Its filter is a layer mask with just the zombie layer's bit set.
				Relic("ThunderStrike", star, null, new ThunderStrike { cooldown = 12f - 2f * star, radius = 8f, filter = 1 << ZombieLayer, lightingEffect = lightning, lightingSound = thunder });
				// The per-step bonus is a CharacterStat whose damage equals the star, applied as
				// an additive modifier.
				Relic("Berserker", star, new AddBerserker { mode = Berserk.BerserkMode.Percentage, threshold = 0.5f, step = 0.1f, bonusPerStep = new CharacterStat { damage = star }, bonusType = StatModifier.Func.Add });
			}
			foreach (string chest in new[] { "Normal", "Pandora", "Titan" })
			{
				// Overlay resources are named OpenChest plus the kind, e.g. OpenChestPandora,
				// matching the icon_chest_ sprites above.
				GameObject o = Build.Resource("OpenChest" + chest);
				// Depth 20 puts the overlay's widget in front of the depth-1 menus built below.
				o.AddComponent<UIWidget>().depth = 20;
				OpenChestOverlay overlay = o.AddComponent<OpenChestOverlay>();
				overlay.destroyOnExit = true;
				overlay.relicIcon = Build.Child<UI2DSprite>(o, "Icon");
				overlay.relicStar = Stars(o, "Stars");
				overlay.relicName = Build.Label(o, "Name");
				CloseButton(overlay);
			}
		}

		// The inspector's BasicRelic: its serialized hooks (an equip function, or an update function).
		static void Relic(string name, int star, IItemFunctionEquip onEquip, IItemFunctionUpdate onUpdate = null)
		{
			// The asset key and the object name are both the relic name followed by its star
			// digit, e.g. LifeOnHit3.
			BasicRelic relic = Build.Asset(name + star, ScriptableObject.CreateInstance<BasicRelic>());
			relic.name = name + star;
			// Both hooks are private instance fields, so they are written through reflection. Both
			// are always written, leaving onUpdate null for every relic but ThunderStrike and
			// onEquip null for ThunderStrike. If a field name no longer matches, GetField returns
			// null and SetValue throws.
			typeof(BasicRelic).GetField("onEquip", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(relic, onEquip);
			typeof(BasicRelic).GetField("onUpdate", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(relic, onUpdate);
		}

		// Five stars ("*" labels) of a DiscreteBar, shown up to its value.
		static DiscreteBar Stars(GameObject parent, string name)
		{
			DiscreteBar bar = Build.Child<DiscreteBar>(parent, name);
			bar.barElements = new GameObject[5];
			// Element i is a label named i+1 with text "*", so the bar's five children are named 1
			// to 5 in order.
			for (int i = 0; i < 5; i++) bar.barElements[i] = Build.Label(bar.gameObject, (i + 1).ToString(), "*").gameObject;
			return bar;
		}

		// A relic button of a grid's template: a toggle whose click calls dialog.Select(toggle); its icon, new-relic notification and, for an inventory slot, stars, xp bar and wearer.
		static GameObject RelicButton(GameObject parent, MonoBehaviour dialog, bool slot)
		{
			GameObject item = Build.Marker(parent, "RelicTemplate");
			UIToggle toggle = item.AddComponent<UIToggle>();
			// The EventDelegate carries the toggle as its argument, so Select receives the toggle
			// of the button that was clicked.
			item.AddComponent<UIButton>().onClick.Add(new EventDelegate(dialog, "Select", toggle));
			item.AddComponent<UICenterOnClick>();
			Build.Child<UI2DSprite>(item, "Icon");
			Build.Marker(item, "Notification", "new");
			// Gallery buttons (slot false) stop here with only icon and notification. Inventory
			// slots go on to add stars, the xp bar and a Wearer icon nested under EquipInfo.
			if (!slot) return item;
			Stars(item, "Stars");
			Build.Child<UISlider>(item, "ExpBar");
			Build.Child<UI2DSprite>(Build.Child(item, "EquipInfo"), "Wearer");
			return item;
		}

		// A fuse or promote material's template: icon, stars and xp bar; a tap takes it out again.
		static GameObject Material(GameObject parent, RelicDialog dialog)
		{
			GameObject item = Build.Marker(parent, "MaterialTemplate");
			// RemoveMaterial gets the item GameObject itself as its argument.
			item.AddComponent<UIButton>().onClick.Add(new EventDelegate(dialog, "RemoveMaterial", item));
			Build.Child<UI2DSprite>(item, "Icon");
			Stars(item, "Stars");
			Build.Child<UISlider>(item, "ExpBar");
			return item;
		}

		/// <summary>
		/// Creates a slider with a child label and hands the label back through out, so callers
		/// fill both dialog fields in one statement.
		/// </summary>
		static UISlider Exp(GameObject parent, string name, out UILabel label)
		{
			UISlider bar = Build.Child<UISlider>(parent, name);
			label = Build.Label(bar.gameObject, "Label");
			return bar;
		}

		// The Relic menu, in front of the hub's top bar (its widget's depth) for the back key.
		static void RelicMenu(RelicDialog dialog)
		{
			GameObject d = dialog.gameObject;
			d.AddComponent<UIWidget>().depth = 1;
			dialog.grid = Build.Child<UIGrid>(d, "Grid");
			dialog.template = RelicButton(d, dialog, true);
			// One chained assignment gives all six scale fields the value 1.
			dialog.iconScale = dialog.relicIconScale = dialog.materialScale = dialog.baseScale = dialog.promoteMaterialScale = dialog.promoteBaseScale = 1f;
			dialog.buyBtn = Build.Button(d, "BtnBuy", dialog, "Buy").gameObject;
			Build.Button(d, "BtnBack", dialog, "RespondToBackButton");
			dialog.loading = Build.Marker(d, "Loading");
			// The fuse module is looked up in the tutorial manager's children. Without
			// BuildTutorials having set tutorials first, Module dereferences null.
			dialog.fuseModule = Module("Fuse");

			GameObject detail = Build.Child(d, "Detail");
			dialog.relicDetail = detail.transform;
			dialog.relicIcon = Build.Child<UI2DSprite>(detail, "Icon");
			dialog.relicStar = Stars(detail, "Stars");
			dialog.relicName = Build.Label(detail, "Name");
			dialog.relicDesc = Build.Label(detail, "Description");
			dialog.relicExp = Exp(detail, "Exp", out dialog.relicExpLabel);
			dialog.equipIcon = Build.Child<UI2DSprite>(detail, "Wearer");
			Build.Button(detail, "BtnEquip", dialog, "Equip");
			dialog.discardBtn = Build.Button(detail, "BtnDiscard", dialog, "Discard").gameObject;
			dialog.fuseBtn = Build.Button(detail, "BtnFuse", dialog, "ChangeToFuseMode").gameObject;
			dialog.changeToPromoteBtn = Build.Button(detail, "BtnPromote", dialog, "ChangeToPromoteMode").gameObject;
			// The promote button is created but left inactive, so the detail panel starts with
			// only the fuse entry.
			dialog.changeToPromoteBtn.SetActive(false);

			GameObject fuse = Build.Child(d, "FuseMenu");
			dialog.fuseMenu = fuse.transform;
			dialog.expBar = Exp(fuse, "Exp", out dialog.expLabel);
			dialog.expIncreaseBar = Exp(fuse, "ExpIncrease", out dialog.expIncreaseLabel);
			dialog.materialGrid = Build.Child<UIGrid>(fuse, "Materials");
			dialog.materialTemplate = Material(fuse, dialog);
			// The fuse grid holds up to 5 materials, while the promote menu below uses exactly
			// three fixed material roots.
			dialog.maxMaterial = 5;
			dialog.baseIcon = Build.Child<UI2DSprite>(fuse, "Icon");
			dialog.baseStar = Stars(fuse, "Stars");
			// The price label is a child of the confirm button, so it sits and moves with it.
			dialog.fusePrice = Build.Label(Build.Button(fuse, "BtnConfirm", dialog, "Fuse").gameObject, "Price");
			Build.Button(fuse, "BtnCancel", dialog, "ChangeToNormalMode");
			dialog.fuseEffect = Build.Marker(fuse, "FuseEffect");
			dialog.orbTemplate = Build.Marker(fuse, "Orb");
			// The orb template's SelfDestruct is set to 0.5, longer than the 0.3 orbDuration. The
			// flash comes at 0.8 and the fuse lasts 1.
			dialog.orbTemplate.AddComponent<SelfDestruct>().after = 0.5f;
			dialog.orbInterval = dialog.orbDelay = 0.1f;
			dialog.orbDuration = 0.3f;
			dialog.flashDelay = 0.8f;
			dialog.fuseDuration = 1f;

			GameObject promote = Build.Child(d, "PromoteMenu");
			dialog.promoteMenu = promote.transform;
			dialog.promoteMaterialCount = 3;
			dialog.promoteMaterialRoot = new Transform[3];
			// promoteMaterialCount and the root array are both 3, and the roots are named
			// Material1 to Material3.
			for (int i = 0; i < 3; i++) dialog.promoteMaterialRoot[i] = Build.Child(promote, "Material" + (i + 1)).transform;
			dialog.promoteMaterialTemplate = Material(promote, dialog);
			dialog.promoteBaseIcon = Build.Child<UI2DSprite>(promote, "Icon");
			dialog.promoteBaseStar = Stars(promote, "Stars");
			dialog.promoteBtn = Build.Button(promote, "BtnConfirm", dialog, "Promote").gameObject;
			Build.Button(promote, "BtnCancel", dialog, "ChangeToNormalMode");
			dialog.promoteFuseEffect = Build.Marker(promote, "FuseEffect");
		}

		// A character's two relic slots (tap one to fill it), the inventory to fill them from, and a chest to buy.
		static RelicSelectDialog RelicSelect(RelicSelectDialog dialog)
		{
			GameObject d = dialog.gameObject;
			dialog.grid = Build.Child<UIGrid>(d, "Grid");
			dialog.template = RelicButton(d, dialog, true);
			dialog.iconScale = 1f;
			dialog.buyBtn = Build.Button(d, "BtnBuy", dialog, "BuyChest").gameObject;
			dialog.charIcon = Build.Child<UI2DSprite>(d, "CharIcon");
			// Four parallel arrays of length 2 hold one entry per slot, and index i belongs to the
			// button named Slot(i+1).
			dialog.cancelBtn = new GameObject[2];
			dialog.selected = new GameObject[2];
			dialog.toEquipIcon = new UI2DSprite[2];
			dialog.toEquipScale = new[] { 1f, 1f };
			dialog.stars = new DiscreteBar[2];
			for (int i = 0; i < 2; i++)
			{
				// Build.Int(i) passes the slot index to Switch and Unequip, so Slot1 sends 0 and
				// Slot2 sends 1.
				GameObject slot = Build.Button(d, "Slot" + (i + 1), dialog, "Switch", Build.Int(i)).gameObject;
				// The slot's own UI2DSprite, not a child, shows the relic chosen for it.
				dialog.toEquipIcon[i] = slot.AddComponent<UI2DSprite>();
				dialog.selected[i] = Build.Marker(slot, "Selected", "active");
				dialog.stars[i] = Stars(slot, "Stars");
				dialog.cancelBtn[i] = Build.Button(slot, "BtnUnequip", dialog, "Unequip", Build.Int(i)).gameObject;
			}
			dialog.relicName = Build.Label(d, "Name");
			dialog.relicDesc = Build.Label(d, "Description");
			Build.Button(d, "BtnConfirm", dialog, "ConfirmEquip");
			CloseButton(dialog);
			return dialog;
		}

		// The chests in stock, a count and an open button each.
		static ChestStashDialog ChestStash(ChestStashDialog stash)
		{
			GameObject s = stash.gameObject;
			// Each kind pairs a label with a button calling OpenNormal, OpenPandora or OpenTitan
			// on the stash.
			stash.normalLabel = Build.Label(s, "Normal");
			stash.normalBtn = Build.Button(s, "BtnNormal", stash, "OpenNormal").gameObject;
			stash.pandoraLabel = Build.Label(s, "Pandora");
			stash.pandoraBtn = Build.Button(s, "BtnPandora", stash, "OpenPandora").gameObject;
			stash.titanLabel = Build.Label(s, "Titan");
			stash.titanBtn = Build.Button(s, "BtnTitan", stash, "OpenTitan").gameObject;
			CloseButton(stash);
			return stash;
		}

		/// <summary>
		/// Builds the gallery with the same depth-1 widget and detail parts as the Relic menu. Its
		/// grid buttons are built with slot false, so they have no stars, xp bar or wearer, and it
		/// has no equip, fuse or promote controls.
		/// </summary>
		static void RelicGallery(RelicGalleryMenu gallery)
		{
			GameObject g = gallery.gameObject;
			g.AddComponent<UIWidget>().depth = 1;
			gallery.grid = Build.Child<UIGrid>(g, "Grid");
			gallery.template = RelicButton(g, gallery, false);
			gallery.iconScale = gallery.relicIconScale = 1f;
			gallery.relicIcon = Build.Child<UI2DSprite>(g, "Icon");
			gallery.relicStar = Stars(g, "Stars");
			gallery.relicName = Build.Label(g, "Name");
			gallery.relicDesc = Build.Label(g, "Description");
			gallery.loading = Build.Marker(g, "Loading");
			Build.Button(g, "BtnBack", gallery, "RespondToBackButton");
		}

		// A Normal chest that a golden zombie may drop: the results open it (or stash it when the inventory is full).
		static void ChestDrop(DropData drops)
		{
			// One entry with chance 0.5 and exactly one item; its object is the GameObject of the
			// Chest pickup.
			drops.dropList.Add(new RandomElement { chance = 0.5f, minCount = 1, maxCount = 1, obj = PickUp<ChestPickUp>("Chest").gameObject });
		}

		static void ShopChests(ShopDialog shop)
		{
			// Each shop button Btn<kind> calls Buy<kind>, e.g. BtnTitan calls BuyTitan.
			foreach (string chest in new[] { "Normal", "Pandora", "Titan" }) Build.Button(shop.gameObject, "Btn" + chest, shop, "Buy" + chest);
		}
	}
}
