using UnityEngine;

public class MoveMain : MonoBehaviour
{
    public ClickPlayer _clickPlayer;
    void OnEnable()
    {
        // The click display is shown only while this object is enabled.
        _clickPlayer.ClickShow();
    }
    void OnDisable()
    {
        // 메인에서 나갈시 클릭시 시간 숫자 랜더러 끔
        _clickPlayer.ClickHide();
    }
}
