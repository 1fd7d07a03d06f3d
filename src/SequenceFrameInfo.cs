/// <summary>
/// Holds plain public fields describing a sprite-sheet animation: full sheet and single-cell pixel
/// sizes, the grid's frame counts, total frames, playback direction, duration and looping, with
/// both flags stored as ints. It has no behavior.
/// </summary>
public class SequenceFrameInfo
{
    public int width;                                // 序列帧原图宽度
    public int height;                              // 序列帧原图高度
    public int cell_width;                          // 序列帧单帧的宽度
    public int cell_height;                         // 序列帧单帧的高度
    public int numX;                                // 序列帧幅图X方向上帧的数量
    public int numY;                                // 序列帧幅图Y方向上帧的数量
    public int totalframe;                          // 序列帧动画的总帧数
    public int isvertical;                          // 序列帧动画方向（0水平，1垂直）
    public double duration;                        // 序列帧动画播放时间
    public int isloop;                              // 序列帧是否循环
}
