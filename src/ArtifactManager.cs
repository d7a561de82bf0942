/*
 * Sells random artifact upgrades for diamonds. CheckPrice checks that the artifacts the warrior's
 * level allows still include an unmaxed one, then takes the price, saves the balance and calls
 * Check to roll an index. Upgrade rerolls when it lands on a maxed artifact, and ArtifactActive
 * shows the popup and raises the level. While enabled, the component recolors the buy button on
 * color events and repeats the all-maxed check after each load.
 */
using UnityEngine;
using UnityEngine.UI;

public class ArtifactManager : MonoBehaviour
{
    /// <summary>
    /// Diamond cost of one roll; CheckPrice and CheckColor both compare the balance against it.
    /// </summary>
    private double _initPrice =15;

    private string _savefileName = "Save.txt?tag=";

    private BigNumber _bigNumber;
    private GameManager _gameManager;
    private PopUpManager _popUpManager;

    public WarriorUpgrade_Level _warriorUpgrade_Level;

    public Artifact_03[] _artifacts;

    public Image _buyBtnImage;
    public Text _priceText;
    public Button _priceBtn;

    private void Awake()
    {
        // All three references are read from the parent, so the parent must carry BigNumber and
        // ParentComponent.
        _bigNumber = transform.parent.GetComponent<BigNumber>();
        _gameManager = transform.parent.GetComponent<ParentComponent>()._gameManager;
        _popUpManager = transform.parent.GetComponent<ParentComponent>()._popUpManager;
    }

    protected virtual void OnEnable()
    {
        CheckPriceColor.CheckPriceColorEvent += new CheckPriceColor.ColorEventHandler(CheckColor);
        SaveLoadData.LoadEventManager += new SaveLoadData.LoadEventHandler(MaxLevelCheck);
    }

    protected virtual void OnDisable()
    {
        // Removing a new delegate instance works because delegates compare equal by target and
        // method.
        CheckPriceColor.CheckPriceColorEvent -= new CheckPriceColor.ColorEventHandler(CheckColor);
        SaveLoadData.LoadEventManager -= new SaveLoadData.LoadEventHandler(MaxLevelCheck);
    }

    public void CheckPrice()
    {
        // Nothing is spent while every artifact the warrior level lets Check roll is maxed:
        // the reroll in Upgrade would never end.
        int first = _warriorUpgrade_Level._curLevel < 25 ? 3 : _warriorUpgrade_Level._curLevel < 75 ? 1 : 0;
        // The scan starts at the pool's lower bound; at warrior level 30 it starts at index 1.
        while (first < _artifacts.Length && _artifacts[first]._curLevel >= _artifacts[first]._maxLevel)
            first++;
        if (first.Equals(_artifacts.Length))
            return;

        if (_gameManager._diamond >= _initPrice)
        {
            _gameManager._diamond -= _initPrice;
            _gameManager._diamondText.text = _bigNumber.ChangeBigNumber(_gameManager._diamond);

            ES2.Save(_gameManager._diamond, _savefileName + "Dia");

            Check();
        }
        else
        {
            // With too few diamonds, caution popup 1 is shown and nothing else changes.
            _popUpManager.CautionPopUp(1);
        }
    }

    private void Check()
    {
       if(_warriorUpgrade_Level._curLevel < 25)
        {
            // Random.Range with ints excludes its upper bound, so the index runs from the level's
            // start index to the last artifact.
            Upgrade(Random.Range(3, _artifacts.Length));
        }
       else if(_warriorUpgrade_Level._curLevel < 75)
        {
            Upgrade(Random.Range(1, _artifacts.Length));
        }
       else
        {
            Upgrade(Random.Range(0, _artifacts.Length));
        }
    }

    private void Upgrade(int num)
    {
        // A maxed artifact causes a reroll through Check, which recurses until an unmaxed one is
        // hit; CheckPrice makes sure the pool holds one.
        if(_artifacts[num]._curLevel >= _artifacts[num]._maxLevel)
        {
            Check();
        }
        else
        {
            ArtifactActive(num);
        }
    }

    private void ArtifactActive(int num)
    {
        _popUpManager.ArtifactPopUp(_artifacts[num]._image.sprite, _artifacts[num]._name.text);
        _artifacts[num].UpgradePublic();

        // Passing null is harmless because MaxLevelCheck never reads its argument.
        MaxLevelCheck(null);
    }

    private void CheckColor(Color buyColor, Color notBuyColor)
    {
        if(_buyBtnImage != null)
        {
            if(_gameManager._diamond >= _initPrice)
            {
                _buyBtnImage.color = buyColor;
            }
            else
            {
                _buyBtnImage.color = notBuyColor;
            }
        }
    }

    /// <summary>
    /// Counts maxed artifacts over the whole array, whatever the warrior level. Only when every
    /// artifact is maxed does the price read "Max" and the button stop responding.
    /// </summary>
    private void MaxLevelCheck(ES2Data es2data)
    {
        int maxCount = 0;

        for (int i = 0; i < _artifacts.Length; i++)
        {
            if (_artifacts[i]._curLevel >= _artifacts[i]._maxLevel)
            {
                maxCount++;
            }
        }

        if (maxCount.Equals(_artifacts.Length))
        {
            _priceText.text = "Max";
            _priceBtn.enabled = false;
        }
    }
}
