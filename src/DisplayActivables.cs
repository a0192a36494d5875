/*
 * Tracks the activables near the camera view and, in joystick mode only, moves a target marker
 * between them. AddActivable and RemoveActivable keep activablesOnScreen and each activable's
 * visibleOnScreen flag in step. Each frame, Update sorts the list left to right by viewport x,
 * drops one that has left the view, picks a current one, and snaps or lerps the marker to it. The
 * left and right buttons cycle the current activable with wraparound, Submit fills it and Cancel
 * absorbs it.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class DisplayActivables : MonoBehaviour
{
	public static DisplayActivables Instance;

	public ActivableTarget activableTarget;
	public List<Activable> activablesOnScreen = new List<Activable>();
	bool targetsOnScreen;
	int previousActivableID = -1;
	Activable currentActivable;
	public float appearRange = 0.1f;

	void Awake()
	{
		Instance = this;
	}

    void Start()
    {

	}

	void Update()
	{
		if (TouchManager.GetCurrentMode() != TouchManager.Mode.Joystick)
		{
			return;
		}

		if (activablesOnScreen.Count == 0)
		{
			targetsOnScreen = false;
			activableTarget.Hide();
			return;
		}

		UpdateInput();

		// Sorting by viewport x makes left/right cycling follow on-screen order.
		activablesOnScreen.Sort(delegate (Activable a, Activable b) {
			Vector2 posA = CameraBehavior.Instance._camera.WorldToViewportPoint(a.GetTransform.position);
			Vector2 posB = CameraBehavior.Instance._camera.WorldToViewportPoint(b.GetTransform.position);
			return posA.x.CompareTo(posB.x);
		});

		//check if they're all on screen
		foreach (Activable a in activablesOnScreen)
		{
			if (!OnScreen(a.GetTransform))
			{
				// Returning right after removal stops the foreach from continuing over a modified
				// list, so at most one activable leaves per frame.
				RemoveActivable(a);

				return;
			}
		}

		// If the current activable was removed, the leftmost one becomes current, and the marker
		// waits until the next frame.
		if(!activablesOnScreen.Contains(currentActivable) && activablesOnScreen.Count > 0)
		{
			currentActivable = activablesOnScreen[0];						
			return;
		}

		activableTarget.Show();

		if (currentActivable.GetTransform != activableTarget.currentTarget)
		{
			activableTarget.currentTarget = currentActivable.GetTransform;
			// The marker glides when it was already visible and jumps into place when it was
			// hidden.
			if (targetsOnScreen)
			{
				activableTarget.UpdatePosition_Lerp();
			}
			else
			{
				activableTarget.UpdatePosition();
			}
		}

		targetsOnScreen = true;
		previousActivableID = currentActivable.id;
	}

	public void AddActivable(Activable activable)
	{
		if (activable.activated && !activable.triggerableMultipleTimes)
			return;		

		if (!OnScreen(activable.GetTransform))
			return;

		if (activablesOnScreen.Count == 0)
			currentActivable = activable;

		activable.visibleOnScreen = true;
		activablesOnScreen.Add(activable);
	}

	public bool OnScreen(Transform t)
	{		
		Vector2 pos = CameraBehavior.Instance._camera.WorldToViewportPoint(t.position);
		// appearRange widens the viewport on every side; at 0.1, x and y are accepted in (-0.1,
		// 1.1).
		return pos.x < 1 + appearRange && pos.x > -appearRange && pos.y > -appearRange && pos.y < 1 + appearRange;
	}

	public void RemoveActivable(Activable activable)
	{		
		if (!activablesOnScreen.Contains(activable))
			return;

		activable.visibleOnScreen = false;
		activablesOnScreen.Remove(activable);
	}

	void UpdateInput()
	{
		if (TouchManager.Instance.locked)
			return;

		if (Input.GetButtonDown("SwitchTarget_Left"))
		{
			int index = activablesOnScreen.IndexOf(currentActivable);
			// Stepping left from index 0 wraps to the last entry.
			if (index - 1 < 0)
				index = activablesOnScreen.Count - 1;
			else
				index--;
			currentActivable = activablesOnScreen[index];
		}
		if (Input.GetButtonDown("SwitchTarget_Right"))
		{
			int index = activablesOnScreen.IndexOf(currentActivable);
			if (index + 1 == activablesOnScreen.Count)
				index = 0;
			else
				index++;
			currentActivable = activablesOnScreen[index];
		}

		if (Input.GetButtonDown("Submit"))
		{
			currentActivable.Fill();
			Tween.Bounce(activableTarget.transform, 1.2f);
		}
		if (Input.GetButtonDown("Cancel"))
		{
			currentActivable.Absorb();
			Tween.Bounce(activableTarget.transform, 0.8f);
		}
	}
}
