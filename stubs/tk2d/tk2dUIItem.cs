// Stand-in for 2D Toolkit's tk2dUIItem: a button on a collider; raises down, up and click, and sends its configured message on click.
using System;
using UnityEngine;

// A button's collider comes with it (a tk2dUIItem is only ever reached through one).
[RequireComponent(typeof(BoxCollider))]
public class tk2dUIItem : MonoBehaviour
{
	public GameObject sendMessageTarget;
	public string SendMessageOnClickMethodName = "";

	public event Action OnDown;
	public event Action OnUp;
	public event Action OnClick;
	public event Action<tk2dUIItem> OnDownUIItem;
	public event Action<tk2dUIItem> OnUpUIItem;
	public event Action<tk2dUIItem> OnClickUIItem;

	internal void Press()
	{
		OnDown?.Invoke();
		OnDownUIItem?.Invoke(this);
	}

	internal void Release()
	{
		OnUp?.Invoke();
		OnUpUIItem?.Invoke(this);
	}

	internal void Click()
	{
		OnClick?.Invoke();
		OnClickUIItem?.Invoke(this);
		if (sendMessageTarget != null && !string.IsNullOrEmpty(SendMessageOnClickMethodName))
			sendMessageTarget.SendMessage(SendMessageOnClickMethodName, this, SendMessageOptions.RequireReceiver);
	}
}
