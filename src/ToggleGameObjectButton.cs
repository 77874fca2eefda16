/*
 * Each click plays the base click sound, then flips the target object's active state.
 */
using UnityEngine;

public class ToggleGameObjectButton : BasicButtonFunctionality {

	[SerializeField]
	private GameObject toToggleGameObject;
	protected bool toggle = false;
	
	public override void Click ()
	{
        base.Click();
		toToggleGameObject.SetActive(toggle = !toggle);
	}
}
