// Stand-in for the UI kit's components that the scripts use: a label's text, a tween's direction,
// and the UI camera that takes clicks.

using UnityEngine;

public class UILabel : Behaviour
{
	public string text = "";
}

public class UITweener : Behaviour
{
	public bool played_forward;
	public void PlayForward() { played_forward = true; }
	public void PlayReverse() { played_forward = false; }
}

public class UICamera : Behaviour
{
}
