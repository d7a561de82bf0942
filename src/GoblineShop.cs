/*
 * Runs a goblin shop offer: GoblineItems or GoblineEquipItemMoney picks a weapon type and tier and
 * fills the shared _typeNum, _makeTear and _price, and the buy methods then charge diamonds or
 * coins and spawn the weapon through GetShopItem. Spawning goes through StartObjPool, which takes
 * a pooled goblin bag, gives it a tier and drops it at a random point under a type folder. A
 * picker must run before a buy, because the buy reads those fields as they were left. After a
 * spawn, Init hides the buy buttons and shows the purchase marks.
 */
using UnityEngine;
using UnityEngine.UI;

public class GoblineShop : MonoBehaviour
{
    // 장비창과 대장간에 있는 고블린 상점 코드

    GameManager _gameManager;
    PopUpManager _popUpManager;
    BigNumber _bigNumber;
    EquipStar _equipStar;

    public GameObject[] _buyCheck; // 두 상점에서 보여줘야 되는 구입 내역을 배열로
    public GameObject[] _priceBtn; // 두 상점에서 보여줘야 되는 구입하기 버튼 배열로
    public Text _priceText;
    public Image _itemImage;

    /// <summary>
    /// Both arrays hold exactly four entries, so the root ParentComponent must supply at least four
    /// equips and four weapon books.
    /// </summary>
    private EquipWeapon[] _equipWeapon = new EquipWeapon[4];
    private WeaponBook[] _weaponBook = new WeaponBook[4];

    private double _price;

    int _typeNum;
    int _makeTear;
    void Awake()
    {
        _gameManager = transform.root.GetComponent<ParentComponent>()._gameManager;
        _popUpManager = transform.root.GetComponent<ParentComponent>()._popUpManager;
        _bigNumber = transform.root.GetComponent<BigNumber>();
        _equipStar = transform.root.GetComponent<ParentComponent>()._equipStar;
        for (int i = 0; i < _equipWeapon.Length; i++)
        {
            _equipWeapon[i] = transform.root.GetComponent<ParentComponent>()._equips[i];

        }
        for (int i = 0; i < _weaponBook.Length; i++)
        {
            _weaponBook[i] = transform.root.GetComponent<ParentComponent>()._weaponBook[i];
        }
    }
    /// <summary>
    /// Each flag applies to every entry, so the marks and buttons of both shops always switch
    /// together.
    /// </summary>
    public void Init(bool check, bool priceBtn)
    {
        for (int i = 0; i < _buyCheck.Length; i++)
        {
            _buyCheck[i].SetActive(check);
        }
        for (int i = 0; i < _priceBtn.Length; i++)
        {
            _priceBtn[i].SetActive(priceBtn);
        }
    }
    // 보유하고 있는 무기의 강화수치를 볼 수 있는 함수
    public void GoblineEquipItemMoney(bool TenLv, int typeNum)
    {
        this._typeNum = typeNum;
        // Tier n uses image index n-1, so tier 10 shows image 9. Otherwise, a weapon whose max
        // tier is 12 offers tier 11 and shows image 10.
        if (TenLv)
        {
            _makeTear = 10;
            _itemImage.sprite = _weaponBook[_typeNum]._image[9].sprite;
        }
        else
        {
            _makeTear = _equipWeapon[_typeNum]._maxMakeTearLevel - 1;
            _itemImage.sprite = _weaponBook[_typeNum]._image[_makeTear - 1].sprite;
        }
    }
    // 상점에 보이는 템배치와 구매가격 처리
    public void GoblineItems(bool diaItem, bool useTypeNum, int typeNum)
    {
        // A random type from 0 to 3, because the int upper bound is exclusive. useTypeNum
        // overrides it with typeNum.
        _typeNum = UnityEngine.Random.Range(0, _equipWeapon.Length);
        if (useTypeNum)
        {
            _typeNum = typeNum;
        }

        // 보유 티어
        int _maxLv = _equipWeapon[_typeNum]._maxMakeTearLevel;
        // 시작 티어(가지고 있는 보유도 증가에 따라서 추가)
        int _refreshTearLevel;
        // The offer window reaches at most 24 tiers below the owned max. A max of 30 starts at 6
        // and a max of 20 starts at 1, and neither starts below the weapon's default tier.
        if (_maxLv <= 24)
        {
            _refreshTearLevel = 1;
        }
        else
        {
            _refreshTearLevel = _maxLv - 24;
        }
        if (_refreshTearLevel < _equipWeapon[_typeNum]._defaultTearLevel)
        {
            _refreshTearLevel = _equipWeapon[_typeNum]._defaultTearLevel;
        }
        int _refCheck = _maxLv - _refreshTearLevel;

        int _random;
        // Diamond offers roll 1 to 1000 and coin offers roll 1 to 1000000, because the int upper
        // bound is exclusive.
        if (diaItem)
        {
            _random = UnityEngine.Random.Range(1, 1001);
        }
        else
        {
            _random = UnityEngine.Random.Range(1, 1000001);
        }
        // Column Rank{_refCheck} is read row by row as thresholds, where row i means tier max-i,
        // and the first row whose value reaches the roll wins. If no row does, nothing is updated
        // and the previous offer stays.
        int[] _randomArr = new int[_refCheck + 1];
        for (int i = 0; i < _randomArr.Length; i++)
        {
            _randomArr[i] = int.Parse(_equipStar._starTable[i]["Rank" + _refCheck].ToString());
            if (_random <= _randomArr[i])
            {
                _makeTear = _maxLv - i;
                // Example: max 30, start 6, and a hit at row 2 give tier 28 and _minusLv 23. That
                // makes a diamond price of 230, or a coin price of totalCoin × 0.06 × 2^23,
                // rounded.
                int _minusLv = (_makeTear - _refreshTearLevel) + 1;
                if (diaItem)
                {
                    _price = _minusLv * 10;
                } 
                else
                {
                    _price = System.Math.Round(_gameManager._totalCoin * 0.06 * System.Math.Pow(2, _minusLv));
                }
                _priceText.text = _bigNumber.ChangeBigNumber(_price);
                _itemImage.sprite = _weaponBook[_typeNum]._image[_makeTear - 1].sprite;
                return;
            }
        }
    }
    // 다이아 아이템 구매
    public void ClickBuyItemDia()
    {
        // Only the diamond balance is checked and charged here, and the spawned type and tier come
        // from the last picked offer.
        if (_gameManager._diamond >= _price)
        {
            _gameManager._diamond -= _price;
            _gameManager._diamondText.text = _bigNumber.ChangeBigNumber(_gameManager._diamond);

            GetShopItem(1);
        }
        else
        {
            _popUpManager.GoblineCautionPopUp(1);
        }
    }
    // 코인 아이템 구매(유지비 구매)
    public void ClickBuyItemCoin()
    {
        if (_gameManager._coin >= _price)
        {
            _gameManager._coin -= _price;
            _gameManager._coinText.text = _bigNumber.ChangeBigNumber(_gameManager._coin);

            GetShopItem(1);
        }
        else
        {
            _popUpManager.GoblineCautionPopUp(0);
        }
    }
    // 상점 아이템 받는거 제작 구분
    public void GetShopItem(int num)
    {
        // Case 1 spawns one weapon of the offered tier into its type's folder. The other cases
        // spawn a fixed tier (10, 17, 25 or 33) into each of the first three folders. Any other
        // number spawns nothing but still runs Init.
        switch (num)
        {
            // 장비창 일반 아이템 구매
            case 0:
                for (int i = 0; i < 3; i++)
                {
                    StartObjPool(_gameManager._tapForder[i].transform, 10);
                }
                break;
            // 대장간 아이템 구매, 전용무기 구매
            case 1:
                StartObjPool(_gameManager._tapForder[_typeNum].transform, _makeTear);
                break;
            // 장비창 전용 아이템 구매
            case 2:
                for (int i = 0; i < 3; i++)
                {
                    StartObjPool(_gameManager._tapForder[i].transform, 17);
                }
                break;
            // 장비창 영웅 아이템 구매
            case 3:
                for (int i = 0; i < 3; i++)
                {
                    StartObjPool(_gameManager._tapForder[i].transform, 25);
                }
                break;
            // 장비창 방어구 아이템 구매
            case 4:
                for (int i = 0; i < 3; i++)
                {
                    StartObjPool(_gameManager._tapForder[i].transform, 33);
                }
                break;
        }
        Init(true, false);
    }
    // 장비창 천룡무기, 신수무기 고블린 상점 구매
    public void GetShopSpecialItem()
    {
        for (int i = 0; i < 3; i++)
        {
            StartObjPool(_gameManager._tapForder[i].transform, 40);
        }
    }
    // 무기 얻는 함수 부모오브젝트, 티어높이
    void StartObjPool(Transform parentPos, int lv)
    {
        // The position is drawn separately on each axis, between the GameManager's hammer bounds.
        float _xPos = Random.Range(_gameManager._makeHammerXpos[0],
                                    _gameManager._makeHammerXpos[1]);
        float _yPos = Random.Range(_gameManager._makeHammerYpos[0],
                                    _gameManager._makeHammerYpos[1]);
        Vector2 _pos = new Vector2(_xPos, _yPos);
        GameObject _goblineWeapon = CObjectPool.current.GetObject(_gameManager._goblineBagPrefab);
        // Tier, position and parent are all set before SetActive, so the object is fully placed
        // when it turns on.
        _goblineWeapon.GetComponent<MouseEventGobline>()._tearLevel = lv;
        _goblineWeapon.transform.position = _pos;
        _goblineWeapon.transform.parent = parentPos;
        _goblineWeapon.SetActive(true);
    }
}
