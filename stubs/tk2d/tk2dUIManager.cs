// Stand-in for 2D Toolkit's tk2dUIManager: each frame turns mouse button 0 over a tk2dUIItem's collider into its down, up and click.
using UnityEngine;

public class tk2dUIManager : MonoBehaviour
{
	static tk2dUIManager instance;
	tk2dUIItem pressedItem;

	// Made on first use (and again after the world is reset).
	public static tk2dUIManager Instance
	{
		get
		{
			if (instance == null) instance = new GameObject("tk2dUIManager").AddComponent<tk2dUIManager>();
			return instance;
		}
	}

	// While false no tk2dUIItem raises anything.
	public bool InputEnabled { get; set; } = true;

	void Update()
	{
		if (Input.GetMouseButtonDown(0))
		{
			pressedItem = InputEnabled ? ItemUnderMouse() : null;
			if (pressedItem != null) pressedItem.Press();
		}
		if (Input.GetMouseButtonUp(0) && pressedItem != null)
		{
			var item = pressedItem;
			pressedItem = null;
			if (!InputEnabled) return;
			item.Release();
			if (item == ItemUnderMouse() && item.isActiveAndEnabled) item.Click();
		}
	}

	static tk2dUIItem ItemUnderMouse()
	{
		RaycastHit hit;
		if (!Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit)) return null;
		var item = hit.collider.GetComponent<tk2dUIItem>();
		return item != null && item.isActiveAndEnabled ? item : null;
	}
}
