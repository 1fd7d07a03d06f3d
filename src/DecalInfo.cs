using System;

/// <summary>
/// デカールデータの情報
/// </summary>
public class DecalInfo
{
    /// <summary>
    /// 選択肢識別ID
    /// table_id
    /// </summary>
    public int id;
    /// <summary>
    /// 画像表示方式（ 0=1コマ画像 / 1=連番アニメ ）
    /// </summary>
    public int type;
    /// <summary>
    /// デカール名
    /// </summary>
    public string name;
    /// <summary>
    /// 選択アイコン
    /// </summary>
    public string icon;
    /// <summary>
    /// 魅了解放されているか
    /// </summary>
    public bool isLocked;
    /// <summary>
    /// フレーム情報
    /// </summary>
    public SequenceFrameInfo sequence;
    /// <summary>
    /// デカールの大きさ
    /// </summary>
    public double size_rate_w;
    /// <summary>
    /// Kept as raw text. Nothing in this class parses or checks the value.
    /// </summary>
    public string alpha_color;
    /// <summary>
    /// テキスト文字（使用するとき）
    /// </summary>
    public TextField text_field;

    /// <summary>
    /// クロマシフトのオンオフ。初期値は使用していない
    /// </summary>
    [NonSerialized]
    public bool chroma_enable = false;
}
