/*
 * Binds the settings dialog's two volume sliders and two toggles straight to gameInfo's SetInfo.
 * Each change is written at once, and the settings are saved only when the dialog is closed.
 * ShowDlg loads the stored values into the widgets before showing them. Mute and volume are
 * linked: raising either slider above zero turns mute off, and turning mute on sets both volumes
 * to zero.
 */
using UnityEngine;

public class SetDialogUI : UIBase
{
	private static SetDialogUI _instance = null;
	public static SetDialogUI Instance
	{
		get
		{
			if(_instance == null)
				_instance = Singleton<UIMgr>.Instance.GetPanelComponent("SetDialogUI") as SetDialogUI;
			return _instance;
		}
	}	

	private UISlider _gameVolumBar;
	private UISlider _buttonVolumBar;
	private UIToggle _forbidChat;
	private UIToggle _mute;


	private gameInfo _gameInfo = gameInfo.getInstance();

	protected override void V_Init()
	{
		base.V_Init();
		GameObject closeButtonObj = transform.FindChild("close").gameObject;
		UIEventListener.Get(closeButtonObj).onClick = OnCloseClick;
		closeButtonObj = transform.FindChild("Sprite_Collision").gameObject;
		UIEventListener.Get(closeButtonObj).onClick = OnCloseClick;
		
		_gameVolumBar = transform.FindChild("gameVolumBar").GetComponent<UISlider>();
		EventDelegate.Add(_gameVolumBar.onChange,changeGameVolum);

		_buttonVolumBar = transform.FindChild("buttonVolumBar").GetComponent<UISlider>();
		EventDelegate.Add(_buttonVolumBar.onChange,changeButtonVolum);

		_forbidChat = transform.FindChild("forbidChat").GetComponent<UIToggle>();
		EventDelegate.Add(_forbidChat.onChange,changeForbidChat);

		_mute = transform.FindChild("mute").GetComponent<UIToggle>();
		EventDelegate.Add(_mute.onChange,changeMute);
	}

	public void ShowDlg()
	{

		_gameVolumBar.value = _gameInfo.SetInfo.GameVolum;
		_buttonVolumBar.value = _gameInfo.SetInfo.SoundEffectVolum;
		_forbidChat.value = _gameInfo.SetInfo.isForbidChat;
		_mute.value = _gameInfo.SetInfo.isMute;
		gameObject.SetActive(true);
	}

	private void changeGameVolum()
	{
		_gameInfo.SetInfo.GameVolum = _gameVolumBar.value;

		// Only a nonzero volume clears mute. So when changeMute sets the sliders to 0 and that
		// raises this handler, the new mute state is not undone.
		if(_gameVolumBar.value > 0.0f)
		   _gameInfo.SetInfo.isMute = _mute.value = false;
	}

	private void changeButtonVolum()
	{
		_gameInfo.SetInfo.SoundEffectVolum = _buttonVolumBar.value;

		if(_buttonVolumBar.value > 0.0f)
			_gameInfo.SetInfo.isMute = _mute.value = false;
	}

	private void changeForbidChat()
	{
		_gameInfo.SetInfo.isForbidChat = _forbidChat.value;
	}

	private void changeMute()
	{
		_gameInfo.SetInfo.isMute = _mute.value;

		// Turning mute off leaves both volumes at zero; the sliders must be raised by hand.
		if(_mute.value)
		{
			_gameInfo.SetInfo.SoundEffectVolum = _buttonVolumBar.value = 0.0f;
			_gameInfo.SetInfo.GameVolum = _gameVolumBar.value = 0.0f;
		}

	}



	private void OnCloseClick(GameObject obj)
	{
		MonoSingleton<soundManager>.Instance.playNormalSound(soundEffectType.NormalButton);
		// Settings changed while the dialog is open are saved here and nowhere else in this class.
		localData.getInstance().saveUserSetting();
		this.gameObject.SetActive(false);
	}
}
