/*
 * When the player enters the trigger, asks SoundManager to switch to music targetIndex, passing
 * fadeOther along. With triggeredOnce set, later entries do nothing.
 */
using UnityEngine;

public class MusicTrigger : MonoBehaviour
{
    public int targetIndex;
    bool triggered;

    public bool triggeredOnce = true;

    public bool fadeOther = false;

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == Tags.Player)
        {
            if (!triggered)
            {
                SoundManager.Instance.ChangeMusicIndex(targetIndex,fadeOther);

                // Without triggeredOnce, triggered stays false, so every entry sends the change
                // again.
                if (triggeredOnce)
                {
                    triggered = true;
                }
            }
        }
    }
}
