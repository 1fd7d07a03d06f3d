/*
 * Places and animates one face-attached sprite, mesh or Spine object from landmark points.
 * UpdateVertices receives the points in webcam-texture pixels and builds an eye-line axis and its
 * perpendicular. Then, by RenderType, FixedOnLandMark and TweenName, it either sets the transform
 * directly or installs a per-frame closure in m_OnTranslate. StartRender starts RunTranslate,
 * which runs that closure and advances m_PassedTime, the clock compared with Delay. For SEQUENCE,
 * StartRender also cycles sprite-sheet cells. Reset clears the shared flags so the next update
 * repeats first-time setup.
 */
using Spine.Unity;
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using UnityEngine;
using DG.Tweening;
public class TextureMappingHelper : MonoBehaviour
{
    public RenderType m_RenderType = RenderType.SINGLE;
    public RenderType RenderType { get => m_RenderType; set => m_RenderType = value; }
    /// <summary>
    /// The setter takes the first MeshFilter on the object or its children, the object itself
    /// included, and that filter's renderer. If there is none, First throws, the message is logged
    /// and the old fields stay as they were.
    /// </summary>
    protected GameObject MeshObject { 
        get => meshObject; 
        set {
            meshObject = value;
            try
            {
                meshFilter = meshObject.GetComponentsInChildren<MeshFilter>().First();
                meshRenderer = meshFilter.GetComponent<MeshRenderer>();
            }
            catch(Exception e)
            {
                Debug.LogError(e.Message);
            }  
        }
    }
    GameObject meshObject;
    public MeshFilter meshFilter;
    public MeshRenderer meshRenderer;
    public Mesh mesh
    {
        get { return meshFilter.mesh; }
        set { meshFilter.mesh = value; }
    }
    public Material[] mats
    {
        get { return meshRenderer.materials; }
        set { meshRenderer.materials = value; }
    }
    public virtual void Awake()
    {
        MeshObject = gameObject;
    }

    List<Vector2> m_CurrentPts;
    Vector2 m_P29;
    Vector2 m_HorizontalDir;
    Vector2 m_VerticalDir;
    int m_V_UNIT;
    int m_H_UNIT;
    string m_TweenName;
    public int FixedOnLandMark = -1;//-1 not fixed
    public float Delay = 0;
    float m_MoveSpeed = 1000f;
    /// <summary>
    /// m_PassedTime is advanced only by RunTranslate, so positioning waits until StartRender has
    /// run and Delay seconds have passed.
    /// </summary>
    float m_PassedTime = 0;
    bool m_IsHit = false;
    SkeletonAnimation m_SpineScript;
    [SerializeField]
    Vector2 m_Scale = new Vector2(1, 1);
    [SerializeField]
    Vector2 m_Offset = Vector2.zero;
    protected float m_SpineScaleRatio;

    public SequenceFrameInfo[] SequenceInfos;
    /// <summary>
    /// Indices 29, 36, 42 and 45 are read, so the list needs at least 46 points, and at least
    /// FixedOnLandMark + 1 when that is set.
    /// </summary>
    public virtual void UpdateVertices(List<Vector2> pointsInWebCamTexture, Vector2 webCamTextureCenter, Vector2 webCamTextureSize)
    {
        m_CurrentPts = pointsInWebCamTexture;

        if (!gameObject.activeSelf)
            return;

        if (m_PassedTime >= Delay)
        {

            m_P29 = pointsInWebCamTexture[29];
            Vector2 lefyEyeMid = pointsInWebCamTexture[36];
            Vector2 rightEyeMid = pointsInWebCamTexture[45];
            Vector2 rightEyeInner = pointsInWebCamTexture[42];
            // The eye-line axis runs from point 36 to point 45. Its perpendicular is Cross((hx,
            // hy, 0), (0, 0, -1)) = (-hy, hx, 0), so h = (1, 0) gives v = (0, 1).
            m_HorizontalDir = (rightEyeMid - lefyEyeMid).normalized;
            m_VerticalDir = Vector3.Cross(m_HorizontalDir.toVector3(0f), Vector3.back).toVector2().normalized;
            // Offset scales with face size: with H_UNIT 100 and Offset.x 2, the shift is 100 *
            // 0.051 * 2 = 10.2 pixels along the eye line. V_UNIT scales the vertical part.
            float baseX = m_H_UNIT * 0.051f;
            float baseY = m_V_UNIT * 0.443f;
            Vector2 offset = FixedOnLandMark >= 0 ? pointsInWebCamTexture[FixedOnLandMark] : webCamTextureCenter;
            // The centre is subtracted on both axes; y is negated when assigned below, because image
            // rows grow downward and local y grows up.
            Vector3 toCenterOffset = new Vector3(-webCamTextureCenter.x - MeshObject.transform.parent.position.x, -webCamTextureCenter.y + MeshObject.transform.parent.transform.position.y);
            switch (RenderType)
            {
                case RenderType.SINGLE:

                    if (FixedOnLandMark >= 0)
                    {
                        Vector3 targetPos = (offset + baseX * m_HorizontalDir * Offset.x + baseY * m_VerticalDir * Offset.y).toVector3(C.PART_DEPTH) + toCenterOffset;

                        transform.localPosition = new Vector3(targetPos.x, -targetPos.y, targetPos.z);

                        // Both axes use H_UNIT, so the aspect ratio comes only from Scale: Scale
                        // (1, 0.5) with H_UNIT 120 gives (120, 60).
                        float sclX = Scale.x * m_H_UNIT;
                        float sclY = Scale.y * m_H_UNIT;
                        Vector2 sclV2 = new Vector2(sclX, sclY);
                        transform.localScale = sclV2;

                        // Rotating the eye line onto +x gives minus its angle, which matches the y
                        // flip. An eye line sloping 30 degrees down in the image becomes a -30
                        // degree roll, so the sprite slopes the same way on screen.
                        Quaternion rot = Quaternion.FromToRotation(new Vector3(m_HorizontalDir.x, m_HorizontalDir.y, 0), Vector3.right);
                        transform.localRotation = rot;
                    }
                    else
                    {
                        transform.localScale = Scale;
                        switch (TweenName)
                        {
                            case "ShotingWater":
                                // The aim runs from the current local position toward point 29 in
                                // the same flipped space, with z dropped so only the in-plane
                                // angle counts.
                                Vector3 tar = m_P29.toVector3(C.PART_DEPTH) + toCenterOffset;

                                Vector3 tarPos = new Vector3(tar.x, -tar.y, tar.z);
                                Vector3 dir = tarPos - transform.localPosition;
                                dir.z = 0;
                                ShotingWater(dir.normalized);
                                break;
                            case "FlyBall":
                                transform.Rotate(new Vector3(0, 0, 20));
                                // The first call only starts the ball at (-800, 800) and installs
                                // the homing closure. The closure captures baseX, baseY and
                                // toCenterOffset from this call but reads m_P29 and
                                // m_HorizontalDir again each frame.
                                if (!m_IsAnimReady)
                                {
                                    transform.localPosition = new Vector3(-800f, 800f, -5f);
                                    m_IsAnimReady = true;
                                    m_OnTranslate = () => {

                                        Vector3 tar2 = (m_P29 + baseX * m_HorizontalDir * Offset.x + baseY * m_VerticalDir * Offset.y).toVector3(C.PART_DEPTH) + toCenterOffset;
                                        Vector3 tarPos2 = new Vector3(tar2.x, -tar2.y, tar2.z);
                                        Vector3 dir2 = tarPos2 - transform.localPosition;
                                        m_MoveSpeed = 1000f;

                                        if (!m_IsHit)
                                        {
                                            // Each step is about 16.7 units at 60 frames per
                                            // second, well under the 50-unit hit radius. After a
                                            // hit, the ball falls down-left at 800 units per
                                            // second instead.
                                            Vector3 newP = dir2.normalized * Time.deltaTime * m_MoveSpeed;
                                            transform.localPosition += newP;
                                        }
                                        else
                                        {
                                            transform.localPosition += (Vector3.down + Vector3.left) * Time.deltaTime * 800f;
                                        }
                                        if (Vector3.Distance(transform.localPosition, tarPos2) <= 50f)
                                        {
                                            Quaternion rot = Quaternion.FromToRotation(new Vector3(m_HorizontalDir.x, m_HorizontalDir.y, 0), Vector3.right);
                                            transform.localRotation = rot;
                                            m_IsHit = true;
                                        }

                                        // The world y, not the local y, is compared with -1500.
                                        // Deactivating the object also ends RunTranslate.
                                        if (transform.position.y < -1500f)
                                        {
                                            gameObject.SetActive(false);
                                        }
                                    };
                                }
                                break;
                        }
  
                    }

                    break;
                case RenderType.SEQUENCE:
                    break;
                case RenderType.SPINE:

                    // Spine scale also multiplies by SpineScaleRatio: Scale (1, 1), a ratio of
                    // 0.01 and H_UNIT 120 give 1.2 on both axes.
                    float sclXX = Scale.x * m_SpineScaleRatio*m_H_UNIT;
                    float sclYY = Scale.y * m_SpineScaleRatio * m_H_UNIT;
                    Vector2 sclVV2 = new Vector2(sclXX, sclYY);
                    transform.localScale = sclVV2;

                    if (FixedOnLandMark >= 0)
                    {
                        Vector3 targetPos = (offset + baseX * m_HorizontalDir * Offset.x + baseY * m_VerticalDir * Offset.y).toVector3(C.PART_DEPTH) + toCenterOffset;

                        transform.localPosition = new Vector3(targetPos.x, -targetPos.y, targetPos.z);

                        Quaternion rot = Quaternion.FromToRotation(new Vector3(m_HorizontalDir.x, m_HorizontalDir.y, 0), Vector3.right);
                        transform.localRotation = rot;
                    }
                    else
                    {
                        switch (TweenName)
                        {
                            case "FloatCloud":
                                // The target lies half the texture height below the centre, plus
                                // Offset, and -0.9 times its y goes to SetPosY before FloatCloud
                                // runs.
                                Vector3 toPos = (webCamTextureCenter + Offset + new Vector2(0, webCamTextureSize.y/2)).toVector3(C.PART_DEPTH) + toCenterOffset;
                                transform.SetPosY(-toPos.y*0.9f);
                                FloatCloud();
                                break;
                            case "FallCoconut":
                                FallCoconut();
                                break;
                            case "DrinkCoconut":
                                // The first call places the object at (0, -600) and installs a
                                // closure that homes on point 29 at 500 units per second. Within
                                // 150 units it snaps to the target and aligns with the eye line,
                                // so from then on it stays on the face every frame.
                                if (!m_IsAnimReady)
                                {
                                    transform.localPosition = new Vector3(0,-600f,-5f);
                                    m_IsAnimReady = true;
                                    m_OnTranslate = () => {
                                        m_MoveSpeed = 500f;
                                        Vector3 tar2 = (m_P29 + baseX * m_HorizontalDir * Offset.x + baseY * m_VerticalDir * Offset.y).toVector3(C.PART_DEPTH) + toCenterOffset;
                                        Vector3 tarPos2 = new Vector3(tar2.x, -tar2.y, tar2.z);
                                        Vector3 dir2 = tarPos2 - transform.localPosition;
                                        transform.localPosition += dir2.normalized * Time.deltaTime * m_MoveSpeed;
                                        if (Vector3.Distance(transform.localPosition, tarPos2) <= 150f)
                                        {
                                            Quaternion rot = Quaternion.FromToRotation(new Vector3(m_HorizontalDir.x, m_HorizontalDir.y, 0), Vector3.right);
                                            transform.localRotation = rot;
                                            transform.localPosition = tarPos2;
                                            m_MoveSpeed = 20f;
                                        }
                                        else
                                        {
                                            m_MoveSpeed = 500f;
                                        }
                                    };
                                }
                                break;
                            default:
                                Vector3 localTar = (webCamTextureCenter + Offset + new Vector2(0, webCamTextureSize.y / 2)).toVector3(C.PART_DEPTH) + toCenterOffset;
                                transform.localPosition = new Vector3(localTar.x, -localTar.y, localTar.z);
                                break;
                        }
                    }


                    break;
                default:
                    break;
            }

        }
    }
    /// <summary>
    /// m_IsAnimReady is shared by every scripted animation to run its one-time setup once, and only
    /// Reset clears it.
    /// </summary>
    bool m_IsAnimReady = false;
    /// <summary>
    /// Afterwards the Delay wait restarts and any closure stops. Children, such as the particle
    /// made by ShotingWater, are destroyed. Destroy takes effect at the end of the frame, so the
    /// loop still sees every child.
    /// </summary>
    public void Reset()
    {

        m_IsHit = false;
        m_IsAnimReady = false;
        m_PassedTime = 0;
        m_OnTranslate = null;
        for (int i = 0; i < transform.childCount; i++)
        {
            Destroy(transform.GetChild(i).gameObject);
        }
    }


    public int V_UNIT { get => m_V_UNIT; set => m_V_UNIT = value; }
    public int H_UNIT { get => m_H_UNIT; set => m_H_UNIT = value; }
    public string TweenName { get => m_TweenName; set => m_TweenName = value; }

    public SkeletonAnimation SpineScript { get {

            if (m_SpineScript == null)
            {
                m_SpineScript = GetComponent<SkeletonAnimation>();
            }
            return m_SpineScript; }
        set { m_SpineScript = value; }
    }
    public Vector2 Scale
    {
        get => m_Scale; set => m_Scale = value;
    }
    public Vector2 Offset { get => m_Offset; set => m_Offset=value; }
    public float SpineScaleRatio { get => m_SpineScaleRatio; set => m_SpineScaleRatio = value; }

    private static string PROPERTY_KEY = "_MainTex";

    /// <summary>
    /// A sequence coroutine starts only when there is a SequenceFrameInfo for every material,
    /// paired by index. Each call starts another RunTranslate, so two calls run the closure and
    /// advance m_PassedTime twice per frame.
    /// </summary>
    public void StartRender()
    {
        switch (RenderType)
        {
            case RenderType.SEQUENCE :
                if (SequenceInfos != null && SequenceInfos.Length >= mats.Length)
                {
                    for(int i = 0; i < mats.Length; i++)
                    {
                        SequenceFrameInfo si = SequenceInfos[i];
                        Material mat = mats[i];
                        StartCoroutine(RunSequence(mat,si));
                    }

                }
                break;
        }
        StartCoroutine(RunTranslate());
    }

    /// <summary>
    /// The cell comes from Time.frameCount, not from the waits. With numX 4, numY 2 and frame 13,
    /// row order gives x = 1 and y = (13 % 8) / 4 = 1, while column order (isvertical 1) gives y =
    /// 1 and x = (13 % 8) / 2 = 2. The coroutine ends once RenderType leaves SEQUENCE.
    /// </summary>
    IEnumerator RunSequence(Material mat,SequenceFrameInfo si) { 
        while (RenderType == RenderType.SEQUENCE)
        {
            int x = 0;
            int y = 0;
            if (si.isvertical != 1)
            {
                x = Time.frameCount % si.numX;
                y = (Time.frameCount % (si.numX * si.numY)) / si.numX;
            }
            else
            {
                y = Time.frameCount % si.numY;
                x = (Time.frameCount % (si.numX * si.numY)) / si.numY;
            }
            float offsetX = 1f / si.numX;
            float offsetY = 1f / si.numY;
            mat.SetTextureOffset(PROPERTY_KEY, new Vector2(x * offsetX, y * offsetY));
            mat.SetTextureScale(PROPERTY_KEY, new Vector2(offsetX, offsetY));//careful here, 　the above 2 statements' opera sequence

            // The duration is spread over all cells, so 2 seconds over 8 cells waits 0.25 s
            // between updates. A duration of 0 updates every frame.
            if (si.duration != 0d)
            {
                float interval = (float)si.duration / (si.numX * si.numY);
                yield return new WaitForSeconds(interval);
            }
            else
            {
                yield return null;
            }
        }
    }
    System.Action m_OnTranslate = null;
    /// <summary>
    /// The current closure runs before m_PassedTime grows. Unity also stops this coroutine when the
    /// object is deactivated.
    /// </summary>
    IEnumerator RunTranslate() {

        while(gameObject.activeSelf) {

            if (m_OnTranslate != null)
            {
                m_OnTranslate();
            }
            m_PassedTime += Time.deltaTime;
            yield return null;
        }

    }
    //when the the texture dst changed
    public void DisposeRes(string[] texs)
    {
        // Unloads each material's main texture whose name is neither in texs nor the one excluded
        // name. Materials without a main texture are skipped.
        if (mats != null)
        {
            for (int i = 0; i < mats.Length; i++)
            {
                if (mats[i].mainTexture != null)
                {
                    if (!texs.Contains(mats[i].mainTexture.name) && mats[i].mainTexture.name != "haidaoeye")
                    {
                        Resources.UnloadAsset(mats[i].mainTexture);
                    }
                }
            }
        }
    }
    /// <summary>
    /// The cloud drifts right at 20 units per second and wraps between -500 and 500: from x 499.9
    /// with a 0.016 s frame, (499.9 + 500 + 0.32) % 1000 - 500 = -499.78. The first call sets the
    /// start to (0, 650), and z is forced to 5.
    /// </summary>
    public void FloatCloud()
    {

        if (!m_IsAnimReady)
        {
            transform.localPosition = new Vector3(0, 650f, 0);
            m_IsAnimReady = true;
        }
        float x = transform.localPosition.x + 500f + Time.deltaTime * 20;
        float y = transform.localPosition.y;
        x = x % 1000 - 500;
        transform.localPosition = new Vector3(x, y, 5f);
    }
    /// <summary>
    /// The first call attaches a particle instance at a fixed local pose. Each call pins the object
    /// at Offset with z -15 and rolls it to 340 minus the pitch of dir, plus a wobble of up to 10
    /// degrees that repeats about every 1.57 s.
    /// </summary>
    public void ShotingWater(Vector3 dir)
    {
        if (!m_IsAnimReady)
        {
 

            GameObject bubble = Resources.Load<GameObject>(C.GetPrefabPath("Particles/WaterShot"));
            GameObject gob = GameObject.Instantiate<GameObject>(bubble);
            gob.transform.SetParent(transform);
            gob.transform.localPosition = new Vector3(81.35f, 32, 0f);
            gob.transform.localScale = new Vector3(0.2f, 0.333f, 1f);
            gob.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 332));
            m_IsAnimReady = true;
        }
        transform.localPosition = new Vector3(Offset.x, Offset.y, -15f);

        float offs = Mathf.Sin(4 * Time.fixedTime) * 10;
        float angle = 340 - Quaternion.LookRotation(dir).eulerAngles.x+offs;
        transform.localRotation = Quaternion.Euler(new Vector3(0,0, angle));

    }
    /// <summary>
    /// The first call starts the coconut at (-200, 1000) and installs a fall of 800 units per
    /// second. The 2500 units down to -1500 take about 3.1 s, after which the object is hidden and
    /// the closure cleared.
    /// </summary>
    public void FallCoconut()
    {

        if (!m_IsAnimReady)
        {
            transform.localPosition = new Vector3(-200f, 1000f, 0f);
            m_IsAnimReady = true;
            m_OnTranslate = () => {
                float x = transform.localPosition.x;
                float y = transform.localPosition.y - 800f * Time.deltaTime;
                transform.localPosition = new Vector3(x, y, 5f);
                if (y < -1500f)
                {
                    gameObject.SetActive(false);
                    y = 1000;
                    m_OnTranslate = null;
                }
            };
        }
    }
    public void DrinkCoconut()
    {
    }
}
