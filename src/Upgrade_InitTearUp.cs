/*
 * Upgrade that raises the starting tier of the equipment made for one tab (_typeNum) by setting
 * _defaultTearLevel to the level. When the level passes the highest tier made so far, it spawns a
 * new default item. It then destroys every placed item below the new tier, and for type 3 every
 * pet below it. Afterwards it recalculates the weapon state totals and, if this tab is showing,
 * the placed count.
 */
using UnityEngine;

public class Upgrade_InitTearUp : WarriorUpgrade_Int
{
    public EquipPet _equipPet;
    public EquipWeapon _equipWeapon;
    public int _typeNum;

    protected override void PriceCalculate()
    {
        // Level 1 costs 50, and the price reaches its cap of 300 at level 6.
        _price = 50 * _curLevel;
        if (_price > 300) _price = 300;
    }

    protected override void Upgrade(bool load)
    {
        _equipWeapon._defaultTearLevel = _curLevel;
        if (_curLevel > _equipWeapon._maxMakeTearLevel)
        {

            // Tier levels start at 1 while _objects starts at 0, hence the - 1.
            var prefab = _equipWeapon._objects[_equipWeapon._defaultTearLevel - 1];
            var mouseEvent = prefab.GetComponent<MouseEventEquip>();
            _equipWeapon.CheckPopUp(_equipWeapon._defaultTearLevel, mouseEvent._power, prefab, _equipWeapon._objectsName[mouseEvent._tearLevel - 1].text);
            if(_typeNum.Equals(3)) _equipPet.CheckPet(mouseEvent._tearLevel);
            // _curPutNum goes up by one for the new default item here and down by one for each
            // item destroyed below.
            _gameManager._curPutNum[_typeNum] += 1;
            _equipWeapon.CreateDefultEquip(_typeNum, new Vector2(0, -2.5f), false);
        }

        foreach (Transform child in _gameManager._tapForder[_typeNum].transform)
        {
            if (child.CompareTag("Equip"))
            {
                if (child.GetComponent<MouseEventEquip>()._tearLevel < _curLevel)
                {
                    Destroy(child.gameObject);
                    _gameManager._curPutNum[_typeNum] -= 1;
                }
            }
        }

        if(_typeNum.Equals(3))
        {
            foreach (Transform child in _equipPet._petForder)
            {
                // Children tagged ObjPool are skipped, and every other child must carry a Pet.
                if (!child.CompareTag("ObjPool"))
                {
                    if (child.GetComponent<Pet>()._tearLevel < _curLevel)
                    {
                        Destroy(child.gameObject);
                    }
                }
            }
        }

        _playerWpState.TotalValue();

        if (_gameManager._curTap.Equals(_typeNum)) _gameManager.PutNumCalcul(_typeNum);
    }

    /// <summary>
    /// Load restores the tier without calling Upgrade, so no items are spawned or destroyed on
    /// load.
    /// </summary>
    protected override void Load(ES2Data es2data)
    {
        if (es2data.TagExists(_saveName + _saveNum))
        {
            _curLevel = es2data.Load<int>(_saveName + _saveNum);
            _curLevelText.text = _curLevel.ToString();
            CheckMaxLevel();
            _equipWeapon._defaultTearLevel = _curLevel;
        }
        else
        {
            _curLevelText.text = _curLevel.ToString();
            CheckMaxLevel();
        }
    }
}
