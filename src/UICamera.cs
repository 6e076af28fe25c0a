/*
 * Saves itself as the static instance before the base Awake runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class UICamera : CCamera
{
	public static UICamera instance;
	protected override void Awake()
	{
		instance = this;
		base.Awake();
	}

}
