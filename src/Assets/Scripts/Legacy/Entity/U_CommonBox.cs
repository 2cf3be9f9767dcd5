/*
 * Four popup entities: a gold purchase panel, a one-button message box, a three-choice box and a
 * yes/no box. Each one's init sets its vType, pushes itself onto the LayerMgr stack, then calls
 * pushGameData and setLayer. The static create methods load a prefab from the "common" group, fill
 * its labels and store a caller callback. A button press runs that callback at most once, clears
 * it and removes the box through LayerMgr. On the purchase panel, a press goes through
 * requestBuyProductInfo, then requestConsuming, and finally adds gold to SaveInfomation and saves
 * it.
 */
using UnityEngine;
using System;

public class E_InApp : Entity
{
	public UILabel vCloseLabel;
	public UILabel vPayLabel1;
	public UILabel vPayLabel2;
	public UILabel vPayLabel3;
	public UILabel vGoldLabel1;
	public UILabel vGoldLabel2;
	public UILabel vGoldLabel3;

	public E_InApp() : base(){
	}


	public override void Update(){
		base.Update();
	}
	public override void init(){
		vType = define.EntityType.inappui;

		// The box registers with LayerMgr before pushGameData and setLayer run; the other three
		// boxes repeat this order.
		SingletonObject<LayerMgr>.instance.push(this);

		pushGameData();
		setLayer();
	}
	public override void pushGameData(){
		base.pushGameData();
	}
	public override void removeGameData(){
		base.removeGameData();
	}
	public override void enterLayer(){
		// Labels are filled before base.enterLayer runs, so the texts are set each time the panel
		// enters its layer.
		onParser();
		base.enterLayer();
	}


	public override void outLayer(){
		base.outLayer();
	}
	void onParser(){
		vCloseLabel.text = global.sFunction.onLabelLoadText(18);
		vPayLabel1.text = "¥100";
		vPayLabel2.text = "¥300";
		vPayLabel3.text = "¥500";
	}

	public override bool onBackPressed(){
		// The back key is handled only while the box is active and still parented. Returning true
		// reports the key as consumed; false leaves it for other handlers.
		if(this.gameObject.activeSelf == true && null != gameObject.transform.parent){
			onPressExit();
			return true;
		}
		return false;
	}
	public void onPressExit(){
		LayerMgr.instance.remove(this);
		SoundMgr.instance.playEffectFromUI("PopUp_Close");
	}

	public void onPressButton1(){
		// Buttons 1 to 3 map to products gInApp_03, gInApp_04 and gInApp_05. All of them share the
		// same two-stage callback chain.
		InApp.InAppMgr.requestBuyProductInfo(InApp.InAppMgr.gInApp_03,onReciveInapp);
	}
	public void onPressButton2(){
		InApp.InAppMgr.requestBuyProductInfo(InApp.InAppMgr.gInApp_04,onReciveInapp);
	}
	public void onPressButton3(){
		InApp.InAppMgr.requestBuyProductInfo(InApp.InAppMgr.gInApp_05,onReciveInapp);
	}

	private void onReciveInapp(InApp.ProductInfo _productInfo,object _value){
		// A null product info ends the flow with no consume request. Otherwise _value is passed on
		// unchanged to requestConsuming.
		if(null != _productInfo){
			InApp.InAppMgr.requestConsuming(_value,_productInfo,onReciveInappConsuming);
		}
	}
	private void onReciveInappConsuming(InApp.ProductInfo _productInfo,object _value){
		if(null != _productInfo){
			// Gold is credited only after the consume callback returns product info. Matching is
			// by product id, for example gInApp_04 with gold at 100 gives 2100; 03 adds 500 and 05
			// adds 3500.
			SaveInfomation _saveInfo = SingletonObject<GameDataMgr>.instance.getGameData<SaveInfomation>(define.GameDataType.SaveInfomation);

			if(InApp.InAppMgr.gInApp_03.Equals(_productInfo.vProductId)){
				_saveInfo.gold += 500;
			}
			if(InApp.InAppMgr.gInApp_04.Equals(_productInfo.vProductId)){
				_saveInfo.gold += 2000;
			}
			if(InApp.InAppMgr.gInApp_05.Equals(_productInfo.vProductId)){
				_saveInfo.gold += 3500;
			}

			// The save runs once after the checks, even when the id matches none of the three
			// products.
			_saveInfo.onSave();
		}
	}

}

public class E_OkBox : Entity
{
	public delegate void closeAction();
	
	public UILabel vTitle;
	public UILabel vDetail;
	public UILabel vOkLabel;

	/// <summary>
	/// The caller's callback is set through pf_closeAction or create. It is cleared after the first
	/// close so that a later press or back key does not run it again.
	/// </summary>
	private closeAction f_closeAction;

	public E_OkBox() : base(){
	}

	public override void Update(){
		base.Update();
	}
	public override void init(){
		vType = define.EntityType.okbox;
		
		SingletonObject<LayerMgr>.instance.push(this);
		
		pushGameData();
		setLayer();
	}
	public override void pushGameData(){
		base.pushGameData();
	}
	public override void removeGameData(){
		base.removeGameData();
	}
	public override void enterLayer(){
		base.enterLayer();
		
	}


	public override void outLayer(){
		base.outLayer();
	}
	public closeAction pf_closeAction{
		get{
			return f_closeAction;
		}
		set{
			f_closeAction = value;
		}
	}

	public void pressedClose(){
		// The callback runs before the box is hidden and removed, so it executes while the box is
		// still on the LayerMgr stack.
		if(null != f_closeAction){
			f_closeAction();
		}
		
		gameObject.SetActive(false);
		LayerMgr.instance.remove(this);
		f_closeAction = null;
		
		SoundMgr.instance.playEffectFromUI("ButtonTouch");
	}
	public override bool onBackPressed(){
		if(this.gameObject.activeSelf == true && null != gameObject.transform.parent){
			onPressExit();
			return true;
		}
		return false;
	}
	/// take function

	public void setTitle(string _Title){
		vOkLabel.text = global.sFunction.onLabelLoadText(9);
		vTitle.text = _Title;
	}
	public void setDetail(string _Detail){
		vDetail.text = _Detail;
	}


	public static void create(string title,string desc,closeAction ok_closeaction = null){
		// The prefab is loaded from the "common" group by the name "okbox". If loading returns
		// null, the method exits without showing anything or keeping the callback.
		GameObject obj = SingletonObject<AssetsMgr>.instance.loadPrefabResouce<GameObject>("common","","okbox");
		
		if(null == obj){
			return;
		}


		E_OkBox _okBox = obj.GetComponent<E_OkBox>();
		// setTitle also loads the OK button text from label id 9 each time it is called.
		_okBox.setTitle(title);
		_okBox.setDetail(desc);
		_okBox.pf_closeAction = ok_closeaction;
	}

	/// <summary>
	/// Closing through the back key runs the same callback as the OK button but skips
	/// SetActive(false) and the button sound.
	/// </summary>
	public void onPressExit(){
		if(null != f_closeAction){
			f_closeAction();
		}
		
		LayerMgr.instance.remove(this);
		f_closeAction = null;
	}
};

public class E_SelectBox : Entity
{
	/// <summary>
	/// The callback receives 0, 1 or 2 for the first, second or third button.
	/// </summary>
	public delegate void closeAction(UInt64 _index);

	public UILabel vDetail;
	public UILabel vFirstLabel;
	public UILabel vSecondLabel;
	public UILabel vThirdLabel;
	private closeAction f_closeAction;
	
	public E_SelectBox() : base(){
	}
	
	public override void Update(){
		base.Update();
	}
	public override void init(){
		vType = define.EntityType.selectbox;
		
		SingletonObject<LayerMgr>.instance.push(this);
		
		pushGameData();
		setLayer();
	}
	public override void pushGameData(){
		base.pushGameData();
	}
	public override void removeGameData(){
		base.removeGameData();
	}
	public override void enterLayer(){
		base.enterLayer();
		// After the base call, the three button labels are reloaded from text ids 19, 20 and 20.
		// This replaces any text that setFirstLabel, setSecondLabel or setThirdLabel wrote before
		// this point.
		vFirstLabel.text = global.sFunction.onLabelLoadText(19);
		vSecondLabel.text = global.sFunction.onLabelLoadText(20);
		vThirdLabel.text = global.sFunction.onLabelLoadText(20);
	}
	
	
	public override void outLayer(){
		base.outLayer();
	}
	public closeAction pf_closeAction{
		get{
			return f_closeAction;
		}
		set{
			f_closeAction = value;
		}
	}
	public override bool onBackPressed(){
		if(this.gameObject.activeSelf == true && null != gameObject.transform.parent){
			onPressExit();
			return true;
		}
		return false;
	}

	public void pressedFirst(){
		if(null != f_closeAction){
			// The callback runs first, then the box is removed and the sound plays. Clearing the
			// callback last stops any repeat invocation.
			f_closeAction(0);
		}
		
		LayerMgr.instance.remove(this);
		SoundMgr.instance.playEffectFromUI("ButtonTouch");
		f_closeAction = null;
	}
	public void pressedSecond(){
		if(null != f_closeAction){
			f_closeAction(1);
		}
		
		LayerMgr.instance.remove(this);
		SoundMgr.instance.playEffectFromUI("ButtonTouch");
		f_closeAction = null;
	}
	public void pressedThird(){
		if(null != f_closeAction){
			f_closeAction(2);
		}
		
		LayerMgr.instance.remove(this);
		SoundMgr.instance.playEffectFromUI("ButtonTouch");
		f_closeAction = null;
	}
	/// take function

	public void setDetail(string _Detail){
		vDetail.text = _Detail;
	}
	public void setFirstLabel(string _firstLabel){
		vFirstLabel.text = _firstLabel;
	}
	public void setSecondLabel(string _secondLabel){
		vSecondLabel.text = _secondLabel;
	}
	public void setThirdLabel(string _thirdLabel){
		vThirdLabel.text = _thirdLabel;
	}
	
	
	/// <summary>
	/// Returns the box as an Entity so callers can keep a reference. The callback is stored as
	/// given and may be null, since every press checks for it.
	/// </summary>
	public static Entity create(string _detail,string _firstlabel
	                             ,string _secondlabel,string _thirdlabel,closeAction _Action){
		GameObject obj = SingletonObject<AssetsMgr>.instance.loadPrefabResouce<GameObject>("common","","selectbox");
		E_SelectBox _selectBox = obj.GetComponent<E_SelectBox>();
		_selectBox.setDetail(_detail);
		_selectBox.setFirstLabel(_firstlabel);
		_selectBox.setSecondLabel(_secondlabel);
		_selectBox.setThirdLabel(_thirdlabel);
		_selectBox.pf_closeAction = _Action;
		return _selectBox;
	}

	public void onPressExit(){
		if(null != f_closeAction){
			// The back key reports index 2, so the callback cannot tell it apart from a press of
			// the third button.
			f_closeAction(2);
		}
		
		LayerMgr.instance.remove(this);
		f_closeAction = null;
	}
};
public class E_YesOrNoBox : Entity
{
	/// <summary>
	/// The callback receives true for the yes button and false for the no button.
	/// </summary>
	public delegate void closeAction(bool _yes);

	public UILabel vDetail;
	public UILabel vYLabel;
	public UILabel vNLabel;
	private closeAction f_closeAction;
	
	public E_YesOrNoBox() : base(){
	}
	
	public override void Update(){
		base.Update();
	}
	public override void init(){
		vType = define.EntityType.yes_or_no_box;
		
		SingletonObject<LayerMgr>.instance.push(this);
		
		pushGameData();
		setLayer();
	}
	public override void pushGameData(){
		base.pushGameData();
	}
	public override void removeGameData(){
		base.removeGameData();
	}
	public override void enterLayer(){
		base.enterLayer();
		
	}
	
	
	public override void outLayer(){
		base.outLayer();
	}
	public closeAction pf_closeAction{
		get{
			return f_closeAction;
		}
		set{
			f_closeAction = value;
		}
	}
	public override bool onBackPressed(){
		if(this.gameObject.activeSelf == true && null != gameObject.transform.parent){
			onPressExit();
			return true;
		}
		return false;
	}
	
	public void pressedYes(){
		if(null != f_closeAction){
			f_closeAction(true);
		}
		
		LayerMgr.instance.remove(this);
		SoundMgr.instance.playEffectFromUI("ButtonTouch");
		f_closeAction = null;
	}
	public void pressedNo(){
		if(null != f_closeAction){
			f_closeAction(false);
		}
		
		LayerMgr.instance.remove(this);
		SoundMgr.instance.playEffectFromUI("ButtonTouch");
		f_closeAction = null;
	}
	/// take function
	
	public void setDetail(string _Detail){
		vDetail.text = _Detail;
	}

	public void setYLabel(string _yLabel){
		vYLabel.text = _yLabel;
	}
	public void setNLabel(string _nLabel){
		vNLabel.text = _nLabel;
	}
	
	/// <summary>
	/// This overload fills the yes and no labels from text ids 19 and 20. The other overload takes
	/// caller-supplied strings.
	/// </summary>
	public static Entity create(string _detail,closeAction _Action){
		GameObject obj = SingletonObject<AssetsMgr>.instance.loadPrefabResouce<GameObject>("common","","yes_or_no_box");
		E_YesOrNoBox _ynBox = obj.GetComponent<E_YesOrNoBox>();
		_ynBox.setDetail(_detail);
		_ynBox.setYLabel(global.sFunction.onLabelLoadText(19));
		_ynBox.setNLabel(global.sFunction.onLabelLoadText(20));
		_ynBox.pf_closeAction = _Action;
		return _ynBox;
	}
	public static Entity create(string _detail,string _ylabel,string _nlabel,closeAction _Action){
		GameObject obj = SingletonObject<AssetsMgr>.instance.loadPrefabResouce<GameObject>("common","","yes_or_no_box");
		E_YesOrNoBox _ynBox = obj.GetComponent<E_YesOrNoBox>();
		_ynBox.setDetail(_detail);
		_ynBox.setYLabel(_ylabel);
		_ynBox.setNLabel(_nlabel);
		_ynBox.pf_closeAction = _Action;
		return _ynBox;
	}
	
	public void onPressExit(){
		if(null != f_closeAction){
			// The back key reports false, the same value as pressing the no button, and plays no
			// sound.
			f_closeAction(false);
		}
		
		LayerMgr.instance.remove(this);
		f_closeAction = null;
	}
};
