/*
 * Coin-priced upgrade that sets the game manager's maximum placed count to _initData + level and
 * writes it to every max-count label. It opens one more pocket column whenever that maximum
 * exceeds _pocketPutNum times the open pocket count. The pocket count is saved on its own under
 * "BCN" and is copied to and from the Nanoo dictionary along with the level.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Upgrade_MaxPut : WarriorUpgrade_MakeMax
{
    public int _pocketCount;
    public int _pocketPutNum;

    protected override void PriceCalculate()
    {
        // The price is 10 * 10^level: 10 at level 0, 100 at level 1, 1000 at level 2.
        double calValue = System.Math.Pow(10, _curLevel);
        _price = System.Math.Round(10 * calValue);
    }

    protected override void Upgrade(bool load)
    {
        _gameManager._maxPutNum = _initData + _curLevel;
        for (int i = 0; i < _gameManager._maxPutNumText.Length; i++)
        {
            _gameManager._maxPutNumText[i].text = _gameManager._maxPutNum.ToString();
        }

        // At most one pocket is added per upgrade; for example, with _pocketPutNum 10 and one
        // pocket, a maximum going from 10 to 11 opens a second pocket.
        if (_gameManager._maxPutNum > _pocketPutNum * _pocketCount)
        {
            _pocketCount++;
            CheckPocketCount();
        }
    }

    void CheckPocketCount()
    {
        // With a single pocket no column is shown; otherwise columns 0 to _pocketCount - 1 and the
        // pocket background are switched on.
        if (_pocketCount == 1) return;
        for (int i = 0; i < _pocketCount; i++)
        {
            _gameManager._pocketCol[i].SetActive(true);
        }
        _gameManager._pocketBack.gameObject.SetActive(true);
    }

    protected override void Save()
    {
        base.Save();
        ES2.Save(_pocketCount, _saveFileName + "BCN");
    }

    protected override void Load(ES2Data es2data)
    {

        // base.Load runs Upgrade(true), which may raise _pocketCount; a saved BCN value then
        // replaces it.
        base.Load(es2data);
        if (es2data.TagExists("BCN"))
        {
            _pocketCount = es2data.Load<int>("BCN");
            CheckPocketCount();
        }
    }

    protected override void NanooSave(ES2Data es2data, Dictionary<string, string> dic)
    {
        if (es2data.TagExists(_saveName + _saveNum))
        {
            dic.Add(_saveName + _saveNum, _curLevel.ToString());
        }
        if (es2data.TagExists("BCN"))
        {
            dic.Add("BCN", _pocketCount.ToString());
        }
    }
    protected override void NanooLoad(Dictionary<string, string> dic)
    {
        if (dic.ContainsKey(_saveName + _saveNum))
        {
            ES2.Save(int.Parse(dic[_saveName + _saveNum].ToString()), _saveFileName + _saveName + _saveNum);
        }
        if (dic.ContainsKey("BCN"))
        {
            ES2.Save(int.Parse(dic["BCN"].ToString()), _saveFileName + "BCN");
        }
    }
}
