/*
 * A floor tile that flips when a player or the mirror player walks into its trigger. In Start it
 * is given a random offset and quarter-turn from the StepManager settings, and a tile marked
 * flipOnStart flips at once. When the entering object carries a Player component, Check judges the
 * step against the MirrorGrid, either by isCorrect or by the grid's ordered correctSteps list,
 * then tints the tile and may call Fail or Win. Flipping disables the tile's collider, may move
 * the mirror player on, and reports lineID through StepManager.FlipStep. The grid's onWrongStep
 * event locks every tile and schedules Reset, which turns it back after five seconds.
 */
using UnityEngine;
using DG.Tweening;

public class Step : MonoBehaviour {

    bool canBeTriggered = true;

    [Header("Durée du retournement")]
    public float flipTime = 0.7f;

    [Header("Le mirroir est terminé quand le joueur retourne cette dalle")]
    public bool winningTile;
    public Transform flipTransform;
    public Transform meshTransform;
    public int lineID;

    [Header("L'alter ego bouge quand cette dalle est retournée ?")]
    public bool changeMirrorPos;

    [Header("Le joueur peut-il marcher sur cette dalle sans briser l'order ?")]
    public bool optional;

    [Header("Révélé dès le début ?")]
    public bool flipOnStart;
    public bool walkable = true;
    public GameObject walkableColliderObject;

    public bool isCorrect;

    [Header("Pas touche")]
    public MeshRenderer meshRenderer;
    MirrorGrid mirrorGrid;

    private void Start()
    {
        mirrorGrid = GetComponentInParent<MirrorGrid>();
        // Every tile in the grid subscribes, so one wrong step locks and resets all of them, not
        // just the tile stepped on.
        mirrorGrid.onWrongStep += HandleOnWrongStep;

        Vector3 randomDecal = StepManager.Instance.randomDecal;
        float x = Random.Range(-randomDecal.x, randomDecal.x);
        float y = Random.Range(-randomDecal.y, randomDecal.y);
        float z = Random.Range(-randomDecal.z, randomDecal.z);
        // Each axis ranges over plus or minus randomDecal; with randomDecal (0.1, 0, 0.1), x and z
        // fall in [-0.1, 0.1] and y stays 0.
        flipTransform.Translate(new Vector3(x, y, z), Space.Self);

        // The integer Random.Range excludes its maximum, so this yields 0 to 3, giving 0, 90, 180
        // or 270 degrees.
        int RandomAngleSide = Random.Range(0, 4);
        meshTransform.Rotate(Vector3.up * 90 * RandomAngleSide, Space.Self);

        if (flipOnStart)
        {
            ChangeEmission(StepManager.Instance.visibleOnStart);
            Flip();
        }

        if(!walkable)
        {
            walkableColliderObject.SetActive(false);
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if ( other.tag == Tags.Player || other.tag == "MirrorPlayer" )
        {
            if (mirrorGrid.won)
                return;

            if (!canBeTriggered)
                return;

            // Only an object with a Player component is judged; the mirror player flips the tile
            // without a check.
            if (other.GetComponentInChildren<Player>() != null)
            {
                Check();
            }

            Flip();

        }
    }

    void Flip()
    {
        flipTransform.DORotate(StepManager.Instance.rotationAxis * 180, flipTime).SetEase(Ease.OutBounce);
        // With the collider off the tile cannot trigger again until Reset turns it back on.
        GetComponentInChildren<BoxCollider>().enabled = false;

        if(changeMirrorPos)
        {
            mirrorGrid.mirrorPlayer.NextWayPoint();
        }

        if(!flipOnStart)
        {
            StepManager.Instance.PlaySound();
        }

        StepManager.Instance.FlipStep(lineID);
    }

    void Check()
    {
        if (optional)
        {
            ChangeEmission(StepManager.Instance.optinalColor);
            return;
        }

        bool result = isCorrect;
        if (mirrorGrid.followListOrder)
        {
            // For example, with currentStepIndex 2 only correctSteps[2] passes, and passing moves
            // the index to 3.
            result = mirrorGrid.correctSteps.Count > 0 && mirrorGrid.correctSteps[mirrorGrid.currentStepIndex] == this;
        }

        if (result)
        {
            mirrorGrid.currentStepIndex++;

            // With preventDeath the tile shows white or red feedback, and Fail is never called.
            if (mirrorGrid.preventDeath)
            {
                ChangeEmission(Color.white);
            }
            else
            {
                ChangeEmission(StepManager.Instance.correctColor);
            }
        }
        else
        {
            if (mirrorGrid.preventDeath)
            {
                ChangeEmission(Color.red);
            }
            else
            {
                ChangeEmission(StepManager.Instance.wrongColor);
                mirrorGrid.Fail();
            }

        }

        // This runs after either result, so a winning tile calls Win even on a wrong step.
        if(winningTile)
        {
            mirrorGrid.Win();
        }

    }

    void ChangeEmission ( Color c )
    {
        // Reading material gives this renderer its own instance, so only this tile's emission
        // changes.
        meshRenderer.material.SetColor("_EmissionColor", c);
    }

    void HandleOnWrongStep ()
    {
        canBeTriggered = false;
        // Reset is called by name five seconds later.
        Invoke("Reset", 5);
    }

    void Reset ()
    {
        // A tile flipped on start stays flipped and stays locked.
        if (flipOnStart)
            return;

        canBeTriggered = true;
        flipTransform.DOLocalRotate(Vector3.zero, flipTime).SetEase(Ease.OutBounce);
        GetComponentInChildren<BoxCollider>().enabled = true;
    }

    private void OnDrawGizmos()
    {
        if(isCorrect)
        {
            Gizmos.color = Color.green;
            Gizmos.DrawWireSphere(transform.position, 0.15f);
        }

        if(winningTile)
        {
            Gizmos.color = Color.green;
            Gizmos.DrawWireSphere(transform.position + new Vector3(0, 1, 0), 0.5f);
        }

        if (optional)
        {
            Gizmos.color = Color.blue;
            Gizmos.DrawWireSphere(transform.position, 0.2f);
        }

        if (changeMirrorPos)
        {
            Gizmos.color = Color.magenta;
            Gizmos.DrawWireSphere(transform.position + new Vector3(0, 0.5f, 0), 0.35f);
        }

        if(!walkable)
        {
            Gizmos.color = Color.yellow;
            Gizmos.DrawWireCube(transform.position + new Vector3(0, 0.1f, 0), Vector3.one * 0.2f);
        }

    }

}
