/*
 * Declares enums for view modes, item categories, window animations, render kinds, touch gestures
 * and content kinds, with no logic.
 */
using UnityEngine;

public enum ViewMode
{
    None,
    List,
    Preview,
    EditStory,
    TakePhotoForStory,
    View,
	EditPhoto,
}

public enum ItemType
{
    eNull,
	eComic,
	eFilter,
	eDecorate,
	eAds,
	eAll
}

public enum WindowAnimationType 
{
	None,
	ScaleFromCenter
}
public enum RenderType
{
    /// <summary>
    /// NONE is -1, so the default zero value of RenderType is SINGLE.
    /// </summary>
    NONE = -1,
    SINGLE = 0,
    SEQUENCE  = 1,
    SPINE = 2,
}
public enum TouchAction
{
	None,
	SingleMove,
	SingleRotateAndZoom,
	DoubleMove,
	DoubleRotateAndZoom
}

public enum ContentType
{
    Texture,
    Video
}
