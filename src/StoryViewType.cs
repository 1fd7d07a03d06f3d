/*
 * Lists four story screens in order: list, preview, edit and play.
 */
using UnityEngine;

public enum StoryViewType
{
    StoryList,
    StoryPreview,
    StoryEdit,
    StoryPlay
}
