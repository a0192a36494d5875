using UnityEngine;
using UnityEngine.Sprites;

[ExecuteInEditMode()]
public class SpriteMaskController : MonoBehaviour 
{
    private SpriteRenderer m_spriteRenderer;
    private Vector4 m_uvs;

    void OnEnable()
    {
        m_spriteRenderer = GetComponent<SpriteRenderer>();
        // This runs in edit mode too, whenever the object is enabled.
        m_uvs = DataUtility.GetInnerUV(m_spriteRenderer.sprite);
        
        //Uses a custom placeholder to avoid material property string creation everyframe; all sprites should use same uvs,
        //so can utilise the shared material
        m_spriteRenderer.sharedMaterial.SetVector("_CustomUVS", m_uvs);
    }
}
