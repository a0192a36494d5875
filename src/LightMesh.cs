/*
 * Builds a four-vertex light strip cast from origin_Transform past the current puzzle's light
 * blocker, and feeds the shader the values that reveal it. While enabled, UpdateAnchors sweeps two
 * rays each frame around the blocker's edges. For each ray it writes a near point and a point
 * meshLenght beyond it into vertices, and UpdateMesh copies these into the mesh. Subclasses call
 * the per-frame grow and shrink steps that follow ShowShadow and HideShadow.
 */
using DG.Tweening;
using UnityEngine;

public class LightMesh : MonoBehaviour
{
    public LayerMask layerMask;

    public float anglePerIteration = 1f;

    public float rayAngle = 0f;

    public Vector3[] vertices = new Vector3[4];

    public MeshFilter meshFilter;

    public Renderer targetRenderer;

    public Transform[] anchors;

    private bool[] foundPoint = new bool[2];

    public float shaderBuffer = 3f;

    public float lightDecal = 1f;

    public bool rotationRelativeToBlocker;
    public float meshLenght = 20f;

    public float shaderDistance = 0f;

    public bool snapToPlayersHeight = true;

    Vector2[] uvs = new Vector2[4];

    public float maxTime = 3f;

    public Transform origin_Transform;

    private float timer = 0f;

    public Vector3[] bufferVectors;
    public Vector3[] bufferBackVectors;

    public Transform anchorGroup;

    bool gettingAnchors = false;

    public float shader_GrowSpeed = 1f;

    public float shader_DematSpeed = 1f;

    bool foundBothPoints = false;

    private float[] deltaAngles = new float[2];

    private Vector3[] previousDirs = new Vector3[2];

    protected bool hiding = false;
    protected bool showing = false;

    public float angleToTurn = 1f;

    public float meshSpeed = 10f;

    public float getHeightDecal = .5f;

    public float maxSpeedTimer = 5f;

    public float speedMultiplier = 2f;

    /// <summary>
    /// Per-anchor ramp that scales how fast the anchor turns. It resets to 0.01 when the ray
    /// switches between hit and miss, then rises by deltaTime up to maxSpeedTimer.
    /// </summary>
    private float[] speedTimers = new float[2];

    public virtual void Update()
    {
        if (gettingAnchors)
        {
            UpdateAnchors();
        }
    }

    public void Enable()
    {
        // UpdateAnchors reads the current puzzle trigger every frame, so one must be set while
        // enabled.
        gettingAnchors = true;

        anchorGroup.position = origin_Transform.position;
        anchorGroup.forward = origin_Transform.forward;
    }

    public void Disable()
    {
        gettingAnchors = false;
    }

    public void ShowShadow_Update()
    {
        UpdateShaderDistance(shaderDistance);

        shaderDistance += shader_GrowSpeed * Time.deltaTime;
        // Grows the reveal distance by shader_GrowSpeed per second until timer passes maxTime:
        // starting at 10 with speed 1 and maxTime 3, growth stops near 13.
        if (timer > maxTime)
        {
            showing = false;
        }

        timer += Time.deltaTime;
    }

    public void HideShadow_Update()
    {
        UpdateShaderDistance(shaderDistance);

        shaderDistance -= shader_DematSpeed * Time.deltaTime;
        shaderDistance = Mathf.Clamp(shaderDistance, 0f, 50f);
        // Counts timer down from where showing left it, so hiding lasts about as long as showing
        // did; the distance stays within 0 to 50.
        if (timer <= 0f)
        {
            hiding = false;
        }

        timer -= Time.deltaTime;
    }

    public virtual void UpdateMesh()
    {
        meshFilter.mesh.SetVertices(vertices);

        for (int i = 0; i < 4; i++)
        {
            // UVs take the x and z of each vertex, which come from world-space ray points, so the
            // texture is mapped in world xz.
            uvs[i] = new Vector2(vertices[i].x, vertices[i].z);
        }

        meshFilter.mesh.uv = uvs;
        meshFilter.mesh.RecalculateBounds();
    }

    public void UpdateAnchors()
    {
        RaycastHit hit;

        Vector3 start = origin_Transform.position;
        // Rays start at the origin's horizontal position but at the player's height plus
        // lightDecal, and the group faces the blocker at that same height.
        start.y = Player.Instance.GetTransform.position.y + lightDecal;

        Vector3 end = LightPuzzleTrigger.currentLightPuzzleTrigger.lightBlocker.position;
        end.y = start.y;

        anchorGroup.position = start;

        anchorGroup.LookAt(end, LightPuzzleTrigger.currentLightPuzzleTrigger.lightBlocker.up);

        Vector3 dirToRot = Vector3.up * anglePerIteration * Time.deltaTime;

        int vertexIndex = 0;

        for (int i = 0; i < 2; i++)
        {
            Transform anchor = anchors[i];
            anchor.position = start;

            // A hit turns the anchor one way and a miss turns it back, so each ray settles around
            // the blocker's edge. Each step is anglePerIteration x deltaTime x speedTimer x
            // speedMultiplier, for example 1 x 0.02 x 5 x 2 = 0.2 degrees.
            if (Physics.Raycast(start, anchor.forward, out hit, meshLenght + 20, layerMask))
            {
                anchor.Rotate(dirToRot * speedTimers[i] * speedMultiplier, Space.Self);

                vertices[vertexIndex] = hit.point;
                vertices[vertexIndex + 1] = hit.point + anchor.forward * meshLenght;

                if (!foundPoint[i])
                {
                    foundPoint[i] = true;
                    targetRenderer.enabled = true;
                    speedTimers[i] = .01f;
                }
                else
                {
                    if (speedTimers[i] < maxSpeedTimer)
                    {
                        speedTimers[i] += Time.deltaTime;
                    }
                }
            }
            else
            {
                anchor.Rotate(-dirToRot * speedTimers[i] * speedMultiplier, Space.Self);
                // On a miss, the near vertex keeps its previous distance from the start point
                // along the new direction.
                float dist = Vector3.Distance(anchor.position, vertices[vertexIndex]);

                vertices[vertexIndex] = anchor.position + anchor.forward * dist;

                vertices[vertexIndex + 1] = vertices[vertexIndex] + anchor.forward * meshLenght;

                if (!foundPoint[i])
                {
                    if (speedTimers[i] < maxSpeedTimer)
                    {
                        targetRenderer.enabled = true;
                        speedTimers[i] += Time.deltaTime;
                    }
                    else
                    {
                        targetRenderer.enabled = false;
                    }
                } else
                {
                    speedTimers[i] = .01f;
                    foundPoint[i] = false;
                }

            }

            vertexIndex += 2;

            // Flipping the step makes the second anchor sweep opposite to the first; its vertices
            // fill slots 2 and 3.
            dirToRot *= -1;
        }
    }


    public virtual void ShowShadow()
    {
        if (LightPuzzleTrigger.currentLightPuzzleTrigger == null)
        {
            return;
        }

        UpdateMesh();

        UpdatePlayerPos();

        // The reveal starts just past the blocker, at shaderBuffer plus the blocker's distance
        // from the origin, e.g. 3 + 7 = 10.
        shaderDistance = shaderBuffer + Vector3.Distance(LightPuzzleTrigger.currentLightPuzzleTrigger.lightBlocker.position, origin_Transform.position);
        timer = 0f;

        UpdateShaderDistance(shaderDistance);

        showing = true;
        hiding = false;
    }

    public virtual void HideShadow()
    {
        hiding = true;
    }

    public void UpdateShaderDistance(float distance)
    {
        targetRenderer.material.SetFloat("_Progression", distance);
    }

    public void UpdatePlayerPos()
    {
        targetRenderer.material.SetVector("_PlayerPos", origin_Transform.position);
    }

    private void OnDrawGizmos()
    {
        int i = 0;
        foreach (var anchor in anchors)
        {
            Gizmos.color = Color.white;
            Gizmos.DrawRay(anchor.position, anchor.forward);
            Gizmos.color = Color.blue;
            // bufferVectors needs an entry for every anchor.
            Gizmos.DrawRay(anchor.position, anchor.TransformVector(bufferVectors[i]));
            i++;
        }
    }



}
