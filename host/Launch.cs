// The Launch scene: the splash with the logo, and the back-key handler that lives on across scenes.
using Spine.Unity;
using UnityEngine;

public static partial class Scenes
{
    static void Launch()
    {
        SceneCamera();
        EventSystemObject();
        new GameObject("GameKey").AddComponent<GameKeyScript>();

        GameObject canvas;
        var panel = Canvas(out canvas);
        var logo = At("LogoAnim", panel, Centre, new Vector2(0, 400), new Vector2(360, 360));
        logo.gameObject.AddComponent<SkeletonGraphic>().raycastTarget = false;
        var script = Fill("LaunchScene", panel).gameObject.AddComponent<LaunchSceneScript>();
        script.LogoAnim = logo;
        canvas.SetActive(true);
    }
}
