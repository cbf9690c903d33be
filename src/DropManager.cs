/*
 * Spawns the pickups that a DropData produces at a world position, either all at once or spaced
 * out over time. A caller asks for drops by id or by DropData through GetDrop. When delay is above
 * zero the work goes to the CoSpawn coroutine, and otherwise to the immediate Spawn path. Both
 * paths treat items that carry a PickUpParticle as one particle effect played with the item's
 * count. Every other item is spawned as separate objects, one per unit of count. A single instance
 * is registered in Awake and is reached through Instance.
 */
using FullInspector;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DropManager : BaseBehavior {

    /// <summary>
    /// Set by the first Awake to run. Later instances only log an error, and ForceDestroy clears
    /// it.
    /// </summary>
    public static DropManager Instance { get; private set; }

    /// <summary>
    /// Seconds to wait after each plain object that CoSpawn spawns. Zero or less makes GetDrop use
    /// the immediate Spawn path.
    /// </summary>
    public float delay;

    public Dictionary<int, DropData> dropTable;
    public List<DropData> genericDrops;

    public static void ForceDestroy() {
        Destroy(Instance);
        Instance = null;
    }

    protected override void Awake() {
        base.Awake();

        if (Instance == null)
            Instance = this;
        else
            Debug.LogError("More than one instance of " + GetType());
    }

    /// <summary>
    /// GetDrop is called once here and the whole result is walked in the same frame. A particle
    /// item is played once with its count; any other item spawns count separate copies.
    /// </summary>
    void Spawn(DropData dropData, Vector3 position) {
        var drop = dropData.GetDrop();
        for (int i = 0; i < drop.Count; i++) {
            var e = drop[i];
            var obj = e.obj;
            if (obj != null) {
                int count = e.GetCount();
                var p = obj.GetComponent<PickUpParticle>();
                if (p) {
                    var spawned = p.Spawn(position);
                    spawned.planeRefs = StageDisplayManager.Instance.particlePlanes;
                    spawned.Play(count);
                } else {
                    for (int j = 0; j < count; j++)
                        obj.Spawn(position);
                }
            }
        }
    }

    /// <summary>
    /// Waits one frame before it calls GetDrop. It reads the Pausable once so that, when one is
    /// present, the waits go through its WaitForSeconds. For example, with delay 0.2 and a count of
    /// 3, three objects appear 0.2 s apart and the loop finishes 0.6 s later.
    /// </summary>
    IEnumerator CoSpawn(DropData dropData, Vector3 position) {
        var p = GetComponent<Pausable>();
        yield return null;
        var drops = dropData.GetDrop();
        for (int j = 0; j < drops.Count; j++) {
            var e = drops[j];
            // A null entry stops the loop, so entries after it are not spawned.
            if (e == null) break;
            var obj = e.obj;
            if (obj != null) {
                int count = e.GetCount();
                var pp = obj.GetComponent<PickUpParticle>();
                if (pp) {
                    var spawned = pp.Spawn(position);
                    spawned.planeRefs = StageDisplayManager.Instance.particlePlanes;
                    spawned.Play(count);
                } else {
                    for (int i = 0; i < count; i++) {
                        obj.Spawn(position);
                        if (p) {
                            yield return StartCoroutine(p.WaitForSeconds(this.delay));
                        }
                        else
                            yield return new WaitForSeconds(this.delay);
                    }
                }
            }
        }
    }

    public void GetDrop(DropData dropData, Vector3 position) {
        if (this.delay > 0f)
            StartCoroutine(CoSpawn(dropData, position));
        else
            Spawn(dropData, position);
    }

    /// <summary>
    /// The table entry for id is spawned only if one exists. Every non-null generic drop is then
    /// spawned as well, whether or not the id was found.
    /// </summary>
    public void GetDrop(int id, Vector3 position) {
        DropData dropData = null;
        if (dropTable.TryGetValue(id, out dropData))
            GetDrop(dropData, position);

        for (int i = 0; i < genericDrops.Count; i++) {
            var dd = genericDrops[i];
            if (dd == null) continue;
            GetDrop(dd, position);
        }
    }

}
