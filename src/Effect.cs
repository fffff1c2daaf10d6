/*
 * Spawns, recycles and hides the visual effects of a bubble board whose rows are offset on
 * alternate lines: fire, earth and water bursts over grid cells, leaf or tree effects, birds, a
 * dragon burst and a crystal. Grid cells become positions through
 * gameplayController._bubbleBoard.IndexToPosition. A pooled object is taken from EffectBubbles or
 * newly instantiated, then parented, rotated and started on a named Animator state. The
 * HiddenEffect coroutine deactivates it after a delay and hands it back to the pool (type -1) or
 * to one of four tree slots (types 0 to 3). The staggered bursts are IEnumerators the caller must
 * run with StartCoroutine, and gameplayController must be assigned before any grid effect is
 * created.
 */
using System.Collections;
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;

public class Effect : MonoBehaviour
{
    /// <summary>
    /// Pool of effect objects that have been hidden, filled only by HiddenEffect with type -1. When
    /// a dequeued object is still active, or compares equal to null under Unity's destroyed-object
    /// rule, a new one is instantiated and the dequeued one is not put back.
    /// </summary>
    public Queue<GameObject> EffectBubbles = new Queue<GameObject>();
    /// <summary>
    /// Assigned in Awake, so it refers to whichever Effect woke last.
    /// </summary>
    public static Effect instance;

    public GameplayController gameplayController;

    /// <summary>
    /// Tree1Green to Tree3Red each hold at most one hidden object for leaf types 0 to 3; Spawner
    /// reuses it while it is inactive, and HiddenEffect stores the object back once it is hidden.
    /// </summary>
    public GameObject Tree1Green;
    public GameObject Tree3Green;
    public GameObject Tree11Green;
    public GameObject Tree3Red;

    public GameObject effect;
    public GameObject[] LeafPrefabs;

    public GameObject BirdPrefab;
    public GameObject Bird2;
    public GameObject bird3;
    public GameObject[] birds;
    public GameObject Crystal;

    public GameObject DragonBurst;
    public GameObject Particle;
    public GameObject CombineFirstEffect;

    private float BIRD_FLY_TIME = 2f;
    /// <summary>
    /// Seconds a leaf or tree effect stays visible before HiddenEffect hides it.
    /// </summary>
    private float VINE_TIME = 2f;

    #region Tester

    /// <summary>
    /// Holds only the object from the latest BirdFlying, BurstDragon or CreateCrystal call; each
    /// call overwrites it.
    /// </summary>
    private GameObject tmp;
    private GameObject newPrefab;
    public GameObject Bird2NewPrefab;
    public GameObject bird4Prefab;
    public GameObject bird5Prefab;
    public SkeletonAnimation bird;


    #endregion

    private void Awake()
    {
        instance = this;
    }

    public void CreateBird()
    {
        InsBird2();
    }

    /// <summary>
    /// Spawns four birds at their prefabs' own positions; birds must hold at least two entries, or
    /// indexing birds[1] throws.
    /// </summary>
    public void InsBird2()
    {
        newPrefab = Instantiate(Bird2, Bird2.transform.position, Quaternion.identity);
        Bird2NewPrefab = Instantiate(bird3, bird3.transform.position, Quaternion.identity);
        bird4Prefab = Instantiate(birds[0], birds[0].transform.position, Quaternion.identity);
        bird5Prefab = Instantiate(birds[1], birds[1].transform.position, Quaternion.identity);
    }

    /// <summary>
    /// Delegates to the static BirdFly instance, which must already exist when this is called.
    /// </summary>
    public  void EnableBird()
    {
        BirdFly.instance.FlyGo();
    }

    public  void DisableBird()
    {
        BirdFly.instance.disableGo();
    }

    #region Fire
    /// <summary>
    /// Fire burst in three rings 0.15 seconds apart: the centre cell, its six neighbours, then the
    /// twelve cells two steps away. Odd rows are shifted half a cell, so the diagonal neighbours in
    /// rows y±1 depend on the parity of y. For example, x=4 with y=2 gives columns 3 and 4, while
    /// y=3 gives columns 4 and 5. Each angle turns its fireball outward: 0 for row y+1, 180 for
    /// y-1, 90 towards x-1 and -90 towards x+1.
    /// </summary>
    public IEnumerator ActiveFire(int x, int y, Transform parent)
    {
        CreateFireBall(x, y, 0, parent);
        yield return new WaitForSeconds(0.15f);
        int rx = x - 1;
        int ry = y;
        CreateFireBall(rx, ry, 90, parent);
        rx = x - (1 - (y % 2 == 0 ? 0 : 1));
        ry = y + 1;
        CreateFireBall(rx, ry, 0, parent);
        rx = x + (y % 2 == 0 ? 0 : 1);
        ry = y + 1;
        CreateFireBall(rx, ry, 0, parent);
        rx = x + 1;
        ry = y;
        CreateFireBall(rx, ry, -90, parent);
        rx = x + (y % 2 == 0 ? 0 : 1);
        ry = y - 1;
        CreateFireBall(rx, ry, 180, parent);
        rx = x - (1 - (y % 2 == 0 ? 0 : 1));
        ry = y - 1;
        CreateFireBall(rx, ry, 180, parent);
        yield return new WaitForSeconds(0.15f);
        rx = x - 2;
        ry = y;
        CreateFireBall(rx, ry, 90, parent);
        // Second ring in the adjacent rows: for even y this gives x-2, for odd y x-1. It is paired
        // with x+1 or x+2 on the other side, so x=4, y=2 gives columns 2 and 5.
        rx = x - (1 - (y % 2 == 0 ? -1 : 0));
        ry = y + 1;
        CreateFireBall(rx, ry, 40, parent);
        rx = x - 1;
        ry = y + 2;
        CreateFireBall(rx, ry, 20, parent);
        rx = x;
        ry = y + 2;
        CreateFireBall(rx, ry, 0, parent);
        rx = x + 1;
        ry = y + 2;
        CreateFireBall(rx, ry, -20, parent);
        rx = x + (y % 2 == 0 ? 1 : 2);
        ry = y + 1;
        CreateFireBall(rx, ry, -40, parent);
        rx = x + 2;
        ry = y;
        CreateFireBall(rx, ry, -90, parent);
        rx = x + (y % 2 == 0 ? 1 : 2);
        ry = y - 1;
        CreateFireBall(rx, ry, 230, parent);
        rx = x + 1;
        ry = y - 2;
        CreateFireBall(rx, ry, 210, parent);
        rx = x;
        ry = y - 2;
        CreateFireBall(rx, ry, 180, parent);
        rx = x - 1;
        ry = y - 2;
        CreateFireBall(rx, ry, 150, parent);
        rx = x - (1 - (y % 2 == 0 ? -1 : 0));
        ry = y - 1;
        CreateFireBall(rx, ry, 130, parent);
    }
    /// <summary>
    /// Places a single fireball. Unlike type 3 in CreateEarthBall, it does no position check, so
    /// every index reaches IndexToPosition.
    /// </summary>
    public void CreateFireBall(int x, int y, int angle, Transform parent)
    {
        Vector3 pos = gameplayController._bubbleBoard.IndexToPosition(x, y);

        GameObject newPrefab = null;
        if (EffectBubbles.Count > 0)
        {
            newPrefab = EffectBubbles.Dequeue();
        }

        // A dequeued object may be reused only while inactive; an active one means it is still
        // playing elsewhere.
        if (newPrefab == null || newPrefab.activeSelf)
        {
            newPrefab = Instantiate(effect, pos, Quaternion.Euler(new Vector3(0, 0, angle)));
        }
        else
        {
            newPrefab.SetActive(true);
        }

        // Sorting order 2 is set on each use so that a recycled object keeps the same draw order
        // as a new one.
        newPrefab.GetComponent<SpriteRenderer>().sortingOrder = 2;
        newPrefab.transform.parent = parent.transform;
        // The board position is applied as a local position under parent, which overrides the
        // world position given to Instantiate.
        newPrefab.transform.localPosition = pos;
        // Reset explicitly because a recycled object keeps the rotation from its previous use.
        newPrefab.transform.eulerAngles = new Vector3(0,0, angle);
        var anim = newPrefab.GetComponent<Animator>();
        anim.enabled = true;
        anim.Play("FireActive");
        // After 0.9 seconds the object is hidden and requeued into EffectBubbles.
        StartCoroutine(HiddenEffect(-1, newPrefab, 0.9f));
    }



    #endregion

    #region Earth


    /// <summary>
    /// Long earth sweep. CombineFirstEffect plays at the centre and is never hidden or pooled here.
    /// After 0.85 seconds come the centre, then ring one, then ring two, and then nine steps that
    /// widen the band of rows y-3 to y+3 by one column on each side, with 0.15 seconds between
    /// stages. The coroutine therefore ends after 0.85 + 12 × 0.15 = 2.65 seconds. Every ball uses
    /// type 3, so cells whose position falls outside the horizontal range checked in
    /// CreateEarthBall are skipped.
    /// </summary>
    public IEnumerator ActiveEarthRun(int x, int y, Transform parent)
    {
        Vector3 pos = gameplayController._bubbleBoard.IndexToPosition(x, y);
        GameObject newPrefab = Instantiate(CombineFirstEffect, pos, Quaternion.identity);
        newPrefab.GetComponent<SpriteRenderer>().sortingOrder = 2;
        newPrefab.transform.parent = parent.transform;
        newPrefab.transform.localPosition = pos;

        yield return new WaitForSeconds(0.85f);
        CreateEarthBall(x, y, parent, 3);
        yield return new WaitForSeconds(0.15f);
        int rx = x - 1;
        int ry = y;
        CreateEarthBall(rx, ry, parent, 3);
        rx = x - (1 - (y % 2 == 0 ? 0 : 1));
        ry = y + 1;
        CreateEarthBall(rx, ry, parent, 3);
        rx = x + (y % 2 == 0 ? 0 : 1);
        ry = y + 1;
        CreateEarthBall(rx, ry, parent, 3);
        rx = x + 1;
        ry = y;
        CreateEarthBall(rx, ry, parent, 3);
        rx = x + (y % 2 == 0 ? 0 : 1);
        ry = y - 1;
        CreateEarthBall(rx, ry, parent, 3);
        rx = x - (1 - (y % 2 == 0 ? 0 : 1));
        ry = y - 1;
        CreateEarthBall(rx, ry, parent, 3);
        yield return new WaitForSeconds(0.15f);
        rx = x - 2;
        ry = y;
        CreateEarthBall(rx, ry, parent, 3);
        // Same parity rule as in the fire ring: even y gives x-2 and odd y gives x-1. The right
        // side uses x+1 or x+2.
        rx = x - (2 - (y % 2 == 0 ? 0 : 1));
        ry = y + 1;
        CreateEarthBall(rx, ry, parent, 3);
        rx = x - 1;
        ry = y + 2;
        CreateEarthBall(rx, ry, parent, 3);
        rx = x;
        ry = y + 2;
        CreateEarthBall(rx, ry, parent, 3);
        rx = x + 1;
        ry = y + 2;
        CreateEarthBall(rx, ry, parent, 3);
        rx = x + (1 + (y % 2 == 0 ? 0 : 1));
        ry = y + 1;
        CreateEarthBall(rx, ry, parent, 3);
        rx = x + 2;
        ry = y;
        CreateEarthBall(rx, ry, parent, 3);
        rx = x + (1 + (y % 2 == 0 ? 0 : 1));
        ry = y - 1;
        CreateEarthBall(rx, ry, parent, 3);
        rx = x + 1;
        ry = y - 2;
        CreateEarthBall(rx, ry, parent, 3);
        rx = x;
        ry = y - 2;
        CreateEarthBall(rx, ry, parent, 3);
        rx = x - 1;
        ry = y - 2;
        CreateEarthBall(rx, ry, parent, 3);
        rx = x - (2 - (y % 2 == 0 ? 0 : 1));
        ry = y - 1;
        CreateEarthBall(rx, ry, parent, 3);
        yield return new WaitForSeconds(0.15f);

        // Step i adds the outermost cell on each side for each of the seven rows. For example,
        // with i=3, x=5 and even y, the cells are x-3 and x+3 in row y, 3 and 6 in rows y±3, and 3
        // and 7 in rows y±2.
        for (int i = 3; i < 12; i++)
        {
            rx = x - i;
            ry = y;
            CreateEarthBall(rx, ry, parent, 3);
            rx = x - (i - (y % 2 == 0 ? 0 : 1));
            ry = y + 1;
            CreateEarthBall(rx, ry, parent, 3);
            rx = x - (i - 1);
            ry = y + 2;
            CreateEarthBall(rx, ry, parent, 3);
            rx = x - (i - 1 - (y % 2 == 0 ? 0 : 1));
            ry = y + 3;
            CreateEarthBall(rx, ry, parent, 3);
            rx = x - (i - 1 - (y % 2 == 0 ? 0 : 1));
            ry = y - 3;
            CreateEarthBall(rx, ry, parent, 3);
            rx = x - (i - 1);
            ry = y - 2;
            CreateEarthBall(rx, ry, parent, 3);
            rx = x - (i - (y % 2 == 0 ? 0 : 1));
            ry = y - 1;
            CreateEarthBall(rx, ry, parent, 3);

            // Rows y±3 use the parity of y, which is also the parity of rows y±1, so the same
            // half-cell shift applies.
            rx = x + (i - 2 + (y % 2 == 0 ? 0 : 1));
            ry = y + 3;
            CreateEarthBall(rx, ry, parent, 3);
            rx = x + (i - 1);
            ry = y + 2;
            CreateEarthBall(rx, ry, parent, 3);

            rx = x + (i - 1 + (y % 2 == 0 ? 0 : 1));
            ry = y + 1;
            CreateEarthBall(rx, ry, parent, 3);
            rx = x + i;
            ry = y;
            CreateEarthBall(rx, ry, parent, 3);
            rx = x + (i - 1 + (y % 2 == 0 ? 0 : 1));
            ry = y - 1;
            CreateEarthBall(rx, ry, parent, 3);
            rx = x + (i - 1);
            ry = y - 2;
            CreateEarthBall(rx, ry, parent, 3);
            rx = x + (i - 2 + (y % 2 == 0 ? 0 : 1));
            ry = y - 3;
            CreateEarthBall(rx, ry, parent, 3);


            // Rows y±3 were not reached by the two earlier rings. On the first step this adds
            // their two middle cells, x-1 and x for even y, so that row y±3 has no gap between the
            // left and right edges.
            if (i == 3)
            {
                rx = x - (1 - (y % 2 == 0 ? 0 : 1));
                ry = y + 3;
                CreateEarthBall(rx, ry, parent, 3);
                rx = x + (y % 2 == 0 ? 0 : 1);
                ry = y + 3;
                CreateEarthBall(rx, ry, parent, 3);

                rx = x + (y % 2 == 0 ? 0 : 1);
                ry = y - 3;
                CreateEarthBall(rx, ry, parent, 3);
                rx = x - (1 - (y % 2 == 0 ? 0 : 1));
                ry = y - 3;
                CreateEarthBall(rx, ry, parent, 3);
            }

            yield return new WaitForSeconds(0.15f);
        }
    }

    /// <summary>
    /// Earth burst over the centre and its six neighbours, all created at once. Type 1 plays
    /// EarthActive and skips the position filter.
    /// </summary>
    public void ActiveEarth(int x, int y, Transform parent)
    {
        CreateEarthBall(x, y, parent, 1);

        int rx = x - 1;
        int ry = y;
        CreateEarthBall(rx, ry, parent, 1);
        rx = x - (1 - (y % 2 == 0 ? 0 : 1));
        ry = y + 1;
        CreateEarthBall(rx, ry, parent, 1);
        rx = x + (y % 2 == 0 ? 0 : 1);
        ry = y + 1;
        CreateEarthBall(rx, ry, parent, 1);
        rx = x + 1;
        ry = y;
        CreateEarthBall(rx, ry, parent, 1);
        rx = x + (y % 2 == 0 ? 0 : 1);
        ry = y - 1;
        CreateEarthBall(rx, ry, parent, 1);
        rx = x - (1 - (y % 2 == 0 ? 0 : 1));
        ry = y - 1;
        CreateEarthBall(rx, ry, parent, 1);
    }

    /// <summary>
    /// Earth burst over the centre, ring one and ring two (19 cells), all created at once. Type 2
    /// plays EarthActive with no position filter.
    /// </summary>
    public void ActiveEarthFire(int x, int y, Transform parent)
    {
        CreateEarthBall(x, y, parent, 2);

        int rx = x - 1;
        int ry = y;
        CreateEarthBall(rx, ry, parent, 2);
        rx = x - (1 - (y % 2 == 0 ? 0 : 1));
        ry = y + 1;
        CreateEarthBall(rx, ry, parent, 2);
        rx = x + (y % 2 == 0 ? 0 : 1);
        ry = y + 1;
        CreateEarthBall(rx, ry, parent, 2);
        rx = x + 1;
        ry = y;
        CreateEarthBall(rx, ry, parent, 2);
        rx = x + (y % 2 == 0 ? 0 : 1);
        ry = y - 1;
        CreateEarthBall(rx, ry, parent, 2);
        rx = x - (1 - (y % 2 == 0 ? 0 : 1));
        ry = y - 1;
        CreateEarthBall(rx, ry, parent, 2);

        rx = x - 2;
        ry = y;
        CreateEarthBall(rx, ry, parent, 2);
        rx = x - (2 - (y % 2 == 0 ? 0 : 1));
        ry = y + 1;
        CreateEarthBall(rx, ry, parent, 2);
        rx = x - 1;
        ry = y + 2;
        CreateEarthBall(rx, ry, parent, 2);
        rx = x;
        ry = y + 2;
        CreateEarthBall(rx, ry, parent, 2);
        rx = x + 1;
        ry = y + 2;
        CreateEarthBall(rx, ry, parent, 2);
        rx = x + (1 + (y % 2 == 0 ? 0 : 1));
        ry = y + 1;
        CreateEarthBall(rx, ry, parent, 2);
        rx = x + 2;
        ry = y;
        CreateEarthBall(rx, ry, parent, 2);
        rx = x + (1 + (y % 2 == 0 ? 0 : 1));
        ry = y - 1;
        CreateEarthBall(rx, ry, parent, 2);
        rx = x + 1;
        ry = y - 2;
        CreateEarthBall(rx, ry, parent, 2);
        rx = x;
        ry = y - 2;
        CreateEarthBall(rx, ry, parent, 2);
        rx = x - 1;
        ry = y - 2;
        CreateEarthBall(rx, ry, parent, 2);
        rx = x - (2 - (y % 2 == 0 ? 0 : 1));
        ry = y - 1;
        CreateEarthBall(rx, ry, parent, 2);
    }


    /// <summary>
    /// Only type 3, the default, drops cells whose x lies below 0 or beyond 12 ×
    /// Bubble.BUBBLE_RADIUS, and only it plays SunExplore; every other type plays EarthActive. Each
    /// ball returns to the pool after 1.5 seconds.
    /// </summary>
    public void CreateEarthBall(int x, int y, Transform parent, int type = 3)
    {
        Vector3 pos = gameplayController._bubbleBoard.IndexToPosition(x, y);
        if (type == 3)
        {
            if (pos.x < 0 || pos.x > 12 * Bubble.BUBBLE_RADIUS)
            {
                return;
            }
        }
        

        GameObject newPrefab = null;
        if (EffectBubbles.Count > 0)
        {
            newPrefab = EffectBubbles.Dequeue();
        }

        if (newPrefab == null || newPrefab.activeSelf)
        {
            newPrefab = Instantiate(effect, pos, Quaternion.identity);
        }
        else
        {
            newPrefab.SetActive(true);
        }

        newPrefab.GetComponent<SpriteRenderer>().sortingOrder = 2;

        newPrefab.transform.parent = parent.transform;
        newPrefab.transform.localPosition = pos;
        // Fire effects share this pool and leave rotations behind, so the rotation is zeroed here.
        newPrefab.transform.eulerAngles = new Vector3(0,0,0);
        var anim = newPrefab.GetComponent<Animator>();
        anim.enabled = true;
        if (type == 3)
        {
            anim.Play("SunExplore");
        }
        else
        {
            anim.Play("EarthActive");
        }

        StartCoroutine(HiddenEffect(-1, newPrefab, 1.5f));
    }

    #endregion

    /// <summary>
    /// Leaf types 1, 2 and 3 use LeafPrefabs at that index, and any other type uses LeafPrefabs[0],
    /// so the array needs at least four entries. The z of -3 is fixed for every type.
    /// </summary>
    public void BreakLeafBubble(Vector3 pos, int type)
    {
        GameObject p = LeafPrefabs[0];
        Vector3 ps = new Vector3(pos.x, pos.y, -3f);
        if (type == 1)
        {
            p = LeafPrefabs[1];
            Spawner(type, ps, p, VINE_TIME);
        }
        else if (type == 2)
        {
            p = LeafPrefabs[2];
            Spawner(type, ps, p, VINE_TIME);
        }
        else if (type == 3)
        {
            p = LeafPrefabs[3];
            Spawner(type, ps, p, VINE_TIME);
        }
        else
        {
            Spawner(type, ps, p, VINE_TIME);
        }
    }

    /// <summary>
    /// Reuses the stored object for this type when it is set and inactive, and otherwise
    /// instantiates prefab. The object is positioned locally under parent when one is given, and in
    /// world space otherwise. If a type spawns again while its first object is still showing, a
    /// second object is created, and whichever one hides last takes the slot.
    /// </summary>
    void Spawner(int type, Vector3 pos, GameObject prefab, float TIME, GameObject parent = null)
    {
        GameObject newPrefab = null;

        if (type == 0 && Tree1Green != null)
        {
            newPrefab = Tree1Green;
        }
        else if (type == 1 && Tree3Green != null)
        {
            newPrefab = Tree3Green;
        }
        else if (type == 2 && Tree11Green != null)
        {
            newPrefab = Tree11Green;
        }
        else if (type == 3 && Tree3Red != null)
        {
            newPrefab = Tree3Red;
        }

        if (newPrefab == null || newPrefab.activeSelf)
        {
            // Instantiated without position or parent because both are set just below.
            newPrefab = Instantiate(prefab);
        }
        else
        {
            newPrefab.SetActive(true);
        }

        if (parent != null)
        {
            newPrefab.transform.parent = parent.transform;
            newPrefab.transform.localPosition = pos;
        }
        else
        {
            newPrefab.transform.position = pos;
        }

        StartCoroutine(HiddenEffect(type, newPrefab, TIME));
    }

    /// <summary>
    /// Waits, deactivates obj, then sends it back according to type: -1 goes to the EffectBubbles
    /// pool and 0 to 3 to the matching tree slot. Any other type is only hidden and is not kept for
    /// reuse.
    /// </summary>
    IEnumerator HiddenEffect(int type, GameObject obj, float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        obj.SetActive(false);
        if (type == -1)
        {
            EffectBubbles.Enqueue(obj);
        }
        else if (type == 0)
        {
            Tree1Green = obj;
        }
        else if (type == 1)
        {
            Tree3Green = obj;
        }
        else if (type == 2)
        {
            Tree11Green = obj;
        }
        else if (type == 3)
        {
            Tree3Red = obj;
        }
    }

    /// <summary>
    /// Creates a bird at the prefab's own position and returns its Spine SkeletonAnimation so the
    /// caller can drive it.
    /// </summary>
    public SkeletonAnimation BirdFlying()
    {
        tmp = Instantiate(BirdPrefab, BirdPrefab.transform.position, Quaternion.identity);
        return tmp.GetComponent<SkeletonAnimation>();
    }

    /// <summary>
    /// The burst is instantiated at Pos and is not hidden or pooled here.
    /// </summary>
    public void BurstDragon(Vector3 Pos)
    {
        tmp = Instantiate(DragonBurst, Pos, Quaternion.identity);
    }

    public void CreateCrystal()
    {
        tmp = Instantiate(Crystal, Crystal.transform.position, Quaternion.identity);
    }

    #region CombineFire

    /// <summary>
    /// Sweeps a fire band column by column from fromColumn to toColumn in either direction,
    /// covering every row from fromRow to toRow inclusive in each column. It waits 0.15 seconds
    /// after each column, so columns 2 to 0 take 0.45 seconds. Effects are parented to
    /// m_transform's parent, not to m_transform itself. The rotation is 270 when the column index
    /// rises and 90 when it falls. No sorting order is set, so a recycled object keeps its earlier
    /// one. Objects return to the pool after 1.0 seconds. If fromRow is greater than toRow, no
    /// effects are created, but the per-column waits still run.
    /// </summary>
    public IEnumerator ActiveFireCombineEffect(Transform m_transform, int fromColumn, int toColumn, int fromRow,
        int toRow)
    {
        if (fromColumn <= toColumn)
        {
            for (int i = fromColumn; i <= toColumn; i++)
            {
                for (int y = fromRow; y <= toRow; y++)
                {
                    Vector3 pos = gameplayController._bubbleBoard.IndexToPosition(i, y);
                    GameObject newPrefab = null;
                    if (EffectBubbles.Count > 0)
                    {
                        newPrefab = EffectBubbles.Dequeue();
                    }

                    if (newPrefab == null || newPrefab.activeSelf)
                    {
                        newPrefab = Instantiate(effect, pos, Quaternion.identity);
                    }
                    else
                    {
                        newPrefab.SetActive(true);
                    }
                    newPrefab.transform.parent = m_transform.parent;
                    newPrefab.transform.localPosition = pos;
                    newPrefab.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 270));
                    var anim = newPrefab.GetComponent<Animator>();
                    anim.enabled = true;
                    anim.Play("FireActive");
                    StartCoroutine(HiddenEffect(-1, newPrefab, 1.0f));
                }

                yield return new WaitForSeconds(0.15f);
            }
        }
        else
        {
            for (int i = fromColumn; i >= toColumn; i--)
            {
                for (int y = fromRow; y <= toRow; y++)
                {
                    Vector3 pos = gameplayController._bubbleBoard.IndexToPosition(i, y);
                    GameObject newPrefab = null;
                    if (EffectBubbles.Count > 0)
                    {
                        newPrefab = EffectBubbles.Dequeue();
                    }

                    if (newPrefab == null || newPrefab.activeSelf)
                    {
                        newPrefab = Instantiate(effect, pos, Quaternion.identity);
                    }
                    else
                    {
                        newPrefab.SetActive(true);
                    }

                    newPrefab.transform.parent = m_transform.parent;
                    newPrefab.transform.localPosition = pos;
                    newPrefab.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 90));
                    var anim = newPrefab.GetComponent<Animator>();
                    anim.enabled = true;
                    anim.Play("FireActive");
                    StartCoroutine(HiddenEffect(-1, newPrefab, 1.0f));
                }

                yield return new WaitForSeconds(0.15f);
            }
        }
    }

    #endregion

    #region CombineIce

    /// <summary>
    /// Same column sweep as the fire version, with the rotation reset to zero. Type 0 plays
    /// WaterActive and any other value plays WaterExplore. Each object returns to the pool after
    /// 1.4 seconds.
    /// </summary>
    public IEnumerator ActiveWaterCombineEffect(Transform m_transform, int fromCol, int toCol, int fromRow, int toRow, int type = 0)
    {
        if (fromCol <= toCol)
        {
            for (int i = fromCol; i <= toCol; i++)
            {
                for (int y = fromRow; y <= toRow; y++)
                {
                    Vector3 pos = gameplayController._bubbleBoard.IndexToPosition(i, y);

                    GameObject newPrefab = null;
                    if (EffectBubbles.Count > 0)
                    {
                        newPrefab = EffectBubbles.Dequeue();
                    }

                    if (newPrefab == null || newPrefab.activeSelf)
                    {
                        newPrefab = Instantiate(effect, pos, Quaternion.identity);
                    }
                    else
                    {
                        newPrefab.SetActive(true);
                    }
                    newPrefab.transform.parent = m_transform.parent;
                    newPrefab.transform.localPosition = pos;
                    newPrefab.transform.eulerAngles = new Vector3(0,0,0);
                    var anim = newPrefab.GetComponent<Animator>();
                    anim.enabled = true;
                    if (type == 0)
                        anim.Play("WaterActive");
                    else
                    {
                        anim.Play("WaterExplore");
                    }

                    StartCoroutine(HiddenEffect(-1, newPrefab, 1.4f));
                }

                yield return new WaitForSeconds(0.15f);
            }
        }
        else
        {
            // Descending branch for fromCol greater than toCol. It has the same per-cell steps and
            // the same 0.15 second wait per column.
            for (int i = fromCol; i >= toCol; i--)
            {
                for (int y = fromRow; y <= toRow; y++)
                {
                    Vector3 pos = gameplayController._bubbleBoard.IndexToPosition(i, y);

                    GameObject newPrefab = null;
                    if (EffectBubbles.Count > 0)
                    {
                        newPrefab = EffectBubbles.Dequeue();
                    }

                    if (newPrefab == null || newPrefab.activeSelf)
                    {
                        newPrefab = Instantiate(effect, pos, Quaternion.identity);
                    }
                    else
                    {
                        newPrefab.SetActive(true);
                    }
                    newPrefab.transform.parent = m_transform.parent;
                    newPrefab.transform.localPosition = pos;
                    newPrefab.transform.eulerAngles = new Vector3(0,0,0);

                    var anim = newPrefab.GetComponent<Animator>();
                    anim.enabled = true;
                    if (type == 0)
                        anim.Play("WaterActive");
                    else
                    {
                        anim.Play("WaterExplore");
                    }

                    StartCoroutine(HiddenEffect(-1, newPrefab, 1.4f));
                }

                yield return new WaitForSeconds(0.15f);
            }
        }
    }

    #endregion
}
