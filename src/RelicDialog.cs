/*
 * Shows a relic inventory as a grid of toggles and lets the player pick one relic as a base, then
 * spend other relics as materials to fuse XP into it or to promote it. The mode-change methods set
 * currentMode and start UpdateIconPanelCo, which rebuilds the grid and then calls
 * UpdateInfoPanelCo to fill the panel for that mode. Select routes each toggle click by mode:
 * normal mode sets selectedSlot, while fuse and promote add or remove entries in materials. btnMap
 * and slotMap link inventory ids, toggles and slots. Fuse and Promote hand the materials to
 * RelicManager, whose callbacks play the effects and return to normal mode.
 */
using DaikonForge;
using DaikonForge.Tween;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RelicDialog : BaseMenu
{

    public UIGrid grid;
    public GameObject template;
    /// <summary>
    /// Uniform scale applied after MakePixelPerfect, so each grid icon keeps its native pixel size
    /// multiplied by this factor.
    /// </summary>
    public float iconScale;

    public GameObject buyBtn;

    public Transform relicDetail;
    public UI2DSprite relicIcon;
    public float relicIconScale;
    public DiscreteBar relicStar;
    public UILabel relicName;
    public UILabel relicDesc;
    public UISlider relicExp;
    public UILabel relicExpLabel;
    public UI2DSprite equipIcon;
    public GameObject discardBtn;
    public GameObject fuseBtn;
    public GameObject changeToPromoteBtn;

    public Transform fuseMenu;
    public UISlider expBar;
    public UILabel expLabel;
    public UISlider expIncreaseBar;
    public UILabel expIncreaseLabel;
    public UIGrid materialGrid;
    public GameObject materialTemplate;
    public float materialScale;
    /// <summary>
    /// Upper bound on fuse materials; once materials holds this many, Select reverts further picks.
    /// </summary>
    public int maxMaterial;
    public UI2DSprite baseIcon;
    public float baseScale;
    public DiscreteBar baseStar;
    public UILabel fusePrice;
    public GameObject fuseEffect;
    public GameObject orbTemplate;
    public AudioClip fuseSound;
    public AudioClip orbSound;
    public AudioClip orbFuseSound;
    public AudioClip resultSound;
    /// <summary>
    /// Seconds ChangeMaterialToOrb waits before turning the next material icon into an orb.
    /// </summary>
    public float orbInterval;
    /// <summary>
    /// Passed with orbDuration to each orb's MoveTo tween, and also used as the delay before
    /// orbFuseSound plays for that orb.
    /// </summary>
    public float orbDelay;
    public float orbDuration;
    /// <summary>
    /// Seconds after a fuse or promote result before the bars and stars refresh and resultSound
    /// plays; fuseDuration is when the effect closes and normal mode returns.
    /// </summary>
    public float flashDelay;
    public float fuseDuration;

    public Transform promoteMenu;
    /// <summary>
    /// One anchor per promote material position; UpdateInfoPanelCo indexes it from 0 up to
    /// promoteMaterialCount - 1, so it needs at least promoteMaterialCount entries.
    /// </summary>
    public Transform[] promoteMaterialRoot;
    public GameObject promoteMaterialTemplate;
    public float promoteMaterialScale;
    /// <summary>
    /// Number of materials a promotion needs: Select refuses picks beyond it, and the promote
    /// button and Promote() only act once the count is reached.
    /// </summary>
    public int promoteMaterialCount;
    public UI2DSprite promoteBaseIcon;
    public float promoteBaseScale;
    public DiscreteBar promoteBaseStar;
    public GameObject promoteBtn;
    public GameObject promoteFuseEffect;

    public GameObject loading;

    /// <summary>
    /// While this tutorial module is not done, the fuse price reads as free and RelicManager.Fuse
    /// receives true as its second argument.
    /// </summary>
    public TutorialModule fuseModule;

    private Transform gridTransform;
    /// <summary>
    /// Maps inventoryId to its grid toggle; entries survive rebuilds so buttons are reused, and
    /// they are released only in OnDisable.
    /// </summary>
    private Dictionary<int, UIToggle> btnMap;
    /// <summary>
    /// Reverse lookup from a toggle to the slot it shows; CreateSelectButton overwrites the slot
    /// when it reuses a button.
    /// </summary>
    private Dictionary<UIToggle, RelicInventorySlot> slotMap;
    /// <summary>
    /// Slots chosen as fuse or promote materials, in pick order; in promote mode this order decides
    /// which anchor each icon goes to.
    /// </summary>
    private List<RelicInventorySlot> materials;
    /// <summary>
    /// Material icon per slot; entries of deselected slots are hidden rather than removed, so
    /// picking the slot again reuses the same object.
    /// </summary>
    private Dictionary<RelicInventorySlot, GameObject> materialMap;

    /// <summary>
    /// Relic shown in normal mode and the base that fuse and promote act on; null when nothing is
    /// picked.
    /// </summary>
    private RelicInventorySlot selectedSlot;
    private DialogMode currentMode;

    ////////////////////////////////////// INITIALIZATION ///////////////////////////////
    private void Awake()
    {
        // The containers are built once here, not in LoadMenu, so they last across openings of the
        // menu; OnDisable only clears them.
        gridTransform = grid.transform;
        btnMap = new Dictionary<int, UIToggle>();
        slotMap = new Dictionary<UIToggle, RelicInventorySlot>();
        materials = new List<RelicInventorySlot>();
        materialMap = new Dictionary<RelicInventorySlot, GameObject>();
    }

    protected override IEnumerator LoadMenu()
    {
        // Clearing the selection first makes the info panel open empty; ChangeToNormalMode then
        // starts the grid rebuild before the base menu load runs.
        selectedSlot = null;
        ChangeToNormalMode();
        yield return StartCoroutine(base.LoadMenu());
    }

    protected override void OnDisable()
    {
        base.OnDisable();

        // Grid buttons are recycled and both maps cleared so that the next opening spawns fresh
        // buttons.
        foreach (var entry in btnMap.Values)
        {
            entry.gameObject.Recycle();
        }

        btnMap.Clear();
        slotMap.Clear();
    }

    ///////////////////////////////////////////////////// BACK BUTTON ///////////////////////////////////////
    public override void RespondToBackButton()
    {
        // Back leaves to the hub from normal mode and drops back to normal mode from fuse mode.
        switch (currentMode)
        {
            case DialogMode.Normal:
                ApplicationController.Instance.GoToMenu("MenuHub");
                break;

            case DialogMode.Fuse:
                ChangeToNormalMode();
                break;
        }
    }

    /// <summary>
    /// Shows the button's Notification child only while the slot is unseen; a button for
    /// slot.inventoryId must already be in btnMap.
    /// </summary>
    private void UpdateSeenStatus(RelicInventorySlot slot)
    {
        var button = btnMap[slot.inventoryId];
        var notice = button.transform.Find("Notification").gameObject;
        NGUITools.SetActive(notice, !slot.hasSeen);
    }

    /// <summary>
    /// Creates or reuses the grid toggle for a slot, then refreshes its equip badge, XP bar, stars,
    /// icon and notification. Reuse is keyed by inventoryId, so a slot whose id is already shown
    /// takes over the existing button.
    /// </summary>
    private void CreateSelectButton(RelicInventorySlot slot)
    {
        UIToggle btn;
        Transform trans;

        if (btnMap.ContainsKey(slot.inventoryId))
        {
            btn = btnMap[slot.inventoryId];
            trans = btn.transform;
            // Replacing the mapped slot makes the reused button show the latest slot data for this
            // id.
            slotMap[btn] = slot;


        }
        else
        {
            var instance = template.Spawn(gridTransform.position);
            btn = instance.GetComponent<UIToggle>();
            trans = btn.transform;
            trans.parent = gridTransform;
            // Scale is reset after reparenting because Unity keeps the world transform when the
            // parent changes, which can leave a non-unit local scale.
            trans.localScale = new Vector3(1, 1, 1);
            // Names the button with the id zero-padded to five digits, e.g. id 42 becomes "00042".
            btn.name = slot.inventoryId.ToString("00000");

            btnMap.Add(slot.inventoryId, btn);
            slotMap.Add(btn, slot);
        }

        NGUITools.SetActive(btn.gameObject, true);
        // Repositions once per button; UpdateIconPanelCo also repositions once after all buttons
        // are built.
        grid.Reposition();

        var relic = RelicManager.GetRelic(slot);

        if (RelicManager.IsEquipped(slot))
        {
            var equipInfo = trans.Find("EquipInfo");
            NGUITools.SetActive(equipInfo.gameObject, true);
            equipInfo.GetComponentInChildren<UI2DSprite>().sprite2D = RelicManager.GetEquipper(slot).icon;
        }
        else
        {
            NGUITools.SetActive(trans.Find("EquipInfo").gameObject, false);
        }

        // Multiplying by 1f keeps the division floating point even if both values are integers: 30
        // xp of 120 required gives 0.25 instead of 0.
        trans.Find("ExpBar").GetComponent<UISlider>().value = slot.xp * 1f / RelicManager.GetReqXp(slot);
        trans.Find("Stars").GetComponent<DiscreteBar>().value = slot.star;
        var icon = trans.Find("Icon").GetComponent<UI2DSprite>();
        icon.sprite2D = relic.icon;
        icon.MakePixelPerfect();
        icon.cachedTransform.localScale = new Vector3(iconScale, iconScale, 1);

        UpdateSeenStatus(slot);
    }

    /// <summary>
    /// Rebuilds the whole grid: every existing button is hidden, then one per inventory slot is
    /// shown and refreshed, so relics no longer in the inventory stay hidden. One frame is yielded
    /// after the loading indicator turns on so it renders before the work, and it stays on until
    /// UpdateInfoPanelCo hides it after the spring-out animation.
    /// </summary>
    private IEnumerator UpdateIconPanelCo()
    {
        loading.SetActive(true);
        yield return null;

        grid.gameObject.SetActive(true);
        // The grid component is off while buttons are added and is turned back on with
        // repositionNow set, so the layout is settled in one pass at the end.
        grid.enabled = false;

        foreach (var btn in btnMap.Values)
        {
            btn.gameObject.SetActive(false);
        }

        foreach (var slot in RelicManager.InventoryEnumerator)
        {
            CreateSelectButton(slot);
        }

        grid.enabled = true;
        grid.repositionNow = true;
        grid.Reposition();

        yield return StartCoroutine(grid.SpringOutChildren());

        UpdateInfoPanel();
    }
    private void UpdateIconPanel()
    {
        StartCoroutine(UpdateIconPanelCo());
    }

    /// <summary>
    /// Places a material icon under root, reusing the slot's icon while it still exists.
    /// SetAsLastSibling makes reused icons follow pick order inside the material grid. The
    /// iconScale parameter hides the field so fuse and promote icons each use their own scale.
    /// </summary>
    private void CreateMaterialIcon(RelicInventorySlot slot, Transform root, GameObject template, float iconScale)
    {
        GameObject instance;
        Transform trans;
        // The != null check skips entries whose GameObject was destroyed, since Unity's overloaded
        // equality reports those as null.
        if (materialMap.ContainsKey(slot) && materialMap[slot] != null)
        {
            instance = materialMap[slot];
            trans = instance.transform;
            // Position is set before parenting so the reused icon moves onto the new root, then
            // keeps that spot once it is parented there.
            trans.position = root.position;
            trans.parent = root;
            trans.localScale = new Vector3(1, 1, 1);
        }
        else
        {
            instance = template.Spawn(root.position);
            trans = instance.transform;
            trans.parent = root;
            trans.localScale = new Vector3(1, 1, 1);
            instance.name = slot.inventoryId.ToString("00000");

            materialMap[slot] = instance;
        }

        NGUITools.SetActive(instance, true);
        trans.SetAsLastSibling();
        trans.Find("ExpBar").GetComponent<UISlider>().value = slot.xp * 1f / RelicManager.GetReqXp(slot);

        trans.Find("Stars").GetComponent<DiscreteBar>().value = slot.star;
        var icon = trans.Find("Icon").GetComponent<UI2DSprite>();
        icon.sprite2D = RelicManager.GetRelic(slot).icon;
        icon.MakePixelPerfect();
        icon.cachedTransform.localScale = new Vector3(iconScale, iconScale, 1);
    }

    /// <summary>
    /// Blanks the normal-mode detail and hides its XP bar and action buttons; used when nothing is
    /// selected and when entering fuse or promote mode.
    /// </summary>
    private void ClearRelicDetail()
    {
        relicIcon.sprite2D = null;
        relicStar.value = 0;
        relicName.text = string.Empty;
        relicDesc.text = string.Empty;
        NGUITools.SetActive(relicExp.gameObject, false);
        equipIcon.sprite2D = null;
        NGUITools.SetActive(discardBtn, false);
        NGUITools.SetActive(fuseBtn, false);
        NGUITools.SetActive(changeToPromoteBtn, false);
    }

    /// <summary>
    /// Forgets every chosen material and recycles its icon; entries whose object is gone are
    /// skipped.
    /// </summary>
    private void ClearFuseDetail()
    {
        materials.Clear();
        foreach (var material in materialMap.Values)
        {
            if (material != null)
            {
                material.Recycle();
            }
        }
        materialMap.Clear();
    }

    private void ClearPromoteDetail()
    {
        materials.Clear();
        foreach (var material in materialMap.Values)
        {
            if (material != null)
            {
                material.Recycle();
            }
        }
        materialMap.Clear();
    }

    /// <summary>
    /// Shows only the panel matching currentMode and fills it from selectedSlot and materials. The
    /// fuse and promote branches read selectedSlot with no null check, so a base relic must be
    /// chosen before either mode is entered.
    /// </summary>
    private IEnumerator UpdateInfoPanelCo()
    {
        NGUITools.SetActive(loading, true);
        yield return null;

        NGUITools.SetActive(relicDetail.gameObject, currentMode == DialogMode.Normal);
        NGUITools.SetActive(fuseMenu.gameObject, currentMode == DialogMode.Fuse);
        NGUITools.SetActive(promoteMenu.gameObject, currentMode == DialogMode.Promote);

        // Update relic detail
        var relicData = RelicManager.GetRelic(selectedSlot);
        switch (currentMode)
        {
            case DialogMode.Normal:
                ClearFuseDetail();
                ClearPromoteDetail();
                if (selectedSlot == null)
                {
                    ClearRelicDetail();
                }
                else
                {
                    relicIcon.sprite2D = relicData.icon;
                    relicIcon.MakePixelPerfect();
                    relicIcon.cachedTransform.localScale = new Vector3(relicIconScale, relicIconScale, 1);

                    relicStar.value = selectedSlot.star;
                    relicName.text = relicData.name;
                    relicDesc.text = relicData.GetDescription(selectedSlot.star);

                    // The XP bar shows only below 5 stars; at 5 stars the fuse and promote buttons
                    // are hidden as well.
                    NGUITools.SetActive(relicExp.gameObject, selectedSlot.star < 5);
                    var xp = selectedSlot.xp;
                    var reqXp = RelicManager.GetReqXp(selectedSlot);
                    relicExp.value = xp * 1f / reqXp;
                    // At or above the requirement the label reads the localized max text;
                    // otherwise it shows e.g. "1,250/2,000".
                    if (xp >= reqXp)
                    {
                        relicExpLabel.text = Localization.Get("general.label.Max");
                    }
                    else
                    {
                        relicExpLabel.text = xp.ToString("#,0") + "/" + reqXp.ToString("#,0");
                    }

                    var equipper = RelicManager.GetEquipper(selectedSlot);
                    equipIcon.sprite2D = equipper != null ? equipper.icon : null;

                    NGUITools.SetActive(discardBtn, true);

                    // Below 5 stars, full XP offers only the promote switch and anything short of
                    // full offers only fuse: 100 of 100 shows the promote button, 99 of 100 shows
                    // fuse.
                    if (selectedSlot.star < 5)
                    {
                        var isFull = selectedSlot.xp >= RelicManager.GetReqXp(selectedSlot);
                        NGUITools.SetActive(fuseBtn, !isFull);
                        NGUITools.SetActive(changeToPromoteBtn, isFull);
                    }
                    else
                    {
                        NGUITools.SetActive(fuseBtn, false);
                        NGUITools.SetActive(changeToPromoteBtn, false);
                    }
                }
                break;

            case DialogMode.Fuse:

                ClearRelicDetail();

                expBar.value = selectedSlot.xp * 1f / RelicManager.GetReqXp(selectedSlot);
                expLabel.text = selectedSlot.xp.ToString("#,0") + "/" + RelicManager.GetReqXp(selectedSlot).ToString("#,0");

                // Icons of materials deselected since the last refresh are hidden rather than
                // recycled.
                foreach (var entry in materialMap)
                {
                    if (!materials.Contains(entry.Key))
                    {
                        NGUITools.SetActive(entry.Value, false);
                    }
                }

                // Sums what each material would add to this base: a base at 40 of 100 with
                // materials worth 25 and 20 gives increaseXp 45, a preview bar at 0.85 and the
                // label "+45".
                int increaseXp = 0;

                foreach (var slot in materials)
                {
                    CreateMaterialIcon(slot, materialGrid.transform, materialTemplate, materialScale);
                    increaseXp += RelicManager.GetTotalXp(slot, selectedSlot);
                }

                expIncreaseBar.value = (selectedSlot.xp + increaseXp) * 1f / RelicManager.GetReqXp(selectedSlot);
                expIncreaseLabel.text = increaseXp > 0 ? ("+" + increaseXp.ToString("#,0")) : string.Empty;

                materialGrid.Reposition();

                baseIcon.sprite2D = relicData.icon;
                baseIcon.MakePixelPerfect();
                baseIcon.cachedTransform.localScale = new Vector3(baseScale, baseScale, 1);

                baseStar.value = selectedSlot.star;

                // During the fuse tutorial the price reads as free; after it, the price comes from
                // RelicManager for the chosen materials.
                fusePrice.text = !fuseModule.IsDone ? Localization.Get("general.label.Free") : RelicManager.GetFusePrice(materials).ToString("#,0");
                break;

            case DialogMode.Promote:

                ClearRelicDetail();

                foreach (var entry in materialMap)
                {
                    if (!materials.Contains(entry.Key))
                    {
                        NGUITools.SetActive(entry.Value, false);
                    }
                }

                // Caps icon placement at promoteMaterialCount so materials beyond it never index
                // past the anchors.
                var requireMaterialCount = Mathf.Min(materials.Count, promoteMaterialCount);

                for (int i = 0; i < requireMaterialCount; i++)
                {
                    CreateMaterialIcon(materials[i], promoteMaterialRoot[i], promoteMaterialTemplate, promoteMaterialScale);
                }

                promoteBaseIcon.sprite2D = relicData.icon;
                promoteBaseIcon.MakePixelPerfect();
                promoteBaseIcon.cachedTransform.localScale = new Vector3(promoteBaseScale, promoteBaseScale, 1);

                promoteBaseStar.value = selectedSlot.star;

                NGUITools.SetActive(promoteBtn, materials.Count >= promoteMaterialCount);

                break;
        }

        NGUITools.SetActive(loading, false);
    }

    private void UpdateInfoPanel()
    {
        StartCoroutine(UpdateInfoPanelCo());
    }

    /// <summary>
    /// Opens the shop and rebuilds the grid when the shop object is destroyed, so relics bought
    /// there appear.
    /// </summary>
    public void Buy()
    {
        var shopObj = UIController.Instance.OpenShop();

        var notifier = shopObj.AddComponent<ObjectNotifier>();
        notifier.onDestroyDelegate += UpdateIconPanel;
    }

    #region Select

    /// <summary>
    /// Handles a grid toggle click according to mode. Every branch sets each toggle's value from
    /// materials or from the sender, so the toggles mirror the selection state and not the raw
    /// click.
    /// </summary>
    public void Select(UIToggle sender)
    {
        switch (currentMode)
        {
            case DialogMode.Normal:

                foreach (var btn in btnMap.Values)
                {
                    btn.value = (btn == sender);
                }

                // TryGetValue leaves selectedSlot null for an unmapped toggle; RelicManager.View
                // runs before UpdateSeenStatus, which reads slot.hasSeen to set the badge.
                slotMap.TryGetValue(sender, out selectedSlot);
                RelicManager.View(selectedSlot);
                UpdateSeenStatus(selectedSlot);
                UpdateInfoPanel();

                break;

            case DialogMode.Fuse:

                var slot = slotMap[sender];

                if (materials.Contains(slot))
                {
                    materials.Remove(slot);

                    foreach (var btn in btnMap.Values)
                    {
                        btn.value = materials.Contains(slotMap[btn]);
                    }
                    UpdateInfoPanel();
                }
                else // The slot is NOT selected as material
                {
                    if (materials.Count < maxMaterial)
                    {
                        // Refuses a new material once the base plus current materials already
                        // reach the required xp: a base at 80 of 100 with one 25-xp material
                        // totals 105, so the next pick is reverted. The new material's own xp is
                        // not counted, so the last accepted pick may go past the requirement.
                        var xp = selectedSlot.xp;
                        foreach (var m in materials)
                        {
                            xp += RelicManager.GetTotalXp(m, selectedSlot);
                        }

                        if (xp >= RelicManager.GetReqXp(selectedSlot))
                        {
                            sender.value = false;
                        }
                        else
                        {
                            materials.Add(slot);

                            foreach (var btn in btnMap.Values)
                            {
                                btn.value = materials.Contains(slotMap[btn]);
                            }

                            UpdateInfoPanel();
                        }
                    }
                    else // The slots as material are made full
                    {
                        // At maxMaterial the toggles are reset so the rejected button does not
                        // stay on.
                        foreach (var btn in btnMap.Values)
                        {
                            btn.value = materials.Contains(slotMap[btn]);
                        }
                    }
                }
                break;

            case DialogMode.Promote:

                slot = slotMap[sender];

                if (materials.Contains(slot))
                {
                    materials.Remove(slot);

                    foreach (var btn in btnMap.Values)
                    {
                        btn.value = materials.Contains(slotMap[btn]);
                    }
                    UpdateInfoPanel();
                }

                else // The slot is NOT selected as material
                {
                    // Once promoteMaterialCount materials are chosen, the click is reverted
                    // instead of adding another.
                    if (materials.Count >= promoteMaterialCount)
                    {
                        sender.value = false;
                    }
                    else
                    {
                        materials.Add(slot);

                        foreach (var btn in btnMap.Values)
                        {
                            btn.value = materials.Contains(slotMap[btn]);
                        }

                        UpdateInfoPanel();
                    }
                }
                break;
        }
    }
    #endregion

    /// <summary>
    /// Maps a clicked material icon back to its slot and passes that slot's toggle to Select, which
    /// drops the slot because it is already in materials. The scan is linear because materialMap is
    /// keyed by slot, not by icon.
    /// </summary>
    public void RemoveMaterial(GameObject sender)
    {
        RelicInventorySlot slot = null;
        foreach (var entry in materialMap)
        {
            if (entry.Value == sender)
            {
                slot = entry.Key;
                break;
            }
        }

        if (slot != null)
        {
            Select(btnMap[slot.inventoryId]);
        }
    }

    #region Normal Mode

    /// <summary>
    /// Acts only on an equipped relic: the confirmation offers to unequip it, and on confirm both
    /// panels are refreshed so the equip badge and icon clear.
    /// </summary>
    public void Equip()
    {
        if (selectedSlot != null)
        {
            var equipper = RelicManager.GetEquipper(selectedSlot);
            if (equipper != null)
            {
                var relic = RelicManager.GetRelic(selectedSlot);
                // Fills the relic and character names into the localized message's placeholders.
                var content = Localization.Get("dialog.message.UnEquip").Replace("<relic>", relic.name).Replace("<character>", equipper.name);
                UIController.Instance.ShowConfirmation(
                   Localization.Get("dialog.message.AreYouSure"),
                   content,
                   () =>
                   {
                       RelicManager.Unequip(selectedSlot);
                       UpdateInfoPanel();
                       UpdateIconPanel();
                   }, null
                );
            }
        }
    }

    /// <summary>
    /// Clearing selectedSlot after removal makes the rebuilt info panel show the empty state.
    /// </summary>
    private void ConfirmDiscard()
    {
        RelicManager.Remove(selectedSlot);

        selectedSlot = null;
        UpdateIconPanel();
    }

    public void Discard()
    {
        UIController.Instance.ShowConfirmation(
            Localization.Get("dialog.message.AreYouSure"),
            Localization.Get("dialog.message.PermanentDiscard").Replace("<value>", RelicManager.GetRelic(selectedSlot).name),
            ConfirmDiscard, null
        );
    }

    #endregion

    #region Fuse Mode

    /// <summary>
    /// Each mode switch rebuilds the grid, whose coroutine then refreshes the info panel; entering
    /// normal mode clears the materials through the Normal branch.
    /// </summary>
    public void ChangeToNormalMode()
    {
        currentMode = DialogMode.Normal;
        UpdateIconPanel();
    }

    public void ChangeToFuseMode()
    {
        currentMode = DialogMode.Fuse;
        UpdateIconPanel();
    }

    public void ChangeToPromoteMode()
    {
        currentMode = DialogMode.Promote;
        UpdateIconPanel();
    }

    /// <summary>
    /// Turns each material icon into an orb that tweens to the fuse effect, one at a time in random
    /// order, waiting orbInterval before each. The icons are first copied into a list, which
    /// shrinks as each one is turned into an orb.
    /// </summary>
    private IEnumerator ChangeMaterialToOrb()
    {
        yield return null;

        var iconList = new List<GameObject>();
        foreach (var icon in materialMap.Values)
        {
            iconList.Add(icon);
        }

        while (iconList.Count > 0)
        {
            yield return new WaitForSeconds(orbInterval);

            var i = Random.Range(0, iconList.Count);
            var iconObj = iconList[i];
            iconList.RemoveAt(i);

            var orbObj = orbTemplate.Spawn(iconObj.transform.position);
            orbObj.transform.parent = iconObj.transform.parent;
            orbObj.transform.localScale = Vector3.one;

            // The orb keeps the icon's x and y but takes the template's local z.
            var pos = orbObj.transform.localPosition;
            pos.z = orbTemplate.transform.localPosition.z;
            orbObj.transform.localPosition = pos;

            NGUITools.SetActive(iconObj, false); // Hide icon
            NGUITools.SetActive(orbObj, true); // Show orb

            var ts = orbObj.AddComponent<TweenContainer>();
            ts.MoveTo(fuseEffect.transform.position, orbDelay, orbDuration, TweenEasingFunctions.EaseInCirc);

            if (orbSound)
            {
                orbSound.PlayOneShot(true);
            }

            if (orbFuseSound)
            {
                CoroutineHelper.DoAfter(this, orbDelay, () =>
                {
                    orbFuseSound.PlayOneShot(true);
                });
            }
        }
    }

    /// <summary>
    /// Runs once RelicManager.Fuse reports a result: input is blocked and the effect and orbs
    /// start; at flashDelay the bars and stars refresh from selectedSlot; at fuseDuration the
    /// effect closes, normal mode rebuilds the screen and input is unblocked.
    /// </summary>
    private void FuseCallback(RelicInventorySlot result)
    {
        UIController.Instance.BlockInput();

        NGUITools.SetActive(fuseEffect, true);
        StartCoroutine(ChangeMaterialToOrb());

        if (fuseSound)
        {
            fuseSound.PlayOneShot(false);
        }

        CoroutineHelper.DoAfter(this, flashDelay, () =>
        {
            expBar.value = selectedSlot.xp * 1f / RelicManager.GetReqXp(selectedSlot);
            expLabel.text = selectedSlot.xp.ToString("#,0") + "/" + RelicManager.GetReqXp(selectedSlot).ToString("#,0");

            expIncreaseBar.value = 0;
            expIncreaseLabel.text = string.Empty;
            baseStar.value = selectedSlot.star;

            if (resultSound)
            {
                resultSound.PlayOneShot(false);
            }
        });

        CoroutineHelper.DoAfter(this, fuseDuration, () =>
        {
            NGUITools.SetActive(fuseEffect, false);

            // Change to normal mode
            ChangeToNormalMode();

            // Enable controls
            UIController.Instance.UnblockInput();
        });
    }

    /// <summary>
    /// Does nothing with no materials; RelicManager receives an array copy of the list.
    /// </summary>
    public void Fuse()
    {
        if (materials.Count > 0)
        {
            RelicManager.Fuse(selectedSlot, !fuseModule.IsDone, FuseCallback, materials.ToArray());
        }
    }

    #endregion

    #region Promote Mode

    /// <summary>
    /// Same sequence as FuseCallback, but the star shown at flashDelay comes from result and no XP
    /// bar is refreshed.
    /// </summary>
    private void PromoteCallback(RelicInventorySlot result)
    {
        UIController.Instance.BlockInput();

        NGUITools.SetActive(promoteFuseEffect, true);
        StartCoroutine(ChangeMaterialToOrb());

        if (fuseSound)
        {
            fuseSound.PlayOneShot(false);
        }

        CoroutineHelper.DoAfter(this, flashDelay, () =>
        {
            promoteBaseStar.value = result.star;

            if (resultSound)
            {
                resultSound.PlayOneShot(false);
            }
        });

        CoroutineHelper.DoAfter(this, fuseDuration, () =>
        {
            NGUITools.SetActive(promoteFuseEffect, false);

            // Change to normal mode
            ChangeToNormalMode();

            // Enable controls
            UIController.Instance.UnblockInput();
        });
    }

    /// <summary>
    /// Acts only once the required number of materials is chosen, matching the promote button's
    /// visibility.
    /// </summary>
    public void Promote()
    {
        if (materials.Count >= promoteMaterialCount)
        {
            RelicManager.Promote(selectedSlot, PromoteCallback, materials.ToArray());
        }
    }

    #endregion

    #region Enum

    /// <summary>
    /// Selects which panel UpdateInfoPanelCo shows and how Select treats a toggle click.
    /// </summary>
    private enum DialogMode
    {
        Normal, Fuse, Promote
    }

    #endregion
}
