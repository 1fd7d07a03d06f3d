/*
 * Loads the sticker catalogue once, when the singleton is built, and creates sized decal objects
 * from its entries. An entry is looked up by id and its texture is loaded by name. A Decal, or a
 * TextBubbleDecal when the entry has a text field, is then added under DecalRoot.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System;

public class DecalManager : Singleton<DecalManager>
{
	private GameObject m_DecalItem;

	public List<DecalInfo> DecalInfos = new List<DecalInfo>();
	public Dictionary<int, DecalInfo> DecalInfoDic = new Dictionary<int, DecalInfo>();
    public Transform DecalRoot;

	private DecalManager()
	{
        var stickerData = Resources.Load<TextAsset>(C.STICKER_DATA_FILE);
        DecalInfos = LitJson.JsonMapper.ToObject<List<DecalInfo>>(stickerData.text);
        Resources.UnloadAsset(stickerData);
		// ToDictionary throws if two entries share an id.
		DecalInfoDic = DecalInfos.ToDictionary((t) => { return t.id; });
	}

	public GameObject DecalItemPrefab {
		get{
            if (m_DecalItem == null)
            {
                m_DecalItem = Resources.Load<GameObject>(C.GetPrefabPath("UIElement/DecalItem"));
            }
			return m_DecalItem;
		}
	}

    public Decal AddDecalByID(int decalId)
    {
        // The indexer throws KeyNotFoundException for an id not in the catalogue.
        var decalInfo = DecalInfoDic[decalId];
        return AddDecal(decalInfo);
    }
    public Decal AddDecal(DecalInfo decal)
	{
        Texture2D tex = TextureUtils.LoadFromStreamingPath(C.GetStickerPath(decal.name));
        Decal decalItem = CreateDecalGameObject(decal, tex);
        return decalItem;
	}

	private static Decal CreateDecalGameObject(DecalInfo decal, Texture2D tex)
	{
        Decal decalItem = decal.text_field != null ? DecalManager.Instance.DecalItemPrefab.Add<TextBubbleDecal>(DecalManager.Instance.DecalRoot) : DecalManager.Instance.DecalItemPrefab.Add<Decal>(DecalManager.Instance.DecalRoot);
        decalItem.decalInfo = decal;
        float width = 0, height = 0;
        switch (decal.type) {
            case 1:
            case 2:
            case 3:
            case 4:
                case 5:
                // Width is a fraction of the screen width and height keeps the texture's aspect:
                // on a 1080-wide screen, size_rate_w 0.5 with a 200×100 texture gives 540 by 270.
                width = Screen.width * (float)decal.size_rate_w;
                height = width * tex.height / tex.width;
                break;
            case 6:
                width = Screen.width * (float)decal.size_rate_w;
                // Type 6 takes its aspect from one sequence cell instead of the whole texture; a
                // type outside 1–6 stays 0 by 0.
                height = width * decal.sequence.cell_height / decal.sequence.cell_width;
                break;
        }
		Log.d(width + "   " + height);
        decalItem.SetTexture(tex);
        decalItem.SetSize(width, height);

        // The suffix is the millisecond part (0–999) of the current time.
        decalItem.name = decalItem.decalInfo.id.ToString() + DateTime.Now.Millisecond;
        return decalItem;
	}
}
