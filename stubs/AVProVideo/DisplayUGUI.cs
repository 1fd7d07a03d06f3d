// Stand-in for AVPro Video's DisplayUGUI (RenderHeads.Media.AVProVideo): a UI graphic where the video would show; draws nothing.
using UnityEngine.UI;

namespace RenderHeads.Media.AVProVideo
{
    public class DisplayUGUI : MaskableGraphic
    {
    }
}
