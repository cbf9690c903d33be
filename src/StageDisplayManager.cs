/*
 * Shows a stage backdrop of six sprite layers, chosen from the stages array, and fades all six in
 * or out together through one alpha tween. Each layer can also get a decoration prefab, spawned
 * under that layer's anchor. Separate color tweens tint the scene ambient light and any sprites
 * registered through StageDisplaySprite toward day or night colors when DayTimeController reports
 * a change. Start subscribes to those changes, then picks the first stage and shows it at once.
 * The Show overloads first swap the layer sprites through ChangeLevel and then fade in, and
 * ShowLevelName is hooked to the end of that fade.
 */
using UnityEngine;
using System.Collections.Generic;
using DaikonForge.Tween;
using System;

public class StageDisplayManager : MonoBehaviour {
    /// <summary>
    /// Set by the first Awake only; a later instance logs an error but still builds its own tweens
    /// and lists.
    /// </summary>
    public static StageDisplayManager Instance { get; private set; }

    /// <summary>
    /// contains the list of backgrounds/stages that can be displayed together with the data of their background contents
    /// </summary>
    public StageDisplayData[] stages;
    public StageDisplayData currentStage { get; private set; }
    public int currentStageId { get; private set; }

    public SpriteRenderer sky;
    public SpriteRenderer background;
    public SpriteRenderer farMid;
    public SpriteRenderer nearMid;
    public SpriteRenderer floor;
    public SpriteRenderer foreground;

    public Transform skyAnchor;
    public Transform backAnchor;
    public Transform farAnchor;
    public Transform nearAnchor;
    public Transform floorAnchor;
    public Transform foreAnchor;

    public Transform[] particlePlanes;

    public GameObject levelLabel;

    /// <summary>
    /// if randomStage is set to true, the next stage is picked at random
    /// otherwise currentIndex, modulo stages.Length, is used as index in the stages array
    /// </summary>
    public bool randomStage;
    /// <summary>
    /// Counts advances made through ChangeLevel(bool); ChangeLevel(int) leaves it untouched.
    /// </summary>
    public int currentIndex { get; private set; }

    /// <summary>
    /// The three tweens are obtained once in Awake, restarted with Stop/Rewind/Play on each use,
    /// and released in OnDestroy.
    /// </summary>
    private Tween<float> alphaTween;
    private Tween<Color> ambientTween;
    private Tween<Color> colorTween;

    /// <summary>
    /// Spawned instances currently shown, so they can be removed on the next show, hide or day
    /// change.
    /// </summary>
    private List<GameObject> decorations;
    private List<GameObject> nightDecorations;

    /// <summary>
    /// Filled by RegisterUnlit/RegisterAmbient; colorTween tints the unlit list, ambientTween tints
    /// the ambient list and RenderSettings.ambientLight.
    /// </summary>
    private List<SpriteRenderer> unlitSprites;
    private List<SpriteRenderer> ambientSprites;

    /// <summary>
    /// Raised by ChangeLevel(int) with the chosen index into stages.
    /// </summary>
    public event Action<int> onStageChange;


    #region Awake/Start/OnDestroy, Mono Methods
    void Awake() {
        if (Instance != null) {
            Debug.LogError("More than one instance of " + this.GetType());
        }
        else {
            Instance = this;
        }

        // Each tween calls its handler with the interpolated value on every update.
        alphaTween = Tween<float>.Obtain().OnExecute(UpdateAlpha);
        ambientTween = Tween<Color>.Obtain().OnExecute(UpdateAmbient);
        colorTween = Tween<Color>.Obtain().OnExecute(UpdateUnlit);

        decorations = new List<GameObject>();
        nightDecorations = new List<GameObject>();

        unlitSprites = new List<SpriteRenderer>();
        ambientSprites = new List<SpriteRenderer>();
    }

    void Start() {
        RefreshListener();
        // if we don't have any stages, nothing
        if(stages != null && stages.Length > 0) {
            if (randomStage) ChangeLevel(UnityEngine.Random.Range(0, stages.Length));
            else ChangeLevel(0);

            // Duration 0 sets alpha straight to 1 and spawns decorations without animation; no
            // tween plays, so the ShowLevelName completion set by ChangeLevel is not triggered
            // here.
            Show(0);
        }
    }

    void OnDestroy() {
        if (DayTimeController.Instance != null) DayTimeController.Instance.RemoveListener(OnNight, OnDay);

        // Release hands each tween back to the pool it was obtained from; the fields are nulled so
        // they are not used again.
        alphaTween.Release();
        alphaTween = null;
        ambientTween.Release();
        ambientTween = null;
        colorTween.Release();
        colorTween = null;
    }
    #endregion

    #region On Night/Day
    /// <summary>
    /// Night decorations are removed instantly before respawning, so repeated night events do not
    /// stack duplicate instances.
    /// </summary>
    private void OnNight(float transTime) {
        ChangeAmbient(currentStage.ambientNightColor, transTime);
        ChangeUnlit(currentStage.nightColor, transTime);

        HideNightDecorations(); // hide instantly previous night decorations
        ShowNightDecorations(transTime); // show Night decorations
    }

    /// <summary>
    /// White sets registered sprites back to their plain sprite color; night decorations play their
    /// hide animation instead of vanishing.
    /// </summary>
    private void OnDay(float transTime) {
        ChangeAmbient(Color.white, transTime);
        ChangeUnlit(Color.white, transTime);

        HideNightDecorations(transTime);
    }
    #endregion

    private void InvokeOnLevelChange(int level) {
        if(onStageChange != null) {
            onStageChange(level);
        }
    }

    #region Decorations
    /// <summary>
    /// One instance is spawned per layer that has a prefab; the default of -1 skips the show
    /// animation.
    /// </summary>
    private void ShowDecorations(float transTime = -1f) {
        if (currentStage.skyDecor) {
            decorations.Add(AddDecoration(skyAnchor, currentStage.skyDecor, transTime));
        }
        if (currentStage.backDecor) {
            decorations.Add(AddDecoration(backAnchor, currentStage.backDecor, transTime));
        }
        if (currentStage.farDecor) {
            decorations.Add(AddDecoration(farAnchor, currentStage.farDecor, transTime));
        }
        if (currentStage.nearDecor) {
            decorations.Add(AddDecoration(nearAnchor, currentStage.nearDecor, transTime));
        }
        if (currentStage.floorDecor) {
            decorations.Add(AddDecoration(floorAnchor, currentStage.floorDecor, transTime));
        }
        if (currentStage.foreDecor) {
            decorations.Add(AddDecoration(foreAnchor, currentStage.foreDecor, transTime));
        }
    }

    /// <summary>
    /// DeleteDecoration either recycles at once or only starts a hide animation; the list forgets
    /// every instance either way.
    /// </summary>
    private void HideDecorations(float transTime = -1f) {
        foreach (GameObject d in decorations) {
            DeleteDecoration(d, transTime);
        }

        decorations.Clear();
    }

    private void ShowNightDecorations(float transTime = -1f) {
        if(currentStage.skyDecorNight) {
            nightDecorations.Add(AddDecoration(skyAnchor, currentStage.skyDecorNight, transTime));
        }
        if (currentStage.backDecorNight) {
            nightDecorations.Add(AddDecoration(backAnchor, currentStage.backDecorNight, transTime));
        }
        if (currentStage.farDecorNight) {
            nightDecorations.Add(AddDecoration(farAnchor, currentStage.farDecorNight, transTime));
        }
        if (currentStage.nearDecorNight) {
            nightDecorations.Add(AddDecoration(nearAnchor, currentStage.nearDecorNight, transTime));
        }
        if (currentStage.floorDecorNight) {
            nightDecorations.Add(AddDecoration(floorAnchor, currentStage.floorDecorNight, transTime));
        }
        if (currentStage.foreDecorNight) {
            nightDecorations.Add(AddDecoration(foreAnchor, currentStage.foreDecorNight, transTime));
        }
    }

    private void HideNightDecorations(float transTime = -1f) {
        foreach (GameObject d in nightDecorations) {
            DeleteDecoration(d, transTime);
        }

        nightDecorations.Clear();
    }

    /// <summary>
    /// The instance takes the anchor's x and y but keeps the prefab's own z, so layer depth comes
    /// from the prefab, and it is parented to the anchor so it moves with it.
    /// </summary>
    private GameObject AddDecoration(Transform anchor, GameObject prefab, float transTime = -1f) {
        Vector3 pos = anchor.position;
        pos.z = prefab.transform.position.z;
        GameObject g = prefab.Spawn(pos);
        g.transform.parent = anchor;

        Animator anim = g.GetComponent<Animator>();
        if (anim != null && transTime > 0) {
            // Speed 1/transTime stretches a one-second clip to transTime seconds, e.g. 0.5 s gives
            // speed 2; speed goes back to 1 after transTime.
            anim.speed = 1  / transTime;
            anim.Play("Base.show");
            CoroutineHelper.DoAfter(this, transTime, () => anim.speed = 1f);
        }

        return g;
    }

    /// <summary>
    /// With transTime &lt;= 0, or with no Animator, the object is recycled at once; otherwise it
    /// only plays "Base.hide" scaled to transTime and is not recycled here.
    /// </summary>
    private void DeleteDecoration(GameObject d, float transTime = -1f) {
        if (transTime <= 0f)
            d.Recycle();
        else {
            Animator anim = d.GetComponent<Animator>();

            if (anim == null) {
                d.Recycle();
                return;
            }

            anim.speed = 1f / transTime;
            anim.Play("Base.hide");
        }
    }

    #endregion

    #region color updater stage elements
    private void UpdateAlpha(float alpha) {
        UpdateRendererAlpha(sky, alpha);
        UpdateRendererAlpha(background, alpha);
        UpdateRendererAlpha(farMid, alpha);
        UpdateRendererAlpha(nearMid, alpha);
        UpdateRendererAlpha(floor, alpha);
        UpdateRendererAlpha(foreground, alpha);
    }

    /// <summary>
    /// Only alpha changes, so the stage tint in rgb survives fades.
    /// </summary>
    private void UpdateRendererAlpha(SpriteRenderer r, float alpha) {
        Color color = r.color;
        color.a = alpha;
        r.color = color;
    }

    private void UpdateAmbient(Color color) {
        RenderSettings.ambientLight = color;

        foreach (SpriteRenderer s in ambientSprites) {
            UpdateRendererColor(s, color);
        }
    }

    private void UpdateUnlit(Color color) {
        foreach (SpriteRenderer s in unlitSprites) {
            UpdateRendererColor(s, color);
        }
    }

    /// <summary>
    /// Replaces rgb but keeps the renderer's own alpha, so a tint tween does not undo a fade.
    /// </summary>
    private void UpdateRendererColor(SpriteRenderer r, Color col) {
        float alpha = r.color.a;
        col.a = alpha;

        r.color = col;
    }
    #endregion

    #region Change/Show
    /// <summary>
    /// id is not range-checked and must index stages. The sprites swap instantly; ShowLevelName is
    /// queued to run when the next alpha tween completes.
    /// </summary>
    private void ChangeLevel(int id, bool showLevelName = true) {
        currentStage = stages[id];
        currentStageId = id;

        // set the content accordingly to the data
        sky.sprite = currentStage.sky;
        background.sprite = currentStage.background;
        farMid.sprite = currentStage.farMid;
        nearMid.sprite = currentStage.nearMid;
        floor.sprite = currentStage.floor;
        foreground.sprite = currentStage.foreground;

        if (showLevelName) {
            alphaTween.OnCompleted(ShowLevelName);
        }

        InvokeOnLevelChange(id);
    }

    private void ChangeLevel(bool showLevelName = true) {
        currentIndex ++;

        // currentIndex is increased before use: with 3 stages and currentIndex 2, it becomes 3 and
        // picks 3 % 3 = 0.
        if (randomStage) ChangeLevel(UnityEngine.Random.Range(0, stages.Length), showLevelName);
        else ChangeLevel(currentIndex % stages.Length, showLevelName);
    }

    public void Show(float duration) {
        // show the content for the duration
        if (duration > 0) {
            // Stop and Rewind make the fade restart from 0 even if a previous fade is still
            // running.
            alphaTween.SetStartValue(0).SetEndValue(1).SetDuration(duration).Stop().Rewind().Play();
        }
        else {
            UpdateAlpha(1);
        }

        // Old decorations are recycled instantly, and the new ones animate over the same duration
        // as the fade.
        HideDecorations();
        ShowDecorations(duration);

        if (DayTimeController.Instance != null && DayTimeController.Instance.State == DayTimeController.DayState.Night) {
            HideNightDecorations();
            // Night decorations for the new stage appear at once, without animation.
            ShowNightDecorations();
        }
    }

    /// <summary>
    /// sender is unused, so callers showing the name instantly pass null; if no stage was chosen
    /// yet, stages[0] is used.
    /// </summary>
    public void ShowLevelName(TweenBase sender) {
        // once showed, show the level name
        if (currentStage == null) currentStage = stages[0];
        if(UIController.Instance) {
            UIController.Instance.Show(levelLabel, currentStage.name);
        }
    }

    /// <summary>
    /// load the stage at levelIndex in stages array and show it
    /// </summary>
    public void Show(float duration, int levelIndex, bool showLevelName = true) {
        // With no fade, no tween completes, so the name is shown directly.
        ChangeLevel(levelIndex, showLevelName);

        if (duration <= 0) {
            if (showLevelName) ShowLevelName(null);
        }

        Show(duration);
    }
    public void Show(float duration, bool changeLevel, bool showLevelName = true) {
        if(changeLevel) {
            ChangeLevel(showLevelName);

            if (duration <= 0) {
                if (showLevelName) ShowLevelName(null);
            }
        }

        Show(duration);
    }
    #endregion

    #region Hide
    public void Hide(float duration) {
        // hide the content for the duration
        if (duration > 0) {
            // OnCompleted(null) drops any queued ShowLevelName, so fading out never shows the
            // level name.
            alphaTween.SetStartValue(1).SetEndValue(0).SetDuration(duration).OnCompleted(null).Stop().Rewind().Play();
        }
        else {
            UpdateAlpha(0);
        }

        HideDecorations(duration);
    }
    #endregion

    #region Register/ Remove
    /// <summary>
    /// A newly registered sprite copies the first registered sprite's color, alpha included, so it
    /// matches the current tint; the first one keeps its own color.
    /// </summary>
    public void RegisterUnlit(SpriteRenderer sr) {
        if(unlitSprites.Count > 0) {
            sr.color = unlitSprites[0].color;
        }

        unlitSprites.Add(sr);
    }
    public void RegisterAmbient(SpriteRenderer sr) {
        if (ambientSprites.Count > 0) {
            sr.color = ambientSprites[0].color;
        }

        ambientSprites.Add(sr);
    }

    public void RemoveUnlit(SpriteRenderer sr) {
        unlitSprites.Remove(sr);
    }
    public void RemoveAmbient(SpriteRenderer sr) {
        ambientSprites.Remove(sr);
    }
    #endregion

    #region Change Color
    /// <summary>
    /// The tween starts from the present ambient color, so an interrupted transition continues
    /// without a jump; the previous color is returned.
    /// </summary>
    public Color ChangeAmbient(Color col, float duration) {
        Color current = RenderSettings.ambientLight;
        ambientTween.SetStartValue(current).SetEndValue(col).SetDuration(duration).Stop().Rewind().Play();

        return current;
    }

    public Color ChangeUnlit(Color col, float duration) {
        // The start value and the returned color are the sky renderer's color, alpha included.
        Color current = sky.color;
        colorTween.SetStartValue(current).SetEndValue(col).SetDuration(duration).Stop().Rewind().Play();

        return current;
    }
    #endregion
    public void RefreshListener() {
        if (DayTimeController.Instance != null) {
            // Removing before adding keeps repeated calls from subscribing twice.
            DayTimeController.Instance.RemoveListener(OnNight, OnDay);
            DayTimeController.Instance.AddListener(OnNight, OnDay);
            // The stage shows the current time (a new stage's starting state) at once, as the other
            // listeners do at their start; a change tells it later.
            if (DayTimeController.Instance.State == DayTimeController.DayState.Night) OnNight(0);
            else OnDay(0);
        }
    }

    /// <summary>
    /// reset the index used to pick the next stage
    /// </summary>
    public void ResetIndex() {
        // Because ChangeLevel(bool) increments first, the next non-random advance after a reset
        // picks index 1.
        currentIndex = 0;
    }
}
