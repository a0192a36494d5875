/*
 * Spawns 1000 copies of the prefab at random points in a cube and gives each its own random colour
 * through a property block.
 */
using UnityEngine;

public class SimpleGPUInstancingExample : MonoBehaviour
{
    public Transform Prefab;
    public Material InstancedMaterial;

    void Awake()
    {
        InstancedMaterial.enableInstancing = true;

        float radius = 4;
        for (int i = 0; i < 1000; ++i)
        {
            // Adding radius to the y range lifts the cube so y spans 0 to 8 instead of -4 to 4.
            Transform newTransform = Instantiate(Prefab, new Vector3(Random.Range(-radius, radius), radius + Random.Range(-radius, radius), Random.Range(-radius, radius)), Quaternion.identity);
            MaterialPropertyBlock materialProperties = new MaterialPropertyBlock();
            Color randomColor = new Color(Random.Range(0.0f, 1.0f), Random.Range(0.0f, 1.0f), Random.Range(0.0f, 1.0f));
            materialProperties.SetColor("_Color", randomColor);
            newTransform.GetComponent<MeshRenderer>().SetPropertyBlock(materialProperties);
        }
    }
}
