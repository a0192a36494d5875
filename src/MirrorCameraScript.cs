using UnityEngine;

/// <summary>
/// Camera beside a mirror (the sibling holding MirrorReflectionScript). When the mirror is about
/// to be drawn it moves to the main camera's reflection in the mirror's plane and renders.
/// </summary>
public class MirrorCameraScript : MonoBehaviour
{
    private Camera mirrorCamera;
    private Transform mirror;

    // Render calls OnWillRenderObject again for this camera; this stops the recursion.
    private static bool renderingMirror;

    private void Start()
    {
        mirrorCamera = GetComponent<Camera>();
        // Rendered on demand only.
        mirrorCamera.enabled = false;
        mirror = transform.parent.GetComponentInChildren<MirrorReflectionScript>().transform;
    }

    public void RenderMirror()
    {
        if (renderingMirror) return;

        Camera cam = Camera.main;

        // The mirror is a quad: its plane's normal is its local Z axis (the sign doesn't matter
        // for a reflection).
        Vector3 normal = mirror.forward;
        Vector3 pos = mirror.position + Reflect(cam.transform.position - mirror.position, normal);
        Vector3 forward = Reflect(cam.transform.forward, normal);
        Vector3 up = Reflect(cam.transform.up, normal);

        transform.position = pos;
        transform.rotation = Quaternion.LookRotation(forward, up);
        mirrorCamera.fieldOfView = cam.fieldOfView;

        renderingMirror = true;
        mirrorCamera.Render();
        renderingMirror = false;
    }

    static Vector3 Reflect(Vector3 v, Vector3 normal)
    {
        return v - 2f * Vector3.Dot(v, normal) * normal;
    }
}
