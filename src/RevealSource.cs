using UnityEngine;

/// <summary>
/// Source of the reveal effect. Fountain and PlayerReveal scale it and set these flags.
/// </summary>
public class RevealSource : MonoBehaviour
{
    // True while its scale tween runs.
    public bool growing;
    // True while it follows the player, false while it stays in place.
    public bool mobile;
}
