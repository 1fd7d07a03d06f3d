/*
 * Plain data record holding a story's id, lock flag, name, cover image string and pages.
 */
using System.Collections.Generic;
using UnityEngine;

public class StoryData
{
    public int Id;
    public bool IsLocked;
    public string StoryName;
    public string CoverImage;
    public List<StoryPage> PagesData;


}
