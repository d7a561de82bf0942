using UnityEngine;

/// <summary>
/// 無効化されたときにこのオブジェクトを非表示にするスクリプトです
/// </summary>
public class OnDisableSet : MonoBehaviour
{
    /// <summary>
    /// 非表示時の処理
    /// </summary>
    private void OnDisable()
    {
        //　このオブジェクトを非表示にする
        gameObject.SetActive(false);
    }
}
