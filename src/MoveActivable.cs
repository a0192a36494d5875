/*
 * Tweens this object to a given anchor's position, rotation and scale, each only if its flag is
 * set, all over tweenDuration. The two anchors for a correct and a wrong color are drawn as unit
 * cubes in the editor.
 */
using UnityEngine;
using DG.Tweening;

public class MoveActivable : MonoBehaviour
{
    [Header("La position quand la couleur match")]
    public Transform anchor_Correct;
    [Header("La position quand la couleur ne match pas")]
    public Transform anchor_Wrong;

    [Header("Le temps de déplacement de l'objet")]
    public float tweenDuration = 0.7f;

    [Header("Change la position ?")]
    public bool changePosition;
    [Header("Change la rotation ?")]
    public bool changeRotation;
    [Header("Change la taille ?")]
    public bool changeScale;

    public bool canBeTriggered = false;

	void Start () {

	}
	
	void Update () {
		
	}

    /// <summary>
    /// The caller chooses the anchor. The enabled tweens start together and end together. Scale is
    /// taken from the anchor's localScale, not its world scale.
    /// </summary>
    public void Move(Transform anchor)
    {
        if (changePosition)
        {
            transform.DOMove(anchor.position, tweenDuration);
        }

        if (changeRotation)
        {
            transform.DORotateQuaternion(anchor.rotation, tweenDuration);
        }

        if (changeScale)
        {
            transform.DOScale(anchor.localScale, tweenDuration);
        }
    }

    void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        // Setting the gizmo matrix to the anchor's localToWorldMatrix lets a unit cube at the
        // origin show the anchor's position, rotation and scale.
        Gizmos.matrix = anchor_Wrong.localToWorldMatrix;
        Gizmos.DrawWireCube(Vector3.zero, Vector3.one);



        Gizmos.color = Color.green;
        Gizmos.matrix = anchor_Correct.localToWorldMatrix;
        Gizmos.DrawWireCube(Vector3.zero, Vector3.one);
    }
}
