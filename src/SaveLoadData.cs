/*
 * Loads the ES2 save file at start and hands it to subscribers through static load events in a
 * fixed order. It autosaves every five minutes, writes an end time on pause and quit, and turns
 * that time into capped offline seconds. An encrypted backup file is written on quit and restored
 * through NaNooManager when the PlayerPrefs flag or the save contents call for it. The events are
 * invoked without null checks, so subscribers must register before Start, and _del stops all later
 * saving.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SaveLoadData : MonoBehaviour
{
	public delegate void SaveEventHandler();
	public static event SaveEventHandler TimeSaveEvent;
	public static event SaveEventHandler CoroutineSaveEvent;
	public delegate void LoadEventHandler(ES2Data es2data);
	public static event LoadEventHandler LoadEventUpgrade;
	public static event LoadEventHandler LoadEventArtifact;
	public static event LoadEventHandler LoadEventEquip;
	public static event LoadEventHandler LoadEventManager;
	public delegate void LoadTimeEventHandler(ES2Data es2data, float time);
	public static event LoadTimeEventHandler TimeLoadEvent;
	public static event LoadTimeEventHandler PauseOnLoadEvent;
	public bool _del;
	private string _saveName = "Save.txt";
	/// <summary>
	/// Prefix used with a tag name to save a single tag inside Save.txt.
	/// </summary>
	private string _saveTagName = "Save.txt?tag=";
	private string _extraSaveFileName01 = "ExtraSave01.txt";
	private bool _start = true;
	public bool _nanooLoading;
	public int _savePopUpNum;
	private readonly string _passWord = "SAVE_PASSWORD_PLACEHOLDER";

	private OptionManager _optionManager;
	private PopUpManager _popUpManager;
	private ES2Data _es2data;

	public NaNooManager _naNooManager;

	WaitForSeconds saveTime = new WaitForSeconds(5 * 60f);  // 5분

	private void Awake()
	{
		AdBrixRmAOS.AdBrixRm.InitPlugin();

		_optionManager = transform.parent.GetComponent<ParentComponent>()._optionManager;
		_popUpManager = transform.parent.GetComponent<ParentComponent>()._popUpManager;
	}
	
	private void OnEnable()
	{
		NaNooManager.NanooSaveEvent += NanooSave;
		NaNooManager.NanooLoadEvent += NanooLoad;
	}

	private void OnDisable()
	{
		NaNooManager.NanooSaveEvent -= NanooSave;
		NaNooManager.NanooLoadEvent -= NanooLoad;
	}

	private void Start()
	{
		_es2data = ES2.LoadAll(_saveName);

		// A "Save" flag of 1, a missing MMTLv0 tag, or an MMTLv0 value below 2 restores the backup
		// instead. In that case Load and autosave never run, and _start stays true, so pause
		// handling stays off.
		if(PlayerPrefs.HasKey("Save"))
		{
			if(PlayerPrefs.GetInt("Save").Equals(1))
			{
				PlayerPrefs.SetInt("Save", 0);
				ResetData();
				return; 
			}
			else if(!_es2data.TagExists("MMTLv0"))
			{
				ResetData();
				return;
			}
			else
			{
				if(_es2data.Load<int>("MMTLv0") < 2){
					ResetData();
					return;
				}
			}
		}
		
		Load();
		StartCoroutine(CoroutineTimeSave());
	}

	private void ResetData()
	{
		// The backup is decrypted with _passWord and handed to NaNooManager as JSON.
		string data = easy.Crypto.decrypt(ES2.LoadRaw(_extraSaveFileName01), _passWord);
		_naNooManager.JsonLoad(data);
	}

	private IEnumerator CoroutineTimeSave()
	{
		// Saves every 5 minutes for as long as this component lives, until DeleteAll.
		// CoroutineSaveEvent must have a subscriber, or the invoke throws.
		while(true) //true로 무한히
		{
			yield return saveTime;
			if(_del)
				yield break;
			SaveTime();
			CoroutineSaveEvent();
		}
	}

	private void SaveTime()
	{
		// The counter cycles through 0…35, so popup 3 appears on every 36th autosave, about once
		// every three hours.
		if(_savePopUpNum.Equals(35))
		{
			_savePopUpNum = 0;
			_popUpManager.LoadPopUp(3);
		}
		else
			_savePopUpNum += 1;

		ES2.Save(_savePopUpNum, string.Concat(_saveTagName, "SNUM"));
	}

	private void Load() //저장했던것들 불러오는 곳
	{
		LoadEventUpgrade(_es2data);
		LoadEventArtifact(_es2data);
		LoadEventEquip(_es2data);
		LoadEventManager(_es2data);

		// Offline time is reported only when an end time was saved.
		if(_es2data.TagExists("ET"))
			TimeLoadEvent(_es2data, TimeCalcul(_es2data));

		// Clearing _start turns on pause handling, which is ignored until loading has finished.
		_start = false;

		if(_es2data.TagExists("SNUM"))
		{
			_savePopUpNum = _es2data.Load<int>("SNUM");
			// A stored SNUM above 35 restarts the cycle at 0.
			if(_savePopUpNum > 35)
				_savePopUpNum = 0;
		}
	}

	private float TimeCalcul(ES2Data es2data)
	{
		float second = 0.0f;

		if(es2data.TagExists("ET"))
		{
			DateTime dateTime = Convert.ToDateTime(es2data.Load<String>("ET"));
			// UnbiasedTime is used as the clock, and the result is clamped to 0…86400 s (one day).
			// Saving 2 h ago gives 7200; a future end time gives 0.
			TimeSpan timeSpan = UnbiasedTime.Instance.Now() - dateTime;
			second = (float)timeSpan.TotalSeconds;
			second = Mathf.Round(second);
		}

		if(second > 86400)
			second = 86400;
		else if(second < 0)
			second = 0;
		
		return second;
	}

	public void EndTimeSave()
	{
		if(!_del)
		{
			// Writes the end time that TimeCalcul reads back on the next load or resume.
			ES2.Save(UnbiasedTime.Instance.Now().ToString(), string.Concat(_saveTagName, "ET"));	
			TimeSaveEvent();
			CoroutineSaveEvent();
		}
	}

	private void OnApplicationPause(bool isPaused) 
	{
		if(_del || _start)
			return;
		
		if(isPaused)
		{
			EndTimeSave();
			AdBrixRmAOS.AdBrixRm.endSession();
		}
		else
		{
			// On resume the whole file is reloaded so subscribers get the elapsed time since the
			// pause save.
			if(ES2.Exists(_saveName))
			{
				_es2data = ES2.LoadAll(_saveName);
				PauseOnLoadEvent(_es2data, TimeCalcul(_es2data));
			}
			AdBrixRmAOS.AdBrixRm.startSession();
		}
	}

	public void OnApplicationQuit()
	{
		if(!_del)
		{
			EndTimeSave();
			_optionManager.QuitGameSetNotification();

			// When the save has a Review tag, the restore flag is cleared to 0.
			if(_es2data.TagExists("Review"))
				PlayerPrefs.SetInt("Save", 0);

			ES2.SaveRaw(easy.Crypto.encrypt(_naNooManager.JsonSave(), _passWord), _extraSaveFileName01);
		}
	}

	public void DeleteAll()
	{
		// Setting _del stops every later save, so the deleted file is not recreated on pause, quit
		// or autosave.
		_del = true;
		ES2.Delete(_saveName);
	}

	/// <summary>
	/// Copies the end time into the dictionary that NaNooManager serializes, and NanooLoad writes
	/// it back into the save.
	/// </summary>
	private void NanooSave(ES2Data es2data, Dictionary<string, string> dic)
	{
		if(es2data.TagExists("ET"))
			dic.Add("ET", es2data.Load<String>("ET"));
	}

	private void NanooLoad(Dictionary<string, string> dic)
	{
		if(dic.ContainsKey("ET"))
			ES2.Save(dic["ET"], string.Concat(_saveTagName, "ET"));
	}
}
