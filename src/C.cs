/*
 * Holds the app's shared constants and path builders: scene, window and audio names, resource
 * folder roots, face-part keys, video settings and store product ids. Most Get methods pass a
 * fixed root and a caller-supplied name to the private PathCombine helper, so callers supply only
 * the name. The voice-over pickers keep static counters, so each call's result depends on how many
 * calls came before it. The static constructor runs before any static field or method is first
 * used, and it replaces the video size and video folder set by the field initializers.
 * GetTextureName and GetVideoFilePath also create their folder on disk when they run.
 */
using System;
using System.IO;
using UnityEngine;

public class C
{
    /// <summary>
    /// Const fields are copied into the calling code when that code is compiled, so changing one
    /// means rebuilding the callers. The static string fields below are read at run time and can be
    /// reassigned.
    /// </summary>
    public const string PROJECT_NAME = "Summer Party Makeup";
    public const string STUDIO_SITE = "http://www.pelmeren.com/";
    public const string STUDIO_PRIVACY_SITE = "http://www.pelmeren.com/privacy/";
    public const string GAME_SITE = "https://www.pelmeren.com/princess-mirror";
    /// <summary>
    /// 60*60*24 = 86400 seconds, computed at compile time.
    /// </summary>
    public const long OneDaySeconds = 60*60*24;
    public const string HasRated = "HasRated";
    public const int HOME_TIMES_BEFORE_RATEUS = 3;
    public const string MODULE_NAME_HOME = "selfie1.0_home";
    public const string MODULE_NAME_SELFIE = "selfie1.0_core_selfie";
    public const string MODULE_NAME_VIDEO = "selfie1.0_core_video";
    public const string MODULE_NAME_ALBUM = "selfie1.0_core_album";
    public const string MODULE_NAME_COMIC = "selfie1.0_core_comic";
    public const float SCENE_LOADING_TIME = 0.5f;
	
    public static float SHOW_TIME = 17;
    public static float BUTTON_ACTION_DELAY_WITH_SOUND = 1.5f;
    /// <summary>
    /// Built once, from Unity's writable per-app folder, when the class is first initialised.
    /// TEXTURE_CACHED_ROOT below is added to it by plain concatenation, not through PathCombine.
    /// </summary>
    public static string CACHED_ROOT = Application.persistentDataPath + "/Cache/";
    public static string CASCADE_FILE = "haarcascade_frontalface_alt.xml";
    public static string LANDMARK_FILE_NAME = "shape_predictor_68_face_landmarks_for_mobile.dat";
    public static string HOME_SCENE_NAME = "Home";
    public static string COMIC_SCENE_NAME = "Comic";
    public static string SELFIE_SCENE_NAME = "Selfie";
	public static string VIDEO_SCENE_NAME = "Video";
    public static string PHOTO_EDIT_SCENE = "PhotoEdit";
    public static string SAVE_AND_SHARE_SCENE = "SaveAndShare";
    public static string LAUNCH_SCENE_NAME = "Launch";
    public static string POPUP_WINDOW_PREFAB_ROOT = "Prefabs/UIElement/";
    
    public static string STORE_WINDOW_NAME = "StorePanel";
    public static string MINISTORE_WINDOW_NAME = "MiniStorePanel";
    public static string ALERT_WINDOW_NAME = "AlertPanel";
    public static string OK_CANCEL_WINDOW_NAME = "OkCancelPanel";
    public static string RATEUS_WINDOW_NAME = "RateUsPanel";

    public static string STORY_DATA_ROOT = "stories/";
    /// <summary>
    /// Field initializers run in text order, so STORY_DATA_ROOT is already set here and the result
    /// is "stories/StoryData".
    /// </summary>
    public static string STORY_LIST_DATA_PATH = STORY_DATA_ROOT + "StoryData";
    public static string STORY_TEXTURE_ROOT = "Stories/";
    public const string STORE_FILTERS_PACK = "filters";
    public static string STORE_FILTERS_PACK_ICON = "Filter_pack";
    public const string STORE_COMICS_PACK = "comics";
    public static string STORE_COMICS_PACK_ICON = "Comic_pack";
    public const string STORE_DECORATES_PACK = "decorates";
    public static string STORE_DECORATES_PACK_ICON = "Decoration_Pack";

    public const string AUDIO_ROOT = "Audios/";
    public const string FILTER_AUDIO_ROOT = "Audios/FilterBGM/";
    public const string SFX_AUDIO_ROOT = "Audios/SFX/";
    public const string VOICEOVER_AUDIO_ROOT = "Audios/VoiceOver/";

    public const string SFX_SHOP_BUY = "Audios/SFX/button_shop_buy";
    public const string BTN_FUNCTION_CLICK = "Audios/SFX/anniu_katong5";
    public const string GROOT_CLICK_SOUND_NAME = "Audios/SFX/anniu-katong7";

    public const string BTN_BACK = "Audios/SFX/back";
    public const string BTN_CANCEL = "Audios/SFX/cancel";
    public const string POP_SHOP_AUDIO_OPEN = "Audios/SFX/pop_up_open";
    public const string POP_SHOP_AUDIO_CLOSE = "Audios/SFX/pop_up_close";

    // VoiceOver
    public const string VO_LOGO = "Audios/VoiceOver/VO_logo";
    public const string VO_SELFIE = "Audios/VoiceOver/VO_selfie";
    public const string VO_RECORD = "Audios/VoiceOver/VO_record";
    public const string VO_ABLUM = "Audios/VoiceOver/VO_ablum";
    public const string VO_COMIC = "Audios/VoiceOver/VO_comic";

    // sfx.
    public const string SFX_RECORD_START = "Audios/SFX/record_start";
    public const string SFX_RECORD_STOP = "Audios/SFX/record_stop";
    public const string SFX_MAGIC_SPELL = "Audios/SFX/Magic_Spell";

    public const string HOME_BGM = "Audios/home bgm";
    public const string MAGIC_WAND = "Audios/SFX/MagicWand";
    public const string AUDIO_BUTTON_CAMERA = "Audios/SFX/button_camera";

    private const string COMIC_VOICOVER_ROOT = "Audios/VoiceOver/Comics/";

    public const float RECORD_DURATION = 15;

    #region UI config.

    /// <summary>
    /// Example: "AlertPanel" gives "Prefabs/UIElement/AlertPanel". The root already ends in a
    /// slash, so Path.Combine adds no second separator.
    /// </summary>
    public static string GetWindowPrefab(string name)
    {
        return PathCombine(POPUP_WINDOW_PREFAB_ROOT, name);
    }

    #endregion

    #region Story.
    public static string GetStoryData(string path)
    {
        return PathCombine(STORY_DATA_ROOT, path);
    }

    public static string GetStoryTexPath(string storyName, string imgName)
    {
        return PathCombine(STORY_TEXTURE_ROOT, imgName);
    }
    #endregion

    #region Audio.
    /// <summary>
    /// Entries are picked by index in the voice-over pickers below. Each one is a file name with no
    /// extension, prefixed later with the common voice-over folder.
    /// </summary>
    static string[] commonVOs = new string[] {
        "1 - I love it",
        "2 - humm. it's very comfortable",
        "3 - big surprise",
        "4 - hhhh it's funny",
        "5 - cool stuff on you",
        "6 - very nice",
        "7 - let us party",
        "8 - It fits you perfectly",
    };
    /// <summary>
    /// GetRandomBGM can pick any entry and adds FILTER_AUDIO_ROOT in front of it.
    /// </summary>
    static string[] bgms = new string[] {
     "Chasing the Dolphins on the Sea",
     "feeling-fantasdtic",
     "funny_sunny_day",
     "Happy Day",
     "Happy Faces",
     "Happy Ukulele Advert Loop",
     "happy-whistle",
     "holiday-on-the-sea",
     "in-the-garden-of-eden",
     "LATIN SUMMER",
     "puddle-splash",
     "Summer Games",
     "Summer Party",
     "Summer Ukulele Tune",
     "summer-fun",
     "Sunny Day",
     "sweet-ukulele",
     "Upbeat Ukulele",
  };

    /// <summary>
    /// Counts calls to GetRandomVOselfie for the whole run of the app. Because it is static, it is
    /// not reset when a scene loads.
    /// </summary>
    static int selfieVoCount = 0;

    public static string GetRandomBGM()
    {
        // The integer overload of Random.Range leaves out its upper bound, so bgmId runs from 0 to
        // 17 and each of the 18 names can be picked.
        int bgmId = UnityEngine.Random.Range(0, bgms.Length);
        return FILTER_AUDIO_ROOT + bgms[bgmId];
    }

    public static string GetRandomVOselfie()
    {
        // All eight indexes are allowed, so every entry of commonVOs can be chosen.
        int[] acceptIds = new int[] { 0, 1, 2, 3, 4, 5, 6, 7 };


        string vo = string.Empty;
        // Only every fourth call gives a line. With the counter at 0, 4, 8 and so on a random clip
        // is picked; at 1, 2 and 3 the result is an empty string, which callers get three calls in
        // four.
        if (selfieVoCount % 4 == 0)
        {
            int voId = UnityEngine.Random.Range(0, acceptIds.Length);
            vo = commonVOs[acceptIds[voId]];
        }
        else
        {
            vo = string.Empty;
        }

        // The counter goes up after the check, so the first call of the run always picks a clip.
        selfieVoCount++;

        // Example: picking index 2 returns "Audios/VoiceOver/Common/3 - big surprise".
        return string.IsNullOrEmpty(vo) ? string.Empty : "Audios/VoiceOver/Common/" + vo;
    }

    /// <summary>
    /// Kept apart from selfieVoCount, so edit prompts and selfie prompts each follow their own
    /// every-fourth-call pattern.
    /// </summary>
    static int editVoCount = 0;
    static int currentEditVo = 0;

    public static string GetRandomVOedit()
    {
        int[] acceptIds = new int[] { 0, 2, 5 };

        string vo = string.Empty;
        // Uses the same every-fourth-call rule as GetRandomVOselfie, but counts with editVoCount.
        if (editVoCount % 4 == 0)
        {
            int voId = UnityEngine.Random.Range(0, acceptIds.Length);
            vo = commonVOs[acceptIds[voId]];
        }
        else
        {
            vo = string.Empty;
        }

        editVoCount++;

        return string.IsNullOrEmpty(vo)? string.Empty : "Audios/VoiceOver/Common/" + vo;
    }

    public static string GetComicVoiceOver(string comicName)
    {
        // Joined by concatenation, not PathCombine. A comic named "beach" gives
        // "Audios/VoiceOver/Comics/comic_beach", and a null name gives the prefix alone.
        return "Audios/VoiceOver/Comics/comic_" + comicName;
    }

    public static string GetFilterAudioPath(string audioName)
    {
        // Replace removes every ".mp3" anywhere in the joined path, not only at the end. So
        // "song.mp3" gives "Audios/FilterBGM/song", and a name without the extension passes
        // through unchanged.
        return PathCombine(FILTER_AUDIO_ROOT, audioName).Replace(".mp3","");
    }

    public static string GetSFXAudioPath(string audioName)
    {
        return PathCombine(SFX_AUDIO_ROOT, audioName).Replace(".mp3", "");
    }

    public static string GetVoiceOverAudioPath(string audioName)
    {
        return PathCombine(VOICEOVER_AUDIO_ROOT, audioName).Replace(".mp3", "");
    }

    public static string BGM_HOME = "peaceful_roads";

    /// <summary>
    /// Unlike the roots above, this is a full file-system path inside the streaming assets folder.
    /// GetAudioStreamingPath adds the extension to it rather than removing it.
    /// </summary>
    public static string AUDIO_STREAMING_ROOT = Application.streamingAssetsPath + "/Audio/FilterBGM/";

    public static string GetAudioStreamingPath(string name)
    {
        // Example: "Sunny Day" becomes AUDIO_STREAMING_ROOT + "Sunny Day.mp3". A name that already
        // ends in ".mp3" would end in ".mp3.mp3".
        string pathToFile = PathCombine(AUDIO_STREAMING_ROOT, name) + ".mp3";
        Log.d("Stream Audio:" + pathToFile);
        return pathToFile;
    }
    #endregion

    #region Texture.
    public static string TEX_KEY_PHOTO = "Photo";
    public static string TEX_KEY_PHOTO_WITH_STICKER = "PhotoWithSticker";
    public static string TEX_KEY_LONG_COMIC = "comic";
    public static string TEXTURE_CACHED_ROOT = CACHED_ROOT + "/textures/";

    /// <summary>
    /// Makes sure the cache folder exists, then returns a new path each time. Key "Photo" gives
    /// "Photo__" followed by a fresh Guid and ".png", so repeated calls with the same key get
    /// different file names.
    /// </summary>
    public static string GetTextureName(string key)
    {
        // Only the folder is created here. The returned file does not exist yet; the caller writes
        // it.
        if (!Directory.Exists(TEXTURE_CACHED_ROOT))
        {
            Directory.CreateDirectory(TEXTURE_CACHED_ROOT);
        }

        return PathCombine(TEXTURE_CACHED_ROOT, key + "__" + Guid.NewGuid() + ".png");
    }
    #endregion

    #region Filter Data.
    public static string MATERIAL_ROOT = "Shaders/_FilterMat/";
    public static string DECORATE_MATERIAL_ROOT = "Materials/_DecorateMat/";
    public static string BLEND_ROOT = "Textures/Blends/";
    public static string FILTER_PARTICLE_ROOT = "Prefabs/_Particle/";
    public static string SPINE_ANIMATION_NAME = "animation";
    public static string DECORATE_SPINE_ROOT = "FilterSetAnim/";
    public static string DECORATE_TEX_ROOT = "Textures/decorates/";


    public static string GetMaterialPath(string matName)
    {
        return PathCombine(MATERIAL_ROOT, matName);
    }

    public static string GetDecorateMatPath(string matName)
    {
        return PathCombine(DECORATE_MATERIAL_ROOT, matName);
    }

    public static string GetBlendTex(string texName)
    {
        return PathCombine(BLEND_ROOT, texName);
    }

    public static string GetParticleName(string goName)
    {
        return PathCombine(FILTER_PARTICLE_ROOT, goName);
    }

    /// <summary>
    /// Adds one folder level: "hat" and "front" give "Textures/decorates/hat/front".
    /// </summary>
    public static string GetDecorateTexPath(string resName, string partName)
    {
        return PathCombine(DECORATE_TEX_ROOT, resName + "/" + partName);
    }

    /// <summary>
    /// Same shape as GetDecorateTexPath but under the spine root: spineName is the folder and
    /// assetName is the entry inside it.
    /// </summary>
    public static string GetDecorateSpineData(string spineName, string assetName)
    {
        return PathCombine(DECORATE_SPINE_ROOT, spineName + "/" + assetName);
    }
    #endregion

    #region Stickers.
    public static string STICKER_TEX_ROOT = "Stickers/";
    public static string STICKER_DATA_FILE = "StickerData";

    public static string GetStickerPath(string stickerName)
    {
        return PathCombine(STICKER_TEX_ROOT, stickerName);
    }
    #endregion

    public static string FILTER_DATA_FILE = "FilterData";

    #region Common.
    public static string PREFAB_ROOT = "Prefabs/";


    public static string GetPrefabPath(string prefabName)
    {
        return PathCombine(PREFAB_ROOT, prefabName);
    }
    #endregion

    #region Face Part.
    public static string NOSE_PART = "NosePart";
    public static string CROWN_PART = "CrownPart";
    public static string EYE_GLASSES_PART = "EyeGlassesPart";
    public static string EYE_SHADOW_PART = "EyeShadowPart";
    public static string LIPS_PART = "LipsPart";
    public static string CHEEK_PART = "CheekPart";
    public static string WREATH_PART = "WreathPart";
    public static string CAT_EAR_PART = "CatEarPart";
    public static string DEER_HORN_PART = "DeerHornPart";
    public static string SLOP_HAT_PART = "SlopHatPart";
    public static string HAIR_PART = "HairPart";
    #endregion

    #region UI Depth
    public static int PART_DEPTH = 5;
    #endregion

    #region Video
    /// <summary>
    /// These are defaults only. The static constructor replaces width and height from the screen
    /// size before other code can read them.
    /// </summary>
    public static int VIDEO_WIDTH = 480;
    public static int VIDEO_HEIGHT = 960;
    public static int VIDEO_FRAME_RATE = 30;
    public static int VIDEO_BITRATE = 3000;

    /// <summary>
    /// The static constructor replaces this with the persistent data folder itself.
    /// GetVideoFilePath therefore uses that folder, not a "/videos/" sub-folder.
    /// </summary>
    public static string VIDEO_PATH = Application.persistentDataPath + "/videos/";
    public static string VIDEO_NAME = "pm_";

    public static string GetVideoFilePath()
    {
        // Creates the folder on first use, so the returned path points into a folder that exists.
        if (!Directory.Exists(VIDEO_PATH))
        {
            Directory.CreateDirectory(VIDEO_PATH);
        }

        return PathCombine(VIDEO_PATH, GetVideoFileName());
    }

    public static string GetVideoFileName()
    {
        // The stamp is the local day, month, two-digit year, then hour, minutes, seconds and
        // milliseconds. hh is the 12-hour clock, and no AM/PM marker is written. The name starts
        // with VIDEO_NAME and ends in ".mp4".
        return VIDEO_NAME + DateTime.Now.ToString("ddMMyy-hhmmss.fff") + ".mp4";
    }
    #endregion

    #region IAP
    private const string IAPID_ALL_AM = "com.pelmeren.summer_selfieparty.fullversion";
    private const string IAPID_PACK_COMIC_AM = "com.pelmeren.summer_selfieparty.comic";
    private const string IAPID_PACK_FILTER_AM = "com.pelmeren.summer_selfieparty.filter";
    private const string IAPID_PACK_DECORATION_AM = "com.pelmeren.summer_selfieparty.decorations";
    private const string IAPID_PACK_NOADS_AM = "com.pelmeren.summer_selfieparty.noads";

    private const string IAPID_ALL_GP = "com.pelmeren.summer_selfie_party.unlockall";
    private const string IAPID_PACK_COMIC_GP = "com.pelmeren.summer_selfie_party.comic";
    private const string IAPID_PACK_FILTER_GP = "com.pelmeren.summer_selfie_party.filter";
    private const string IAPID_PACK_DECORATION_GP = "com.pelmeren.summer_selfie_party.decorations";
    private const string IAPID_PACK_NOADS_GP = "com.pelmeren.summer_selfie_party.noads";

    public const string GOODS_STORE_KEY = "Goods";
    /// <summary>
    /// Callers pass these keys to GetIAPID. The private product ids around them can only be reached
    /// through that method.
    /// </summary>
    public const string IAP_ITEM_ALL_KEY = "IAPID_ALL";
    public const string IAP_ITEM_COMIC_KEY = "IAPID_COMIC";
    public const string IAP_ITEM_FILTER_KEY = "IAPID_FILTER";
    public const string IAP_ITEM_DECORATION_KEY = "IAPID_DECORATION";
    public const string IAP_ITEM_NOADS_KEY = "IAPID_NOADS";

    /// <summary>
    /// Maps one of the IAP_ITEM_*_KEY constants to the product id for the current store. Only
    /// Android returns an id; every other platform, and any unknown key, ends in an empty string.
    /// </summary>
    public static string GetIAPID(string key)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            // Reads a static int field named platformCode through AndroidHelper each time this
            // method is called. The value 32 selects the _GP ids, and any other value selects the
            // _AM ids.
            int store = AndroidHelper.getIapManagerAndroidObject().GetStatic<int>("platformCode");
            if (store == 32)
            {
                switch (key)
                {
                    case IAP_ITEM_ALL_KEY:
                        return IAPID_ALL_GP;
                    case IAP_ITEM_COMIC_KEY:
                        return IAPID_PACK_COMIC_GP;
                    case IAP_ITEM_FILTER_KEY:
                        return IAPID_PACK_FILTER_GP;
                    case IAP_ITEM_DECORATION_KEY:
                        return IAPID_PACK_DECORATION_GP;
                    case IAP_ITEM_NOADS_KEY:
                        return IAPID_PACK_NOADS_GP;
                    default:
                        // An unknown key leaves the switch and reaches the empty-string return at
                        // the end.
                        break;
                }
            }
            else
            {
                switch (key)
                {
                    case IAP_ITEM_ALL_KEY:
                        return IAPID_ALL_AM;
                    case IAP_ITEM_COMIC_KEY:
                        return IAPID_PACK_COMIC_AM;
                    case IAP_ITEM_FILTER_KEY:
                        return IAPID_PACK_FILTER_AM;
                    case IAP_ITEM_DECORATION_KEY:
                        return IAPID_PACK_DECORATION_AM;
                    case IAP_ITEM_NOADS_KEY:
                        return IAPID_PACK_NOADS_AM;
                    default:
                        break;
                }
            }
        }

        return string.Empty;
    }
    #endregion


    /// <summary>
    /// C# runs all static field initializers before this body, so the values set here win. The
    /// screen size becomes the video size. If either side is under 128 or over 1920, height is set
    /// to 1280 and width is scaled with integer math. Example: a 1080x2160 screen has a height over
    /// 1920, so height becomes 1280 and width becomes 1080*1280/2160 = 640.
    /// </summary>
    static C()
    {
        VIDEO_WIDTH = Screen.width;
        VIDEO_HEIGHT = Screen.height;
        if (VIDEO_WIDTH < 128 || VIDEO_HEIGHT < 128 || VIDEO_WIDTH > 1920 || VIDEO_HEIGHT > 1920)
        {
            VIDEO_HEIGHT = 1280;
            VIDEO_WIDTH = Screen.width * VIDEO_HEIGHT / Screen.height;
        }

        VIDEO_PATH = Application.persistentDataPath;
        
    }

    /// <summary>
    /// Worked out again on every read. It is 0 once ads have been removed by purchase. Otherwise it
    /// is 190 when the device model string contains "iPad" (case-sensitive match) and 188 for all
    /// other devices.
    /// </summary>
    public static float AdAreaHeight
    {
        get
        {
            if (PluginManager.Instance.IsAdRemovedByIAP)
            {
                return 0f;
            }

            if (SystemInfo.deviceModel.Contains("iPad"))
                return 190f;
            else
                return 188f;
        }
    }

    /// <summary>
    /// Turns null into an empty string before calling Path.Combine, which throws on null. If one
    /// side is empty, Path.Combine returns the other side unchanged; if b is an absolute path, it
    /// returns b and drops a.
    /// </summary>
    static string PathCombine(string a, string b)
    {
        if (a == null)
            a = string.Empty;

        if (b == null)
            b = string.Empty;
        
        return Path.Combine(a, b);
    }

    /// <summary>
    /// Walks the folder tree depth first and returns one path per line: first the files directly in
    /// root, then each sub-folder's files and sub-folders in turn. Folder names are not listed,
    /// only files. A missing root, or a tree with no files anywhere, gives an empty string.
    /// </summary>
    public static string PrintDir(string root)
    {
        string info = string.Empty;
        if (Directory.Exists(root))
        {
            String[] files = Directory.GetFiles(root);
            String[] dirs = Directory.GetDirectories(root);

            foreach (var file in files)
            {
                info += file + "\n";
            }

            foreach (var dir in dirs)
            {
                info += PrintDir(dir);
            }
        }

        return info;
    }
}
