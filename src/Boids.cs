/*
 * Moves a swarm of prefab copies around a center. Init builds them under a new container object,
 * sizes and randomizes the per-boid arrays, and registers with BoidManager; each UpdateBoids call
 * then moves every boid. Boids are split into rotationAmounts groups, each with a drifting ring
 * axis and direction. A boid within rotationDistance of rotationCenter eases onto its ring point;
 * one farther out steers toward a smaller ring, stretched. With followingTrail set, each boid's
 * ring anchor is a TrailBoids point instead of center. Colors fade through one shared material and
 * the sprites.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Boids : MonoBehaviour
{
    [Header("Number of objetcts rotating")]
    public int amount = 500;
    [Header("The maximum speed with wich the object will rotate around the center")]
    public float minRotationSpeed = 10;
    [Header("The minimum speed with wich the object will rotate around the center")]
    public float maxRotationSpeed = 50;
    /// <summary>
    /// Largest change per second of a boid's forward vector while it steers back toward its ring,
    /// scaled by frame time in UpdateBoids.
    /// </summary>
    public float targetSpeed = 0.2f;
    [Header("The distance at wich the objects will start rotating around the center")]
    public float rotationDistance = 0.7f;
    [Header("The amount of different types of rotations the object will show")]
    public int rotationAmounts = 2;
    [Header("The scale the object will scale at when mobving")]
    public float regroupToCenterAmount = 0.7f;

    [Space]
    [Header("The maximum distance the object will rotate")]
    public float minDistance = 0.2f;
    [Header("The minimum distance the object will rotate")]
    public float maxDistance = 1;
    [Header("The minimum speed the object will have to the center")]
    public float minMoveSpeed = 2;
    [Header("Speed")]
    [Header("The maximum speed the object will have to the center")]
    public float maxMoveSpeed = 0.5f;
    public float speed_TrailModifier = 1f;

    [Space]
    [Header("The speed with which the object will fade")]
    public float scaleSpeed = 4;
    [Header("The maximum amount of scale the object will have while moving")]
    public float maxLenght = 4;
    public float maxWidth = 3;
    /// <summary>
    /// Scale that boids ease back to once they are inside rotationDistance.
    /// </summary>
    Vector3 initScale = Vector3.one;

    [Space]
    [Header("The duration of Appearance / Disappearance")]
    public float fadeDuration = 0.5f;
    [Header("Overall color")]
    public Color initColor = Color.white;
    /// <summary>
    /// Fade-out color; Init and PaintBase set it to the base color with zero alpha, so Hide fades
    /// out without changing hue.
    /// </summary>
    protected Color clearColor = new Color(1, 1, 1, 0);
    public bool isActive = true;

    [Header("None visual parameters")]
    public float triggerDistance = 20;
    /// <summary>
    /// A trail-following boid moves on to the next trail point once it is closer than this to its
    /// current one.
    /// </summary>
    public float distanceToFollowTrail = 0.3f;

    /// <summary>
    /// One transform per boid, amount long, all children of the container made in Init.
    /// </summary>
    protected Transform[] _boids;
    GameObject parent;
    Transform parentTransform;

    [Header("Objet Instantiated")]
    public GameObject prefab;

    [Space]
    [Header("Target")]
    public Transform center;
    public Transform rotationCenter;
    /// <summary>
    /// Degrees per second added to each boid's ring angle.
    /// </summary>
    public float[] rotationSpeeds;

	protected float initRotationDistance;
	float[] angles;
	/// <summary>
	/// rotationAxis and rotationDirections hold one entry per group; rAxis and rDir are the phases
	/// whose sines produce them in SetAxisRotation.
	/// </summary>
	public Vector3[] rAxis, rDir, rotationAxis, rotationDirections;
	Vector3[] previousPositions;

	float[] distances;

    [Space]
    protected float[] moveSpeeds;


    protected Vector3[] targetScales;

    public Material sampleMeshMaterial;
    public Material sphereMaterial;
    protected MeshRenderer[] meshRenderers;
    protected SpriteRenderer[] spriteRenderers;

    [Header("Trail params")]
    public bool followingTrail = false;
    /// <summary>
    /// Per-boid index into trail_TargetBoids.trailPoints, giving the point used as that boid's ring
    /// anchor.
    /// </summary>
    protected int[] trailIndexes;
    public TrailBoids trail_TargetBoids;

    bool visible = false;
    Vector3 targetPoint;
    Quaternion q;
    /// <summary>
    /// Frame time for the current UpdateBoids pass, set by GetDeltaTime.
    /// </summary>
    protected float t;
    int boidsPerRotations;
    bool[] nearTarget;
    bool inited = false;
    Transform boid;
    /// <summary>
    /// Recomputed for each boid in turn, so after UpdateBoids it holds the result for the last boid
    /// visited.
    /// </summary>
    protected bool nearRotationCenter = false;

    public virtual void Start()
    {
        Init();
    }

    /// <summary>
    /// Runs once per component, and again after Reset; other calls return at the inited check.
    /// </summary>
    public void Init()
    {
        if (inited) return;
        inited = true;

        clearColor = initColor;
        clearColor.a = 0;

        // The container keeps all boid instances together so Enable, Disable, DestroyDelay and
        // Reset can act on them at once; center must already be set because its name is read here.
        parent = new GameObject();
        parent.name = "Boids_" + center.name;
        parentTransform = parent.GetComponent<Transform>();
        parent.transform.SetParent(GemManager.Instance.transform);

        // Without a separate rotationCenter, the capture test in UpdateBoids measures from center.
        if (rotationCenter == null)
        {
            rotationCenter = center;
        }

        _boids = new Transform[amount];

        CreateBoids();

        // Saves the Inspector value before InitValues overwrites rotationDistance with maxDistance
        // + 0.4; ShockWave restores this saved value when it ends.
        initRotationDistance = rotationDistance;

        InitValues();
        RandomizeValues();

        // Integer division sets the group size: 500 boids in 2 groups gives 250, so group j covers
        // indices j*250 to j*250+249; the cast truncates, so 500 in 3 groups gives 166.
        boidsPerRotations = (int)((float)amount / rotationAmounts);

        // Paired with RemoveBoid in Reset, DestroyDelay and OnDestroy.
        BoidManager.Instance.AddBoid(this);

        Show();
    }

    public void Reset()
    {
        // Unity also calls Reset in the editor when the component is added from the Inspector.
        if (!Application.isPlaying) { return; }
        // Object.Destroy on the container removes every boid instance, and clearing inited lets
        // Init rebuild from scratch; RemoveBoid runs before Init so its AddBoid registers this
        // instance again.
        Destroy(parent);
        inited = false;
        BoidManager.Instance.RemoveBoid(this);
        Init();
        Show();
    }

    public virtual void UpdateBoids()
    {
        // A missing center or rotationCenter is replaced by this object's transform and the frame
        // is skipped.
        if (center == null || rotationCenter == null) { center = transform; rotationCenter = transform; return; }
        // Boids stay frozen while the player is farther than triggerDistance from center.
        if ((Vector3.Distance(Player.Instance.GetTransform.position, center.position)) > triggerDistance) { return; }

        // Virtual, so a subclass can supply a different time step through t.
        GetDeltaTime();

        float speed = scaleSpeed * t;
        float targetSpeed_ = targetSpeed * t;

        Vector3 ctPos = center.position;
        // rctPos is the anchor of each boid's ring: center by default, or the boid's current trail
        // point.
        Vector3 rctPos = ctPos;

        Vector3 rotationCenterPos = rotationCenter.position;
        Vector3 pos, forward;

        for (int j = 0; j < rotationAmounts; j++)
        {
            int totalIndex = j * boidsPerRotations;

            for (int i = totalIndex; i < totalIndex + boidsPerRotations; i++)
            {
                boid = _boids[i];
                pos = boid.position;

                if (followingTrail)
                {
                    // Each boid walks the trail on its own: its index advances once the boid is
                    // within distanceToFollowTrail of its point, and stops at the last point.
                    rctPos = trail_TargetBoids.trailPoints[trailIndexes[i]];

                    if (Vector3.Distance(pos, rctPos) < distanceToFollowTrail && trailIndexes[i] < trail_TargetBoids.trailPoints.Count - 1)
                    {
                        ++trailIndexes[i];
                    }
                }
                else
                {
                    rctPos = ctPos;
                }

                // The capture test measures from rotationCenter, while the ring itself is placed
                // around rctPos.
                nearRotationCenter = Vector3.Distance(pos, rotationCenterPos) < rotationDistance;

                if (nearRotationCenter)
                {
                    // rotate along the ring
                    targetPoint = rctPos + Quaternion.AngleAxis(angles[i], rotationAxis[j]) * (rotationDirections[j] * distances[i]);

                    // The ring point is the group direction scaled by the boid's radius and
                    // rotated angles[i] degrees about the group axis; rotation keeps length, so
                    // the point lies distances[i] times that direction's length from the anchor.
                    boid.localScale = Vector3.Lerp(boid.localScale, initScale, speed);
                    // Lerp clamps its factor to 1; with moveSpeed 2 and a 0.016 s frame the boid
                    // closes 3.2% of the gap this frame.
                    boid.position = Vector3.Lerp(pos, targetPoint, moveSpeeds[i] * t);

                    previousPositions[i] = pos;
                }
                else
                {
                    // Forward is read before the turn below, so this frame's translation still
                    // uses the old heading.
                    forward = boid.forward;
                    targetPoint = rctPos + Quaternion.AngleAxis(angles[i], rotationAxis[j]) * (rotationDirections[j] * distances[i] * regroupToCenterAmount);

                    // The lerp factor is scaleSpeed * speed, where speed is already scaleSpeed *
                    // t.
                    boid.localScale = Vector3.Lerp(boid.localScale, targetScales[i], scaleSpeed * speed);

                    // MoveTowards caps the change of the forward vector at targetSpeed * t per
                    // frame, so the boid turns gradually toward its target point.
                    boid.forward = Vector3.MoveTowards(forward, targetPoint - pos, targetSpeed_);

                    boid.Translate(forward * moveSpeeds[i] * t, Space.World);
                }

                // Angles advance in both branches; rotationSpeed 30 adds 30 degrees per second.
                angles[i] += rotationSpeeds[i] * t;
            }

            // While the player's wave is active, the group's axis and direction stop drifting, so
            // values set by ShockWave stay in place.
            if (!Player.Instance.boids.waveActive)
            {
                SetAxisRotation(j);
            }
        }
    }

	/// <summary>
	/// Phases grow at fixed rates per second and each component is the sine of its phase, so every
	/// component stays within -1..1; the axis z component cycles about every 6.3 s (2π/1), y about
	/// every 12.6 s and x about every 42 s.
	/// </summary>
	public virtual void SetAxisRotation(int rotIndex)
	{
		rAxis[rotIndex] += new Vector3 (0.15f, 0.5f, 1) * t;
		rDir[rotIndex] += new Vector3 (1, 0.15f, 0.5f) * t;

		rotationAxis[rotIndex] = new Vector3 (Mathf.Sin (rAxis[rotIndex].x), Mathf.Sin (rAxis[rotIndex].y), Mathf.Sin (rAxis[rotIndex].z));
		rotationDirections[rotIndex] = new Vector3 (Mathf.Sin (rDir[rotIndex].x), Mathf.Sin (rDir[rotIndex].y), Mathf.Sin (rDir[rotIndex].z));
	}

    public virtual void GetDeltaTime()
    {
        t = Time.deltaTime;
    }

    public void ResetPosition()
    {
        foreach (Transform tr in _boids)
        {
            tr.position = center.position;
        }
    }

    /// <summary>
    /// Puts every boid's trail index on the last trail point; does nothing when no trail is set.
    /// </summary>
    public virtual void ResetTrail()
    {
        if (trail_TargetBoids == null) { return; }

        SetTrailIndexes(trail_TargetBoids.trailPoints.Count - 1);
    }

    /// <summary>
    /// Use this rather than setting the fields alone, because UpdateBoids indexes the trail with
    /// trailIndexes as soon as followingTrail is true.
    /// </summary>
    public void FollowTrail(TrailBoids targetBoids)
    {
        trail_TargetBoids = targetBoids;
        followingTrail = true;
        ResetTrail();
    }

    /// <summary>
    /// From now on UpdateBoids anchors the rings at center again; trailIndexes keep their values.
    /// </summary>
    public void ExitTrail()
    {
        trail_TargetBoids = null;
        followingTrail = false;
    }

    public void SetTrailIndexes(int val)
    {
        for (int i = 0; i < trailIndexes.Length; i++)
        {
            trailIndexes[i] = val;
        }
    }

    /// <summary>
    /// Moves each boid's anchor one point back along the trail, stopping at index 0.
    /// </summary>
    public virtual void LowerTrail()
    {
        for (int i = 0; i < amount; i++)
        {
            if (trailIndexes[i] > 0)
            {
                --trailIndexes[i];
            }
        }
    }

    /// <summary>
    /// Each instance starts at center and is parented to the container.
    /// </summary>
    void CreateBoids()
    {
        for (int i = 0; i < amount; i++)
        {
			var go = Instantiate(prefab, parent.transform);
            _boids[i] = go.GetComponent<Transform>();
            _boids[i].position = center.position;
        }
    }

    public void InitValues()
    {
        distances = new float[amount];
        rotationSpeeds = new float[amount];
        moveSpeeds = new float[amount];
        rotationDirections = new Vector3[amount];
        rotationAxis = new Vector3[amount];
        angles = new float[amount];
        targetScales = new Vector3[amount];
        previousPositions = new Vector3[amount];

        // Axis and direction belong to groups, so these final arrays have rotationAmounts entries
        // and are indexed by the group number j.
        rotationAxis = new Vector3[rotationAmounts];
        rotationDirections = new Vector3[rotationAmounts];

		rAxis = new Vector3[rotationAmounts];
		rDir = new Vector3[rotationAmounts];

        // Capture radius is 0.4 beyond the largest ring radius: maxDistance 1 gives 1.4.
        rotationDistance = maxDistance + 0.4f;

        trailIndexes = new int[amount];
        nearTarget = new bool[amount];

        meshRenderers = new MeshRenderer[amount];
        // One material copy is shared by every boid of this swarm, so Paint tweens a single
        // material; the prefab needs a MeshRenderer in its children for the assignment below.
        sphereMaterial = new Material(sampleMeshMaterial);
        sphereMaterial.color = initColor;
        sphereMaterial.SetColor("_EmissionColor", initColor);

        spriteRenderers = new SpriteRenderer[amount];

        for (int i = 0; i < amount; i++)
        {
            meshRenderers[i] = _boids[i].GetComponentInChildren<MeshRenderer>();
            meshRenderers[i].material = sphereMaterial;

            spriteRenderers[i] = _boids[i].GetComponentInChildren<SpriteRenderer>();
        }
    }

    /// <summary>
    /// Also rerun by WaveDelay and at the end of ShockWave, so each of those draws new radii,
    /// speeds and axes.
    /// </summary>
    public virtual void RandomizeValues()
    {
        for (int i = 0; i < amount; i++)
        {
            rotationSpeeds[i] = Random.Range(minRotationSpeed, maxRotationSpeed);
            distances[i] = Random.Range(minDistance, maxDistance);
            moveSpeeds[i] = Random.Range(minMoveSpeed, maxMoveSpeed);
            // Stretch along z grows with speed: with maxLenght 4 and maxMoveSpeed 0.5, moveSpeed 2
            // gives z = 1 + 2 * 4 / 0.5 = 17, and moveSpeed 0.5 gives 5.
            targetScales[i] = new Vector3(maxWidth, 1, 1 + moveSpeeds[i] * maxLenght / maxMoveSpeed);
        }

        for (int i = 0; i < rotationAmounts; i++)
        {
            rotationAxis[i] = new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), Random.Range(-1f, 1f));
            rotationDirections[i] = new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), Random.Range(-1f, 1f));

			// Seeding the phases from the random vectors makes SetAxisRotation drift on from each
			// group's start values.
			rAxis[i] = rotationAxis[i]; 
			rDir[i] = rotationDirections[i]; 
        }

        // Boid 0 always gets the higher of the two speeds and boid 1 the lower (the defaults set
        // minMoveSpeed above maxMoveSpeed); GetFastestBoid and GetSlowestBoid rely on these indices.
        moveSpeeds[0] = Mathf.Max(minMoveSpeed, maxMoveSpeed);

        // The length check keeps a one-boid swarm from indexing past the end; targetScales for
        // boids 0 and 1 were already computed from their random speeds.
        if (moveSpeeds.Length > 1)
        {
            moveSpeeds[1] = Mathf.Min(minMoveSpeed, maxMoveSpeed);
        }
    }

    /// <summary>
    /// Gives every boid the same radius until the next RandomizeValues.
    /// </summary>
    public void SetDistance(float distance)
    {
        for (int i = 0; i < amount; i++)
        {
            distances[i] = distance;
        }
    }

    /// <summary>
    /// This parameterless overload hides the swarm after 0.1 s; the Destroy(parent) call in Reset
    /// is Unity's Object.Destroy.
    /// </summary>
    public void Destroy()
    {
        Invoke("DestroyDelay", 0.1f);
    }

    /// <summary>
    /// Unregisters, then deactivates the container and this object; nothing is destroyed here.
    /// </summary>
    void DestroyDelay()
    {
        BoidManager.Instance.RemoveBoid(this);

        if (parent != null)
        {
            parent.SetActive(false);
        }

        gameObject.SetActive(false);
    }

    public virtual void Show()
    {
        visible = true;
        Paint(initColor);
    }

    public virtual void Hide()
    {
        visible = false;
        Paint(clearColor);
    }

    /// <summary>
    /// Changes the base color used by later Show and ResetColor calls, as well as tweening to it
    /// now.
    /// </summary>
    public void PaintBase(Color c)
    {
        initColor = c;
        clearColor = c;
        clearColor.a = 0;
        Paint(c);
    }

    /// <summary>
    /// Tweens the shared material's color and emission and every sprite over fadeDuration.
    /// </summary>
    public virtual void Paint(Color c)
    {
        sphereMaterial.DOColor(c, fadeDuration); sphereMaterial.DOColor(c, "_EmissionColor", fadeDuration);
        foreach (SpriteRenderer sprite in spriteRenderers)
        {
            sprite.DOColor(c, fadeDuration);
        }
    }

    public void ResetColor()
    {
        Paint(initColor);
    }

    /// <summary>
    /// Default wave: radius 0.75, with new random values after 0.25 s.
    /// </summary>
    public void Wave()
    {
        Wave(0.75f, 0.25f);
    }

    /// <summary>
    /// Collapses every radius to distance. After delay, RandomizeValues gives new radii, speeds
    /// and axes; a repeated call restarts the delay.
    /// </summary>
    public void Wave(float distance, float delay)
    {
        for (int i = 0; i < amount; i++)
        {
            distances[i] = distance;
        }

        CancelInvoke("WaveDelay");
        Invoke("WaveDelay", delay);
    }

    void WaveDelay()
    {
        RandomizeValues();
    }

    /// <summary>
    /// The boids are children of the container, so toggling it shows or hides the whole swarm.
    /// </summary>
    public void Enable()
    {
        isActive = true;
        parent.SetActive(true);
    }

    public void Disable()
    {
        isActive = false;
        parent.SetActive(false);
    }

    public virtual void ShockWave()
    {
        StartCoroutine(ShockWaveCoroutine());
    }

    /// <summary>
    /// Lasts two waveDuration periods. First it enlarges every boid, sets radii to half the wave
    /// distance and the capture radius to the full distance, and lays each ring flat: right rotated
    /// about up stays horizontal. After one period it fades out. After the second it fades back in,
    /// restores rotationDistance and draws new random values.
    /// </summary>
    IEnumerator ShockWaveCoroutine()
    {
        for (int j = 0; j < amount; j++)
        {
            _boids[j].localScale = Vector3.one * maxLenght;
            distances[j] = Player.Instance.boids.waveDistance / 2;
        }

        rotationDistance = Player.Instance.boids.waveDistance;

        for (int j = 0; j < rotationAxis.Length; j++)
        {
            rotationAxis[j] = Vector3.up;

			// Resetting rAxis and rDir as well means any later drift starts from these phases.
			rAxis[j] = Vector3.up; 

            rotationDirections[j] = Vector3.right;

			rDir[j] = Vector3.right; 
        }

        yield return new WaitForSeconds(Player.Instance.boids.waveDuration);
        Hide();
        yield return new WaitForSeconds(Player.Instance.boids.waveDuration);
        Show();
        rotationDistance = initRotationDistance;
        RandomizeValues();
    }

    /// <summary>
    /// Index 1 holds the lower speed after RandomizeValues; a one-boid swarm falls back to index 0.
    /// </summary>
    public Transform GetSlowestBoid
    {
        get
        {
            if (amount < 2) { return _boids[0]; }
            return _boids[1];
        }
    }

    public Transform GetFastestBoid
    {
        get
        {
            return _boids[0];
        }
    }

    /// <summary>
    /// Teleports every boid and restarts trail following from the last trail point.
    /// </summary>
    public virtual void SetPosition(Vector3 p)
    {
        foreach (Transform tr in _boids)
        {
            tr.position = p;
        }

        ResetTrail();
    }

    /// <summary>
    /// No null check here; UpdateBoids falls back to this object's transform when either one is
    /// null.
    /// </summary>
    public void SetCenter(Transform newCenter, Transform newRotationCenter)
    {
        center = newCenter;
        rotationCenter = newRotationCenter;
    }

    void OnDrawGizmos()
    {
        if (center != null)
        {
            Gizmos.color = Color.magenta;
            Gizmos.DrawWireSphere(center.position, 0.05f);
        }
    }

    /// <summary>
    /// Unregisters when the object is destroyed outright rather than deactivated through
    /// DestroyDelay.
    /// </summary>
    void OnDestroy()
    {
        if (BoidManager.Instance.boids_List.Contains(this))
        {
            BoidManager.Instance.boids_List.Remove(this);
        }
    }
}
