/*
 * Shows a pooled pickup popup for gold, cash, a material or an icon above a unit and fades it out
 * over three seconds. Each create function pops an instance from the "ingame"/"geteffect" pool. It
 * then calls one onParser variant, which activates only the matching effect object, fills it,
 * stores its root widget and moves it above the unit, and pushes the instance to LayerMgr. On
 * entering a layer, onStart resets alpha and starts the timer. Each update advances the timer and
 * fades the widget, and when the timer fires, onFinish removes the instance; outLayer returns it
 * to the pool.
 */
using UnityEngine;
using System;

using sg;
using staticData;
using define;
using utillity;

public class E_GetEffect : Entity
{
	private E_Unit vUnit;

	[SerializeField]
	private IconTextEffect vGoldEffect;
	[SerializeField]
	private IconTextEffect vCashEffect;
	[SerializeField]
	private IconTextEffect vMaterialEffect;
	[SerializeField]
	private IconEffect vIconEffect;

	/// <summary>
	/// Root widget of the active effect, set by every parser; onStart needs it to be non-null.
	/// </summary>
	private UIWidget vCurrnet = null;
	/// <summary>
	/// One timer per instance, restarted by each onStart, so a reused popup fades from the start
	/// again.
	/// </summary>
	private Timer vTimer = new Timer();

	public E_GetEffect()
	{
	}

	public override void init()
	{
		vType = EntityType.geteffect;
		base.init();

		useLayer = false;
	}

	public override void destroy()
	{
		base.destroy();
	}

	public override void enterLayer()
	{
		base.enterLayer();

		onStart();
	}

	public override void outLayer()
	{
		base.outLayer();

		E_GameResourceMgr.gGameResourceMgr.push("ingame", "geteffect", this);
	}

	public override void pushGameData()
	{
		base.pushGameData();
	}

	public override void removeGameData()
	{
		base.removeGameData();
	}

	public override void onUpdateFromLayer()
	{
		base.onUpdateFromLayer();

		onUpdate(@global.sFunction.worldTime);
	}

	public override void onLateUpdateFromLayer()
	{
		base.onLateUpdateFromLayer();
	}

	public void onStart()
	{
		vCurrnet.alpha = 1.0f;
		// After three seconds the timer calls onFinish, which removes the popup from the layer.
		vTimer.onStartTimer(3.0f, onFinish);
	}

	// 파서
	public void onParserGold(E_Unit _unit, UInt64 _value)
	{
		vUnit = _unit;

		vGoldEffect.gameObject.SetActive(true);
		vCashEffect.gameObject.SetActive(false);
		vMaterialEffect.gameObject.SetActive(false);
		vIconEffect.gameObject.SetActive(false);

		// Passes a fixed icon code and the amount formatted by moneyToString.
		vGoldEffect.onParser("00008", @global.sFunction.moneyToString(_value));

		vCurrnet = vGoldEffect.root;

		Bounds bounds = vUnit.rendererBounds;
		Vector3 pos = vUnit.transform.position;
		// Lifts the popup by the unit's renderer height; a unit at (2,0,0) with bounds 1.5 tall
		// puts it at (2,1.5,0).
		transform.position = pos + @global.sFunction.toVector3(0.0f, bounds.size.y, 0.0f);
	}

	public void onParserCash(E_Unit _unit, UInt64 _value)
	{
		vUnit = _unit;

		vGoldEffect.gameObject.SetActive(false);
		vCashEffect.gameObject.SetActive(true);
		vMaterialEffect.gameObject.SetActive(false);
		vIconEffect.gameObject.SetActive(false);

		vCashEffect.onParser("00009", @global.sFunction.moneyToString(_value));

		vCurrnet = vCashEffect.root;

		Bounds bounds = vUnit.rendererBounds;
		Vector3 pos = vUnit.transform.position;
		transform.position = pos + @global.sFunction.toVector3(0.0f, bounds.size.y, 0.0f);
	}

	public void onParserMaterial(E_Unit _unit, materialType _materialType, UInt64 _value)
	{
		vUnit = _unit;

		vGoldEffect.gameObject.SetActive(false);
		vCashEffect.gameObject.SetActive(false);
		vMaterialEffect.gameObject.SetActive(true);
		vIconEffect.gameObject.SetActive(false);

		// The icon comes from the material type rather than a fixed code.
		vMaterialEffect.onParser(_materialType.icon, @global.sFunction.moneyToString(_value));

		vCurrnet = vMaterialEffect.root;

		Bounds bounds = vUnit.rendererBounds;
		Vector3 pos = vUnit.transform.position;
		transform.position = pos + @global.sFunction.toVector3(0.0f, bounds.size.y, 0.0f);
	}

	public void onParserIcon(E_Unit _unit, string _code)
	{
		vUnit = _unit;

		vGoldEffect.gameObject.SetActive(false);
		vCashEffect.gameObject.SetActive(false);
		vMaterialEffect.gameObject.SetActive(false);
		vIconEffect.gameObject.SetActive(true);

		vIconEffect.onParser(_code);

		vCurrnet = vIconEffect.root;

		Bounds bounds = vUnit.rendererBounds;
		Vector3 pos = vUnit.transform.position;
		transform.position = pos + @global.sFunction.toVector3(0.0f, bounds.size.y, 0.0f);
	}

	public void onFinish()
	{
		// Drops the unit reference and turns off layer use before removal, so a pooled instance
		// holds no unit.
		vUnit = null;

		useLayer = false;
		SingletonObject<LayerMgr>.instance.remove(this);
	}

	public void onUpdate(float _deltaTime)
	{
		vTimer.updateTimer(_deltaTime);

		// Alpha is one minus the timer's percent, so a percent of 0.25 gives an alpha of 0.75.
		float per = vTimer.getPercent();

		if (null != vCurrnet)
		{
			vCurrnet.alpha = 1.0f - per;
		}
	}

	// ------------------------------------------------------------------------

	public static E_GetEffect createGold(E_Unit _unit, UInt64 _value)
	{
		E_GetEffect get = E_GameResourceMgr.gGameResourceMgr.pop<E_GetEffect>("ingame", "geteffect");
		if (null != get)
		{
			get.onParserGold(_unit, _value);
			// Set after the parser has placed the popup and before it is pushed to the layer.
			get.p_isLockTransform = true;

			SingletonObject<LayerMgr>.instance.push(get);
		}

		return get;
	}

	public static E_GetEffect createCash(E_Unit _unit, UInt64 _value)
	{
		E_GetEffect get = E_GameResourceMgr.gGameResourceMgr.pop<E_GetEffect>("ingame", "geteffect");
		if (null != get)
		{
			get.onParserCash(_unit, _value);
			get.p_isLockTransform = true;

			SingletonObject<LayerMgr>.instance.push(get);
		}

		return get;
	}

	public static E_GetEffect createMaterial(E_Unit _unit, materialType _materialType, UInt64 _value)
	{
		E_GetEffect get = E_GameResourceMgr.gGameResourceMgr.pop<E_GetEffect>("ingame", "geteffect");
		if (null != get)
		{
			get.onParserMaterial(_unit, _materialType, _value);
			get.p_isLockTransform = true;

			SingletonObject<LayerMgr>.instance.push(get);
		}

		return get;
	}

	public static E_GetEffect createIcon(E_Unit _unit, string _code)
	{
		E_GetEffect get = E_GameResourceMgr.gGameResourceMgr.pop<E_GetEffect>("ingame", "geteffect");
		if (null != get)
		{
			get.onParserIcon(_unit, _code);
			get.p_isLockTransform = true;

			SingletonObject<LayerMgr>.instance.push(get);
		}

		return get;
	}
}
