/*
 * Plain data pairing a story name with its resource path.
 */
using UnityEngine;

public class StoryAssetInfo {
    public string StoryName;
    public string StoryResPath;
}
