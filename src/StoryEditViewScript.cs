/*
 * Edit view that loads the current story's pages when shown, and whose rephoto button retakes the
 * face of page 0.
 */
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;


public class StoryEditViewScript : StoryViewBaseScript
{
    public AdvancedButton RephotoBtn;
    public override void OnViewShow()
    {
		ContentScript.LoadContent(ViewType);
    }

    void Start()
    {
        RephotoBtn.AddOnClickAction(() =>
        {
            ContentScript.GetPage(0).TakePhotoForFaceMask();
        });
    }

}
