/*
 * Drives a flyer that AdManager activates. Enabling it starts a leftward move, shows its button
 * and closes any open reward popups. Clicking routes to AdManager's treasure or goblin handler
 * according to _storkNum. Reaching _goalPos or being clicked deactivates it, and OnDisable then
 * restarts AdManager's timer for the next appearance. The shop button is hidden while the flyer
 * moves and restored afterwards.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StorkMove : PrefabMove
{
    public AdManager _adManager;
    public GameObject _storkBtn, _shopBtn;
    public PopUpManager _popUpManager;
    public int _storkNum;

    protected virtual void Start()
    {
        _moveSpeed = _oriMoveSpeed;
    }

    // 눌렀을 때 반응
    public void ClickBtn()
    {
        if (_storkNum.Equals(0))
            _adManager.TreasureClick();
        else
            _adManager.GoblineClick();
        _storkBtn.SetActive(false);
        // The shop button comes back one second after the click rather than at once.
        Invoke("ResetShopBtn", 1f);
    }

    private void ResetShopBtn()
    {
        _shopBtn.SetActive(true);
    }

    private void OnMouseDown()
    {
        ClickBtn();
    }

    protected override void OnEnable()
    {
        StartCoroutine(Move());
        _storkBtn.SetActive(true);

        for (int i=0; i < _popUpManager._rewardPopUp.Length; i++)
        {
            if (_popUpManager._rewardPopUp[i].gameObject.activeInHierarchy)
            {
                _popUpManager._rewardPopUp[i].SetTrigger("Close");
            }
        }
    }

    private void OnDisable()
    {
        if (_adManager != null)
        {
            _adManager.StartAdTimerCoroutine();
            _storkBtn.SetActive(false);
        }
    }

    protected override IEnumerator Move()
    {
        _shopBtn.SetActive(false);

        do
        {
            yield return null;
            transform.Translate(Vector2.left * _moveSpeed * Time.deltaTime);
        } while (_goalPos <= transform.position.x);

        _adManager._stork[_storkNum].SetActive(false);

        if (!_shopBtn.activeInHierarchy)
            _shopBtn.SetActive(true);
    }
}
