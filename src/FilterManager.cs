/*
 * A singleton that holds the filter catalogue, parsed from a JSON text resource, and applies the
 * chosen filter. SwitchFilterSet moves the selection highlight and then queues four steps with
 * CoroutineManager: music and voice, the material, the blend and vignette textures, and the
 * particle prefab. Each loading step passes its result to a callback that the camera scene
 * assigns. OnChangeShader, OnChangeBlend and OnChangeParticle are called without null checks, so
 * they must be set before any switch. A null filter is replaced by an empty FilterInfo, and the
 * same steps run with its unset names.
 */
using System.Collections.Generic;
using System.Linq;
using LitJson;
using UnityEngine;

public class FilterManager : Singleton<FilterManager>
{
    public List<FilterInfo> FilterInfos = new List<FilterInfo>();

    public Dictionary<int, FilterInfo> FilterInfoDic = new Dictionary<int, FilterInfo>();

    public System.Action<AudioClip> OnChangeAudio;
    public System.Action<Material> OnChangeShader;
    public System.Action<Texture2D, Texture2D> OnChangeBlend;
    public System.Action<DecoratePart[]> OnChangeDecorate;
    public System.Action<GameObject> OnChangeParticle;

    private FilterIconScript m_CurrentSelected;

    private FilterInfo m_FilterInfo;

    FilterManager()
    {
        var mJsonString = Resources.Load<TextAsset>(C.FILTER_DATA_FILE).text;
        FilterInfos = JsonMapper.ToObject<List<FilterInfo>>(mJsonString);

        // ToDictionary throws if two entries share a FilterId.
        FilterInfoDic = FilterInfos.ToDictionary(t => t.FilterId);
    }

    public void SwitchFilterSet(FilterInfo filterInfo, FilterIconScript target = null)
    {
        // Choosing the same icon again does nothing. Because CloseFilter passes a null target,
        // closing when no icon is selected also returns here.
        if (m_CurrentSelected == target)
            return;
        if (m_CurrentSelected != null)
        {
            m_CurrentSelected.OnSelected(false);
        }

        m_CurrentSelected = target;
        m_FilterInfo = filterInfo;
        if (m_CurrentSelected != null)
        {
            m_CurrentSelected.OnSelected(true);
        }

        if (filterInfo == null)
        {
            filterInfo = new FilterInfo();
        }
        else
        {
            // The switch effect plays on the first Canvas found, and only for a real filter.
            PlayParticle(Object.FindObjectOfType<Canvas>().transform);
        }

        var actions = new List<System.Action>();

        actions.Add(() =>
        {
            AudioManager.Instance.PlaySound(C.GetRandomBGM(), AudioManager.SoundType.BackgroundMusic, true);
            AudioManager.Instance.PlaySound(C.GetRandomVOselfie(), AudioManager.SoundType.VoiceOver, false);
        });

        actions.Add(() =>
        {
            var mat = Resources.Load<Material>(C.GetMaterialPath(filterInfo.FilterShaderName));
            
            OnChangeShader(mat);
        });

        actions.Add(() =>
        {
            var blendName = C.GetBlendTex(filterInfo.BlendImageName);
            var tex1 = Resources.Load<Texture2D>(blendName);

            Log.d("load blend load1: " + blendName);

            var vignetteName = C.GetBlendTex(filterInfo.VignetteName);
            var tex2 = Resources.Load<Texture2D>(vignetteName);
            Log.d("load blend load2: " + vignetteName);
            OnChangeBlend(tex1, tex2);
        });
        
        actions.Add(() =>
        {
            var particleName = C.GetParticleName(filterInfo.ParticleName);
            var particlePrefab = Resources.Load<GameObject>(particleName);
            
            OnChangeParticle(particlePrefab);
        });

        // The steps are handed over in this order: audio, shader, blend, particle.
        CoroutineManager.Instance.DoAction(actions);
    }

    /// <summary>
    /// Spawns the SwitchFilter prefab centred under parent at half scale and destroys it after 2
    /// seconds.
    /// </summary>
    public void PlayParticle(Transform parent)
    {
        var switchParticle = Resources.Load<GameObject>("Prefabs/Particles/SwitchFilter");
        var particle = Object.Instantiate(switchParticle);
        // Parenting with worldPositionStays false, so the local scale and position set next apply
        // relative to parent.
        particle.transform.SetParent(parent, false);
        particle.transform.localScale = Vector3.one / 2f;
        particle.transform.localPosition = Vector3.zero;
        Object.Destroy(particle, 2f);
    }

    public void CloseFilter()
    {
        SwitchFilterSet(null);
    }

    public FilterInfo CurrentSelectedInfo
    {
        get { return m_FilterInfo; }
    }
}

/// <summary>
/// JSON entries map onto these fields by name.
/// </summary>
public class FilterInfo
{
    public int FilterId;
    public string FilterSetName;
    public string FilterIcon;
    public bool IsLocked;
    public string AudioName;
    public string FilterShaderName;
    public DecoratePart[] DecoratePart;
    public string BlendImageName;
    public string VignetteName;
    public string ParticleName;

    public FilterInfo()
    {
        // DecoratePart starts as an empty array, so a new instance never holds null there.
        DecoratePart = new DecoratePart[0];
    }
}
