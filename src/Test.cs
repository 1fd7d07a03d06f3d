using System;
using ImageAndVideoPicker;
using UnityEngine;
using UnityEngine.UI;
public class Test : MonoBehaviour
{
    public MeshRenderer renderer;

    public AdvancedButton ab;

    // Start is called before the first frame update
    private void Start()
    {
        // ab must be assigned before Start runs, or this line throws NullReferenceException and no
        // click actions get registered.
        this.ab.AddOnClickAction(ActionInfo.GetOne(() => {
            Debug.Log("before");
        }, 0f, string.Empty, AudioManager.SoundType.SFX), ActionInfo.GetOne(() => {
            Debug.Log("after");
        }, 5f, string.Empty, AudioManager.SoundType.SFX), BAT.ShakeScale);
    }

    // Update is called once per frame
    private void Update()
    {
    }
}
