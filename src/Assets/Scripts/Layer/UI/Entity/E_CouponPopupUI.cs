/*
 * Popup that checks a typed coupon code against a single coupon reward. onParser supplies the
 * reward, and enterLayer fills the title and button labels. onConfirmCoupon compares the input
 * with the reward's serial number. A match tells the save data the coupon succeeded, shows an OK
 * box with the reward's gold, closes the popup and asks the main UI to recheck its coupon state. A
 * mismatch shows an error box and closes. Every close path ends in onPressedExit, which removes
 * the entity from LayerMgr.
 */
using System;

using sg;

using UnityEngine;

public class E_CouponPopupUI : Entity
{
	//-----------------------------------------------------------------------
	// SerializeField:
	//-----------------------------------------------------------------------

	// Title
	[SerializeField]
	private UILabel vTitleText;

	// Input
	[SerializeField]
	private UIInput vInput;

	// Value
	private staticData.CouponReward vCouponReward;

	// Ok
	[SerializeField]
	private UILabel vOkLabel;

	// No
	[SerializeField]
	private UILabel vNoLabel;

	//-----------------------------------------------------------------------
	// local:
	//-----------------------------------------------------------------------
	
	// E_MainUI
	private E_MainUI	vMainUI;


	//-----------------------------------------------------------------------
	// constructor:
	//-----------------------------------------------------------------------

	public E_CouponPopupUI()
	{
	}


	//-----------------------------------------------------------------------
	// methods:
	//-----------------------------------------------------------------------

	// Virtual:
	//-----------------------------------------------------------------------

	// Entity
	//-----------------------------------------------------------------------

	public override void init()
	{
		// Unlike the other screens here, vType is assigned after base.init.
		base.init();

		// Type
		vType = define.EntityType.couponpopupui;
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

		// Labels are filled after the base entry logic.
		onStart();
	}


	public override void outLayer()
	{
		base.outLayer();

		onFinish();
	}


	public override void setLayer()
	{
		base.setLayer();
	}


	public override bool onBackPressed()
	{
		// Back closes the popup only while it is active and parented; true means the press was
		// consumed.
		if(true == gameObject.activeSelf && null != gameObject.transform.parent)
		{
			onPressedExit();

			return true;
		}

		return false;
	}


	// public
	//-----------------------------------------------------------------------

	// CouponPopupUI
	public void onPressedExit()
	{
		SingletonObject<LayerMgr>.instance.remove(this);

		SingletonObject<SoundMgr>.instance.playEffectFromUI("PopUp_Close");
	}


	public void onStart()
	{
		onStartCouponPopupUI();
		onStartOk();
		onStartNo();
	}


	public void onFinish()
	{
		onPressedExit();
	}


	/// <summary>
	/// Must run before onConfirmCoupon, which reads vCouponReward's serial number and gold.
	/// </summary>
	public void onParser(staticData.CouponReward	_couponReward)
	{
		vCouponReward = _couponReward;
	}


	public void onStartCouponPopupUI()
	{
		// Title
		vTitleText.text = global::sFunction.onLabelLoadText(68);
	}

	private void onStartOk()
	{
		// Ok
		vOkLabel.text = global::sFunction.onLabelLoadText(9);
	}


	public void onConfirmCoupon()
	{
		// value
		bool is_valid = vInput.value.Equals(vCouponReward.serialNumber);


		if(true == is_valid)
		{
			SaveInfomation	save_infomation = SingletonObject<GameDataMgr>.instance.getGameData<SaveInfomation>();

			// The save data is told the coupon succeeded before the message is shown.
			save_infomation.onCouponReward(true);


			// Text 67 is formatted with the reward's gold amount for the success box.
			E_OkBox.create
			(
				title:	string.Empty,
				desc:	global::sFunction.toString(global::sFunction.onLabelLoadText(67), vCouponReward.gold),
				ok_closeaction:	null
			);


			// The popup closes first; the main UI is then reached through the cached mainUI
			// property.
			onFinish();


			mainUI.onCheckADCoupon();
		}
		else
		{
			E_OkBox.create
			(
				title:	string.Empty,
				desc:	global::sFunction.onLabelLoadText(66),
				ok_closeaction:	null
			);


			onFinish();
		}
	}


	private void onStartNo()
	{
		// No
		vNoLabel.text = global::sFunction.onLabelLoadText(18);
	}


	public void onNoCoupon()
	{
		onFinish();
	}


	// private:
	//-----------------------------------------------------------------------

	private E_MainUI mainUI	{ get { if(null == vMainUI) { Vector<Entity>    entity_list = SingletonObject<LayerMgr>.instance.getEntityList(define.EntityType.mainui);   vMainUI = entity_list.get(0) as E_MainUI; } return vMainUI; } }
}
