/*
 * Yes/no popup entity. create loads the gameout prefab and sets the detail text, whether its
 * BoxCollider2D is enabled, and a callback; init puts the popup on the LayerMgr. Each way of
 * closing calls the callback once with true or false, removes the popup from the LayerMgr and
 * clears the callback.
 */
using UnityEngine;
using System;

public class E_GameOut : Entity
{
	public UILabel vDetail;

	public UILabel yLabel;
	public UILabel nLabel;
	public UILabel vDesc;
	public UISprite vIcon;

	public BoxCollider2D vBox;

	int linkinx = 0;

	public delegate void closeAction(bool _yes);
	private closeAction f_closeAction = null;

	public override void Update()
	{
		base.Update();
	}

	public override void init()
	{
		// base.init() is not called; the popup registers itself with the LayerMgr and sets up its
		// own layer.
		vType = define.EntityType.yes_or_no_box;
		SingletonObject<LayerMgr>.instance.push(this);
		pushGameData();
		setLayer();
	}

	public override bool onBackPressed()
	{
		// Back is handled only while the popup is active and parented, and it closes the popup as
		// a no; otherwise false lets others handle the press.
		if (gameObject.activeSelf && null != gameObject.transform.parent)
		{
			onPressExit();
			return true;
		}

		return false;
	}

	public override void pushGameData()
	{
		base.pushGameData();
	}

	public override void removeGameData()
	{
		base.removeGameData();
	}

	public override void enterLayer()
	{
		base.enterLayer();

		// Button captions are fetched by text id through sFunction.onLabelLoadText.
		yLabel.text = sFunction.onLabelLoadText(19);
		nLabel.text = sFunction.onLabelLoadText(20);
	}

	public override void outLayer()
	{
		base.outLayer();
	}

	public closeAction pf_closeAction { get { return f_closeAction; } set { f_closeAction = value; } }

	public void pressedYes()
	{
		if (null != f_closeAction)
		    f_closeAction(true);

		SingletonObject<LayerMgr>.instance.remove(this);

		f_closeAction = null;
	}

    public void pressedNo()
    {
        if (null != f_closeAction)
            f_closeAction(false);

        SingletonObject<LayerMgr>.instance.remove(this);
        SingletonObject<SoundMgr>.instance.playEffectFromUI("ButtonTouch");

        f_closeAction = null;
    }
    public void setDetail(string _Detail, int _gameoutck, int _linkidx)
    {
	 	// Only the value 1 enables the box; any other value disables it.
	 	if(_gameoutck == 1)
            vBox.enabled = true;
        else
            vBox.enabled = false;

        linkinx = _linkidx;
        vDetail.text = _Detail;
    }

    public static Entity create(int _gameoutck, string _detail, E_GameOut.closeAction _Action)
    {
       // Random.Range with ints excludes the upper bound, so the index is 1, 2 or 3.
       int kLinkIdx = UnityEngine.Random.Range(1, 4);

        GameObject obj = SingletonObject<AssetsMgr>.instance.loadPrefabResouce<GameObject>("common", string.Empty, "gameout", false);
        E_GameOut gameOut = obj.GetComponent<E_GameOut>();

        gameOut.setDetail(_detail, _gameoutck, kLinkIdx);
        gameOut.pf_closeAction = _Action;

        return gameOut;
    }

	public void onPressExit()
	{
		
        if (null != f_closeAction)
        f_closeAction(false);

        SingletonObject<LayerMgr>.instance.remove(this);
        f_closeAction = null;
	}
}
