using UnityEngine;

public class PositionSwitcher_Platform : PositionSwitcher
{
    public LayerMask layerMask;

    public override void Start()
    {
        base.Start();
    }

    public override void Update()
    {
        base.Update();
    }
    public override void Activate()
    {
        base.Activate();
    }

    public override void Fill()
    {
        if (PlayerOnIt()) return;
        base.Fill();
    }

    public override void Absorb()
    {
        if (PlayerOnIt()) return;
        base.Absorb();
        Debug.Log("ouooiou");
    }

    public override void UpdateTransform()
    {
        LightSource.Instance.SetOnPlayer();
        base.UpdateTransform();
    }

    bool PlayerOnIt()
    {
        RaycastHit hit;

        // Casts down from just above the player; if the player stands on this block it refuses
        // the gem, before any gem moves, and shows a notice.
        if (Physics.Raycast(Player.Instance.GetTransform.position + Vector3.up * 1, Vector3.down, out hit, 2, layerMask))
        {
            if(hit.collider.gameObject == this.gameObject)
            {
                PopupInfo.Instance.Display(LanguageManager.Instance.GetContent("_ingame_samePlatform"), this.transform, 1);
                return true;
            }
        }
        return false;
    }
}
