/*
 * An activable whose activation, after the base behavior, hides openGroup.
 */
using UnityEngine;
using DG.Tweening;

public class Door : Activable
{
	public GameObject openGroup;

	public override void Activate()
	{
		base.Activate();

		openGroup.SetActive(false);

	}
}
