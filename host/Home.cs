// The Home scene: logo, the four ways in (selfie, video, album, comic), rating, store, privacy link and the cross-promotion button.
using Plugin_Ext;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Every field of HomeSceneScript is filled before the canvas is activated as the last step.
    /// </summary>
    static void Home()
    {
        var camera = MainCamera();
        EventSystemObject();

        GameObject canvas;
        var panel = Canvas(out canvas);
        var logo = At("Logo", panel, Top, new Vector2(0, -800), new Vector2(1400, 900));
        var logoAnim = Fill("LogoAnim", logo);
        // The Button sits on the same object as the SkeletonGraphic that becomes the script's
        // LogoAnim.
        var skeleton = logoAnim.gameObject.AddComponent<SkeletonGraphic>();
        logoAnim.gameObject.AddComponent<Button>();

        var script = Fill("HomeScene", panel).gameObject.AddComponent<HomeSceneScript>();
        script.Logo = logo.gameObject;
        script.LogoAnim = skeleton;
        // The four ways in form a two-by-two grid. Centres are 900 apart across and 850 down, so
        // the 700-wide squares leave gaps of 200 and 150.
        script.Selfie = AdvancedButton(At("Selfie", panel, Centre, new Vector2(-450, 100), new Vector2(700, 700)));
        script.Video = AdvancedButton(At("Video", panel, Centre, new Vector2(450, 100), new Vector2(700, 700)));
        script.Album = AdvancedButton(At("Album", panel, Centre, new Vector2(-450, -750), new Vector2(700, 700)));
        script.Comic = AdvancedButton(At("Comic", panel, Centre, new Vector2(450, -750), new Vector2(700, 700)));
        // Centres 320 apart, at 260 wide, leave 60 between RateUs and PrivacyPolicy.
        script.RateUs = AdvancedButton(At("RateUs", panel, TopLeft, new Vector2(200, -200), new Vector2(260, 260)));
        script.PrivacyPolicy = AdvancedButton(At("PrivacyPolicy", panel, TopLeft, new Vector2(520, -200), new Vector2(260, 260)));
        script.StoreBtn = AdvancedButton(At("StoreBtn", panel, Bottom, new Vector2(700, 0), new Vector2(300, 300)));
        // MoreGameBtn gets a MoreGameButton rather than an AdvancedButton.
        var moreGame = At("MoreGameBtn", panel, TopRight, new Vector2(-200, -200), new Vector2(260, 260));
        Image(moreGame);
        script.MoreGameBtn = moreGame.gameObject.AddComponent<MoreGameButton>();
        // The prefab is only loaded, not instantiated; Resources.Load gives null when no prefab is
        // at that path.
        script.particles = Resources.Load<GameObject>("Prefabs/Particles/SwitchFilter");
        script.camera = camera;
        canvas.SetActive(true);
    }
}
