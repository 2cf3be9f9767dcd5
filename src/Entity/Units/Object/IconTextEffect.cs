/*
 * A UI effect that pairs an icon with a label: onParser sets the icon's spriteName and the label's
 * text, and the other hooks are empty.
 */
using UnityEngine;
using sg;

public class IconTextEffect : MonoBehaviour
{
	[SerializeField]
	private UIWidget vRoot = null;
	[SerializeField]
	private UISprite vIcon = null;
	[SerializeField]
	private UILabel vText = null;

	public UIWidget root
	{
		get { return vRoot; }
	}

	public void onStart()
	{
	}

	public void onParser(string _iconCode , string _text )
	{
		vIcon .spriteName = _iconCode;
		vText .text = _text;
	}

	public void onUpdate(float _deltaTime)
	{
	}
}
