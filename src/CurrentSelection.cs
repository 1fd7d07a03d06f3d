/*
 * Loads the ControlFrame prefab from Resources, names the copy, places it under the given parent
 * and stores its CurrentSelection component in the static Instance. A later call replaces
 * Instance.
 */
using DG.Tweening;
using UnityEngine;

public class CurrentSelection : MonoBehaviour
{
    /// <summary>
    /// シングルトンのキー
    /// </summary>
    public static CurrentSelection Instance;
    void Start()
    {
        
    }

    /// <summary>
    /// 作成
    /// </summary>
    /// <param name="parent">親のゲームオブジェクト</param>
    /// <param name="iconPath">アイコンのパス</param>
    /// <returns></returns>
    public static GameObject Create(GameObject parent, string iconPath)
    {
        //プレファブ取得
        var obj = Instantiate(Resources.Load<GameObject>("ControlFrame"));

        //名前付け
        obj.gameObject.name = "CurrentSelection";
        // Passing false keeps the prefab's local position, rotation and scale under the new
        // parent.
        obj.transform.SetParent(parent.transform, false);

        //シングルトンにする
        Instance = obj.GetComponent<CurrentSelection>();
        // The GameObject is returned, and the component is reached through Instance.
        return obj;
    }
}
