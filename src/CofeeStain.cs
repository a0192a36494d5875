using UnityEngine;

/// <summary>
/// Only holds objetToDisappear; it has no behaviour of its own.
/// </summary>
public class CofeeStain : MonoBehaviour
{
    public GameObject objetToDisappear;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
