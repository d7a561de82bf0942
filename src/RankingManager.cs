/*
 * Builds and shows the ranking board. RankingMyRecord folds the furthest stage of each chapter
 * into one score, packs the player's look (id, chapter, stage, equipment levels, pet levels) into
 * a JSON string and sends both to _naNooManager. RankingView reads those same JSON keys back for
 * up to 50 entries, clamps every index, and maps the values onto sprites, positions, sizes and
 * scales captured in Awake. CheckUser can zero the submitted score, and CheckMyRankingScore
 * compares the stored and new rank to decide on a popup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using JsonFx.Json;

public class RankingManager : MonoBehaviour
{
	private PlayerState _playerState;
	private Generator _generator;
	private PopUpManager _popUpManager;
	private GameManager _gameManager;
	private AdManager _adManager;

	[HideInInspector]
	public WeaponBook[] _weaponBook;
	[HideInInspector]
	public EquipWeapon[] _equipWeapon;
	[HideInInspector]
	public EquipPet _equipPet;
	[HideInInspector]
	public NaNooManager _naNooManager;

	public Text[] _chapLang;
	public Image[] _idImage;
	public RectTransform[] _wpRect;
	public RectTransform[] _sdRect;
	public RectTransform[] _hmManRect;
	public RectTransform[] _hmGirlRect;
	public RankInfo[] _rankInfo;

	public Text _curRankText;
	public Text _nickNameText;
	public Text[] _stageText;

	public int _curRanking;
	public int _newRanking;

	/// <summary>
	/// Per-level layout tables filled in Awake and indexed by equipment level in RankingView;
	/// _wpRect.Length must not exceed 76.
	/// </summary>
	Vector2[] _wpPos = new Vector2[76];
	Vector2[] _sdPos = new Vector2[76];
	Vector2[] _hmPos_Man = new Vector2[76];
	Vector2[] _hmPos_Girl = new Vector2[76];
	Vector2[] _wpScale = new Vector2[76];
	Vector2[] _sdScale = new Vector2[76];
	Vector2[] _hmScale = new Vector2[76];

	Vector2 _oriSize = new Vector2(1f, 1f);
	/// <summary>
	/// Pet icon scales used by RankingView, from index 0 (0.8) to index 4 (1.7).
	/// </summary>
	Vector2[] _size = new Vector2[5];

	[HideInInspector]
	public ClickBtnCount _clickBtnCount;

	private void Awake()
	{
		_playerState = transform.parent.GetComponent<ParentComponent>()._playerState;
		_generator = transform.parent.GetComponent<ParentComponent>()._generator;
		_popUpManager = transform.parent.GetComponent<ParentComponent>()._popUpManager;
		_gameManager = transform.parent.GetComponent<ParentComponent>()._gameManager;
		_adManager = transform.parent.GetComponent<ParentComponent>()._adManager;

		// The loop runs over _wpRect.Length, so the other three rect arrays must be at least that
		// long. _hmScale takes only the man helmet sizes, and both helmet variants use it.
		for(int i = 0; i < _wpRect.Length; ++i)
		{
			_wpPos[i] = _wpRect[i].anchoredPosition;
			_sdPos[i] = _sdRect[i].anchoredPosition;
			_hmPos_Man[i] = _hmManRect[i].anchoredPosition;
			_hmPos_Girl[i] = _hmGirlRect[i].anchoredPosition;

			_wpScale[i] = _wpRect[i].rect.size;
			_sdScale[i] = _sdRect[i].rect.size;
			_hmScale[i] = _hmManRect[i].rect.size;
		}

		_size[0] = new Vector2(0.8f, 0.8f);
		_size[1] = new Vector2(1.1f, 1.1f);
		_size[2] = new Vector2(1.2f, 1.2f);
		_size[3] = new Vector2(1.3f, 1.3f);
		_size[4] = new Vector2(1.7f, 1.7f);
	}

	/// <summary>
	/// Returns (stage × 10) raised to num. For example, stage 3 with num 6 gives 30^6 =
	/// 729,000,000, and stage 0 gives 0.
	/// </summary>
	private double RootCalculate(int stage, int num)
	{
		return Math.Pow((stage * 10), num);
	}

	public void RankingMyRecord()
	{
		// Later chapters use larger exponents, so reaching any stage in a later chapter outweighs
		// all earlier progress. Chapter 0 counts only its raw stage, and the array must hold at
		// least 8 entries.
		double total = _generator._chapterMaxStage[0] 
			+ RootCalculate(_generator._chapterMaxStage[1], 6) 
			+ RootCalculate(_generator._chapterMaxStage[2], 11) 
			+ RootCalculate(_generator._chapterMaxStage[3], 16) 
			+ RootCalculate(_generator._chapterMaxStage[4], 20) 
			+ RootCalculate(_generator._chapterMaxStage[5], 24) 
			+ RootCalculate(_generator._chapterMaxStage[6], 28) 
			+ RootCalculate(_generator._chapterMaxStage[7], 32);

		int curChapter = 0;
		int stageNum = _generator._chapterMaxStage[0];

		// Keeps the last chapter with a stage above zero. For [40, 12, 0, …] this gives Chap 1,
		// Stage 12; if every entry is zero, both stay 0.
		for(int i = 0; i < _generator._chapterMaxStage.Length; ++i)
		{
			if(_generator._chapterMaxStage[i] > 0)
			{
				stageNum = _generator._chapterMaxStage[i];
				curChapter = i;
			}
		}

		List<int> pet = new List<int>();
		// Children tagged ObjPool are skipped, so only placed pets add their _tearLevel.
		foreach(Transform p in _equipPet._petForder)
		{
			if(!p.CompareTag("ObjPool"))
				pet.Add(p.gameObject.GetComponent<Pet>()._tearLevel);
		}

		// These keys are exactly the ones RankingView parses back, so rename them in both places
		// together.
		Dictionary<string, string> dic = new Dictionary<string, string>();
		dic.Add("ID", _playerState._warriorId.ToString());
		dic.Add("Chap", curChapter.ToString());
		dic.Add("Stage", stageNum.ToString());
		dic.Add("Lv0", _equipWeapon[0]._maxMakeTearLevel.ToString());
		dic.Add("Lv1", _equipWeapon[1]._maxMakeTearLevel.ToString());
		dic.Add("Lv2", _equipWeapon[2]._maxMakeTearLevel.ToString());
		dic.Add("PetCount", pet.Count.ToString());

		for(int i = 0; i < pet.Count; ++i)
			dic.Add("Pet"+i, pet[i].ToString());

		string jsonData = JsonWriter.Serialize(dic);

		// A flagged user still sends the JSON look data, but with a score of 0.
		if(CheckUser())
			total = 0;
		_naNooManager.RankingRecord(total, jsonData);
	}

	public void MyRankingView(string nickname)
	{
		_curRankText.text = _curRanking.ToString();
		_nickNameText.text = nickname;
		// _curChapter is treated as 1-based here, while the Chap value stored in the record is a
		// 0-based index.
		_stageText[0].text = _chapLang[_generator._curChapter-1].text;
		_stageText[1].text = _generator._curStage.ToString();
	}

	public void RankingView(ArrayList rankNickName, ArrayList userData, int orderCount)
	{
		// Limited to 50 rows; _rankInfo, rankNickName and userData need at least orderCount
		// entries each.
		if(orderCount > 50)
			orderCount = 50;

		for(int i = 0; i < orderCount; ++i)
		{
			string data = userData[i].ToString();
			Dictionary<string, string> dic = JsonReader.Deserialize<Dictionary<string, string>> (data);

			_rankInfo[i]._nickNameText.text = rankNickName[i].ToString();
			int chapNum = int.Parse(dic["Chap"]);
			if(chapNum > _chapLang.Length-1)
				chapNum = _chapLang.Length-1;
			if(chapNum < 0)
				chapNum = 0;
			_rankInfo[i]._chapText.text = _chapLang[chapNum].text;
			_rankInfo[i]._stageCountText.text = dic["Stage"];

			int manNum = int.Parse(dic["ID"]);
			if(manNum > _idImage.Length-1)
				manNum = _idImage.Length-1;
			if(manNum < 0)
				manNum = 0;
			_rankInfo[i]._idImage.sprite = _idImage[manNum].sprite;

			Vector2 hmPos;
			// Stored levels are 1-based, so 1 is subtracted and the result is clamped to 0 …
			// length−1. Lv0 "0" becomes −1 and then 0; a level above the table size becomes the
			// last entry.
			int wpNum = int.Parse(dic["Lv0"])-1;
			int sdNum = int.Parse(dic["Lv1"])-1;
			int hmNum = int.Parse(dic["Lv2"])-1;
			if(wpNum+1 > _equipWeapon[0]._objectsName.Length)
				wpNum = _equipWeapon[0]._objectsName.Length-1;
			if(sdNum+1 > _equipWeapon[1]._objectsName.Length)
				sdNum = _equipWeapon[1]._objectsName.Length-1;
			if(hmNum+1 > _equipWeapon[2]._objectsName.Length)
				hmNum = _equipWeapon[2]._objectsName.Length-1;
			if(wpNum < 0)
				wpNum = 0;
			if(sdNum < 0)
				sdNum = 0;
			if(hmNum < 0)
				hmNum = 0;

			// Ids 1 and 4 use the girl helmet positions, and every other id uses the man
			// positions.
			if(manNum == 1 || manNum == 4)
				hmPos = _hmPos_Girl[hmNum];
			else
				hmPos = _hmPos_Man[hmNum];
			

			_rankInfo[i]
				.SetEquipImage(_weaponBook[0]._image[wpNum],
								_weaponBook[1]._image[sdNum],
								_weaponBook[2]._image[hmNum]);
			_rankInfo[i]
				.SetEquipPos(_wpPos[wpNum], 
								_sdPos[sdNum], 
								hmPos);
			_rankInfo[i]
				.SetEquipScale(_wpScale[wpNum],
								_sdScale[sdNum],
								_hmScale[hmNum]);
			
			// Only as many pets as there are image slots are drawn, even if PetCount is larger.
			int petCount = Mathf.Min(int.Parse(dic["PetCount"]), _rankInfo[i]._petImage.Length);
			for(int p = 0; p < petCount; ++p)
			{
				int petNum = int.Parse(dic["Pet"+p])-1;
				if(petNum+1 > _equipPet._objectsName.Length)
					petNum = _equipPet._objectsName.Length-1;
				if(petNum < 0)
					petNum = 0;
				
				_rankInfo[i]._petImage[p].sprite = _weaponBook[3]._image[petNum].sprite;
				_rankInfo[i]._petImage[p].gameObject.SetActive(true);

				// Each listed pet index gets one of the _size scales; any pet not listed keeps a
				// scale of 1.
				if(petNum.Equals(0) || petNum.Equals(64))
				{
					_rankInfo[i]._petImage[p].rectTransform.localScale = _size[0];
				}
				else if(petNum.Equals(11) || petNum.Equals(22) || petNum.Equals(25) 
					|| petNum.Equals(36) || petNum.Equals(38) || petNum.Equals(41) 
					|| petNum.Equals(47) || petNum.Equals(55) || petNum.Equals(61) 
					|| petNum.Equals(70))
				{
					_rankInfo[i]._petImage[p].rectTransform.localScale = _size[1];
				}
				else if(petNum.Equals(14) || petNum.Equals(27) || petNum.Equals(30) 
					|| petNum.Equals(35) || petNum.Equals(44) || petNum.Equals(50) 
					|| petNum.Equals(51) || petNum.Equals(56) || petNum.Equals(62) 
					|| petNum.Equals( 65) || petNum.Equals( 67) || petNum.Equals( 72))
				{
					_rankInfo[i]._petImage[p].rectTransform.localScale = _size[2];
				}
				else if(petNum.Equals(9) || petNum.Equals(20) || petNum.Equals(21) 
					|| petNum.Equals(24) || petNum.Equals(29) || petNum.Equals(31)
					|| petNum.Equals(53))
				{
					_rankInfo[i]._petImage[p].rectTransform.localScale = _size[3];
				}
				else if(petNum.Equals(7))
				{
					_rankInfo[i]._petImage[p].rectTransform.localScale = _size[4];
				}
				else
				{
					_rankInfo[i]._petImage[p].rectTransform.localScale = _oriSize;
				}
			}
		}
	}

	public void CheckMyRankingScore()
	{
		_naNooManager.RankingMy(1);

		// A smaller rank number is better, so the popup appears only on improvement. For example,
		// current 120 and new 80 gives 40 > 0, so the popup shows.
		if(_curRanking - _newRanking > 0){
			_popUpManager.RankingPopUp(_newRanking, _curRanking);
		}
		
		_curRanking = _newRanking;
	}

	/// <summary>
	/// Only non-paying users can be flagged: either 10000 or more diamonds, or 100 or fewer ad
	/// views while chapter index 5 has been reached.
	/// </summary>
	public bool CheckUser()
	{
		bool result = false;

		if(!_clickBtnCount._pay)
		{
			if(_gameManager._diamond >= 10000)
				result = true;
			if(_adManager._adViewCount <= 100 && _generator._chapterMaxStage[5] > 0)
				result = true;
		}

		return result;
	}
}
