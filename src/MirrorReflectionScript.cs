/*
 * Each time this object is about to be rendered, asks the MirrorCameraScript found under its
 * parent to render the mirror image.
 */
using UnityEngine;

public class MirrorReflectionScript : MonoBehaviour {

    private MirrorCameraScript childScript;
	// Use this for initialization
	void Start () {
        childScript = gameObject.transform.parent.gameObject.GetComponentInChildren<MirrorCameraScript>();
        if (childScript == null)
        {
            Debug.LogError("Child script (MirrorCameraScript) should be in sibling object");
        }
	}
	
	void OnWillRenderObject()
    {
        childScript.RenderMirror();
    }
}
