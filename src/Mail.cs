/*
 * Shows one postbox mail entry and claims it. Init fills its texts from the reward count, the
 * remaining time and the message. ClickGetBtn then asks NaNooManager to use the item by uid, or,
 * for a buff mail while the buff icon is showing, opens a buff popup instead. While a mail action
 * runs, every enabled Mail hides its button through the static NaNoo events.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Mail : MonoBehaviour
{
    public BigNumber _bigNumber;
    public PopUpManager _popUpManager;
    /// <summary>
    /// Both this field and _uid are set only in Init, so Init must run before ClickGetBtn.
    /// </summary>
    NaNooManager _naNooManager;

    public Text _title;
    public Text _countText;
    public Text _msgText;
    public Text _limitTimeText;

    //0 = payLv
    //1 = coin
    //2 = buff
    //3 = cash
    //4 = spin
    public int _kindNum;

    public GameObject _buffIcon;
    public bool _2xBuff;

    string _uid;

    public GameObject _btn;

    void OnEnable()
    {
        // The events are static, so each enabled mail subscribes itself. Unsubscribing in
        // OnDisable stops hidden mails from toggling their buttons.
        NaNooManager.NanooMailEventStart += MailEventStart;
        NaNooManager.NanooMailEventEnd += MailEventEnd;
    }

    void OnDisable()
    {
        NaNooManager.NanooMailEventStart -= MailEventStart;
        NaNooManager.NanooMailEventEnd -= MailEventEnd;
    }

    public void Init(NaNooManager naNooManager, string uid, double count, double limitTime, string msg)
    {
        _naNooManager = naNooManager;
        _uid = uid;

        string day = null;
        string hour = null;
        // The seconds are split into days and hours, and minutes are dropped. For example, 90000
        // becomes "1d 1h", 86400 becomes "1d " and 1800 becomes an empty string.
        TimeSpan t = TimeSpan.FromSeconds(limitTime);
        if (t.Days != 0)
        {
            day = t.Days.ToString() + "d ";
        }
        if (t.Hours != 0)
        {
            hour = t.Hours.ToString() + "h";
        }
        _limitTimeText.text = day + hour;

        switch (_kindNum)
        {
            case 0: //pay
                _countText.text = _title.text;
                break;
            case 1: //coin
                _countText.text = _bigNumber.ChangeBigNumber(count) + " " + _title.text;
                break;
            case 2: //buff
                _countText.text = _title.text + " (" + count + "m)";
                break;
            case 4: //spin
                _countText.text = _title.text + " (" + count + "m)";
                break;
            // Kind 3 and any unlisted kind are shown with an "Lv" suffix.
            default:
                _countText.text = _title.text + " (" + count + "Lv)";
                break;
        }

        // The message is hidden when it is the literal text "null", not a null reference.
        if (msg != "null")
        {
            _msgText.text = msg;
        }
        else
        {
            _msgText.gameObject.SetActive(false);
        }
    }

    public void ClickGetBtn()
    {
        // Starting the mail event comes first, so the buttons are hidden before the item is used
        // or the popup opens.
        _naNooManager.MailEventStart();

        if (_kindNum.Equals(2))
        {
            // When the buff icon is active, the mail is not used. Instead, the popup gets the
            // opposite of _2xBuff.
            if (_buffIcon.activeInHierarchy == true)
            {
                if (_2xBuff == true)
                {
                    _popUpManager.BuffMailClick(false);
                }
                else
                {
                    _popUpManager.BuffMailClick(true);
                }
            }
            else
            {
                _naNooManager.PostboxItemUse(_uid, gameObject);
            }
        }
        else
        {
            _naNooManager.PostboxItemUse(_uid, gameObject);
        }
    }

    void MailEventStart()
    {
        _btn.SetActive(false);
    }

    void MailEventEnd()
    {
        _btn.SetActive(true);
    }
}
