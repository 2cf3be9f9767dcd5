/*
 * A UI icon effect whose only work is setting the icon's spriteName in onParser; the other hooks
 * are empty.
 */
using UnityEngine;
using sg;

public class IconEffect : MonoBehaviour
{
	[SerializeField]
	private UIWidget vRoot = null;
	[SerializeField]
	private UISprite vIcon = null;

	public UIWidget root
	{
		get { return vRoot; }
	}

	public void onStart()
	{
	}

	public void onParser(string _iconCode )
	{
		vIcon .spriteName = _iconCode;
	}

	public void onUpdate(float _deltaTime)
	{
	}
}
