/*
 * Showing a story view loads content for every view type except the list. Hiding the edit view
 * clears the control panel's selection when a panel exists.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class StoryViewBaseScript : UGUIBehaviour
{
	public StoryViewType ViewType;
	public StoryContentScript ContentScript;

	private void OnDestroy(){
		
	}

	private void Update(){

	}

	public virtual void OnViewShow(){
        if (ViewType != StoryViewType.StoryList)
        {
            ContentScript.LoadContent(ViewType);
        }
	}

	public virtual void OnViewHide(){
		switch (ViewType) {
		case StoryViewType.StoryList:
                break;
            case StoryViewType.StoryPreview:
                break;
		case StoryViewType.StoryEdit:
			if (ControlPanel.Instance != null) {
				ControlPanel.Instance.SelectOne (null);
			}
				break;
		case StoryViewType.StoryPlay:
                break;
		}
	}
}
