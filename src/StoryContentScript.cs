/*
 * Builds the page views of the current story under ContentRoot, holds them and hands them out by
 * index. LoadContent runs three steps in order through CoroutineManager: activate the object, size
 * and fill the pages, then run an optional callback. Page objects are reused when the story has
 * the same page count and rebuilt otherwise. Each page receives its data, size and view type
 * through StoryItemScript.SetData.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
public class StoryContentScript : UGUIBehaviour
{
    public Transform ContentRoot;
    public GameObject StoryItemPrefab;
    public RectTransform ControlAreaPanel;
    public bool IsPlayingVoiceOver = false;
    private Vector2 m_PageSize;
    /// <summary>
    /// Page width as a fraction of page height. The field is static, so every instance shares it.
    /// </summary>
    public static float CELL_RATIO = 0.687f;

    /// <summary>
    /// Pages in display order; GetPage indexes into this list.
    /// </summary>
    private List<StoryItemScript> m_PageScripts = new List<StoryItemScript>();
    public Vector2 PageSize
    {
        get { return m_PageSize; }
        set { m_PageSize = value; }
    }

    /// <summary>
    /// Returns null instead of throwing for an index outside the list, for example before
    /// LoadContent has built any page.
    /// </summary>
    public StoryItemScript GetPage(int index)
    {
        if (index < m_PageScripts.Count && index >= 0)
        {
            return m_PageScripts[index];
        }
        return null;
    }


    void Start()
    {
    }

    void OnEnable()
    {
    }

    void Update()
    {

    }



    public void LoadContent(StoryViewType viewType, UnityAction onPageDataLoaded = null)
    {
        // When no story is current, nothing runs, including the callback.
        if (StoryManager.Instance.CurrentStory != null)
        {
            // Activation is the first action, so the object is active when the next action reads
            // its size.
            CoroutineManager.Instance.DoAction(new List<Action>
                {
                    () =>
                    {
                        gameObject.SetActive(true);
                    },
                    () =>
                    {
                        if (!rectTransform)
                        {
                            return;
                        }
                        var pageData = StoryManager.Instance.CurrentStory.PagesData;
                        // Width follows height at CELL_RATIO. A panel 1000 high gives pages 687 by
                        // 1000, and the control area gets the same size.
                        PageSize = new Vector2(
                            rectTransform.rect.height * CELL_RATIO,
                            rectTransform.rect.height);

                        ControlAreaPanel.sizeDelta = PageSize;
                        Log.d("Scroll Rect: " + PageSize);
                        // If the page count differs from the story's, every existing page is
                        // destroyed and the list is cleared. The empty list then sets create, so
                        // fresh pages are built. With a matching count, the existing pages are
                        // updated in place.
                        if (m_PageScripts.Count != pageData.Count)
                        {
                            // Re generate stories
                            for (int i = 0; i < m_PageScripts.Count; i++)
                            {
                                Destroy(m_PageScripts[i].gameObject);
                            }
                            m_PageScripts.Clear();
                        }
                        bool create = false;
                        if (m_PageScripts.Count == 0)
                        {
                            create = true;
                        }
                        for (int i = 0; i < pageData.Count; i++)
                        {
                            var data = pageData[i];
                            if (create)
                            {
                                var story = GameObject.Instantiate(StoryItemPrefab);
                                story.transform.SetParent(ContentRoot);
                                story.transform.localScale = Vector3.one;
                                var script = story.GetComponent<StoryItemScript>();
                                // SetData also runs the page's Init for viewType.
                                script.SetData(StoryManager.Instance.CurrentStory, data, PageSize, viewType);
                                m_PageScripts.Add(script);
                            }
                            else
                            {
                                m_PageScripts[i].SetData(StoryManager.Instance.CurrentStory, data, PageSize, viewType);
                            }
                        }
                    },
                    () =>
                    {
                        // Runs after the page step, so the callback sees every page already set.
                        if (onPageDataLoaded != null)
                        {
                            onPageDataLoaded();
                        }
                    }
                });
        }
    }

}
