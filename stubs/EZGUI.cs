// Stand-in for the EZ GUI controls the scripts use: buttons, toggle and radio buttons, sliders
// with their knob, scroll lists that clone their item prefab, sprite texts and packed sprites.
// Controls are plain components; Player.Tap/Hold/Drag call their input delegates as a finger would.
using System.Collections.Generic;
using UnityEngine;

public delegate void EZInputDelegate(ref POINTER_INFO ptr);

public struct POINTER_INFO
{
	public enum INPUT_EVENT
	{
		NO_CHANGE, PRESS, RELEASE, TAP, MOVE, MOVE_OFF, RELEASE_OFF, DRAG
	}

	public INPUT_EVENT evt;
	public UIControl targetObj;
	public RaycastHit hitInfo;
}

public interface IUIListObject
{
	GameObject gameObject { get; }
	Transform transform { get; }
}

/// <summary>
/// What every control shares: the input delegates (not copied by Instantiate, as in Unity).
/// </summary>
public abstract class UIControl : MonoBehaviour
{
	EZInputDelegate inputDelegate;

	public void AddInputDelegate(EZInputDelegate del)
	{
		inputDelegate += del;
	}

	internal virtual void OnInput(ref POINTER_INFO ptr)
	{
		if (inputDelegate != null)
		{
			inputDelegate(ref ptr);
		}
	}

	internal override Component CloneFor(GameObject g)
	{
		UIControl c = (UIControl)base.CloneFor(g);
		c.inputDelegate = null;
		return c;
	}
}

public class UIButton : UIControl
{
}

/// <summary>
/// A TAP switches StateName between "UnChecked" and "Checked" before the delegates hear it.
/// </summary>
public class UIStateToggleBtn : UIControl
{
	public string StateName = "UnChecked";

	internal override void OnInput(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			StateName = StateName == "Checked" ? "UnChecked" : "Checked";
		}
		base.OnInput(ref ptr);
	}
}

public class UIRadioBtn : UIControl
{
	public bool Value;

	internal override void OnInput(ref POINTER_INFO ptr)
	{
		Value |= ptr.evt == POINTER_INFO.INPUT_EVENT.TAP;
		base.OnInput(ref ptr);
	}
}

/// <summary>
/// Value runs from 0 to 1; the knob is the child named "&lt;slider name&gt; - Knob".
/// </summary>
public class UISlider : UIControl
{
	public float Value;

	public UIScrollKnob GetKnob()
	{
		Transform t = transform.FindChild(name + " - Knob");
		if (t == null)
		{
			return null;
		}
		UIScrollKnob knob = t.GetComponent<UIScrollKnob>();
		knob.slider = this;
		return knob;
	}
}

public class UIScrollKnob : UIControl
{
	internal UISlider slider;

	public void SetPosition(float pos)
	{
		slider.Value = pos;
	}
}

public class UIListItemContainer : MonoBehaviour, IUIListObject
{
}

/// <summary>
/// Items are copies of the prefab placed under the list.
/// </summary>
public class UIScrollList : MonoBehaviour
{
	readonly List<IUIListObject> items = new List<IUIListObject>();

	public int Count { get { return items.Count; } }

	public IUIListObject CreateItem(GameObject prefab)
	{
		GameObject g = (GameObject)Instantiate(prefab);
		g.transform.parent = transform;
		IUIListObject item = g.GetComponent<UIListItemContainer>();
		items.Add(item);
		return item;
	}

	public IUIListObject GetItem(int index)
	{
		return items[index];
	}

	public void RemoveItem(int index, bool destroy, bool doEasing = false)
	{
		IUIListObject item = items[index];
		items.RemoveAt(index);
		if (destroy)
		{
			Destroy(item.gameObject);
		}
	}

	public void ClearList(bool destroy)
	{
		while (items.Count > 0)
		{
			RemoveItem(0, destroy);
		}
	}
}

public class SpriteText : MonoBehaviour
{
	public string Text = string.Empty;
	public Color Color = Color.white;

	public string text
	{
		get { return Text; }
		set { Text = value; }
	}
}

public class PackedSprite : MonoBehaviour
{
	internal string anim;

	public void PlayAnim(string name)
	{
		anim = name;
	}
}
