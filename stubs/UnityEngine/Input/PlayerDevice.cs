// Stand-in for the phone's touch screen, keys and camera, and a screen listing (UnityEngine.Player, device side; not Unity API): each method runs the frames it needs.
using System;
using System.IO;
using System.Text;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static partial class Player
    {
        const int GestureFrames = 36;

        // Presses and releases on the active object of that name (the last one drawn if several).
        public static bool Tap(string objectName)
        {
            GameObject target = null;
            foreach (var go in ActiveObjects())
                if (go.name == objectName)
                    target = go;
            if (target == null)
                return false;
            var p = ScreenCentre(target);
            EventSystem.s_Forcing = true;
            EventSystem.s_ForcedTarget = target;
            try
            {
                RunTouches(new[] { new[] { p }, new[] { p } });
            }
            finally
            {
                EventSystem.s_Forcing = false;
                EventSystem.s_ForcedTarget = null;
            }
            return true;
        }

        public static void Touch(float x, float y)
        {
            var p = new Vector2(x, y);
            RunTouches(new[] { new[] { p }, new[] { p } });
        }

        public static void Drag(float x, float y, float dx, float dy)
        {
            RunGesture(i => new[] { new Vector2(x + dx * i / GestureFrames, y + dy * i / GestureFrames) });
        }

        // Two fingers on a line through (x, y), their gap growing by distance.
        public static void Pinch(float x, float y, float distance)
        {
            float half = 100f + Math.Max(0f, -distance / 2f);
            RunGesture(i =>
            {
                float h = half + distance / 2f * i / GestureFrames;
                return new[] { new Vector2(x - h, y), new Vector2(x + h, y) };
            });
        }

        // Two fingers 200 pixels apart around (x, y), turning by degrees (counter-clockwise).
        public static void Twist(float x, float y, float degrees)
        {
            RunGesture(i =>
            {
                double a = degrees * Math.PI / 180.0 * i / GestureFrames;
                float cx = (float)(100 * Math.Cos(a)), cy = (float)(100 * Math.Sin(a));
                return new[] { new Vector2(x - cx, y - cy), new Vector2(x + cx, y + cy) };
            });
        }

        public static void Key(KeyCode key)
        {
            Input.QueueKey(key);
            Frame();
        }

        // Types into the selected input field (else the one clicked last), then ends the edit.
        public static bool Type(string text)
        {
            InputField field = null;
            var es = EventSystem.current;
            if (es != null && es.currentSelectedGameObject != null)
                field = es.currentSelectedGameObject.GetComponent<InputField>();
            if (field == null && InputField.lastClicked != null && InputField.lastClicked.gameObject.activeInHierarchy)
                field = InputField.lastClicked;
            if (field == null)
                return false;
            try
            {
                field.EndEdit(text);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            Frame();
            return true;
        }

        // The camera's picture from an image file; null gives plain grey 640x480.
        public static void SetCameraPicture(string path)
        {
            if (path == null)
            {
                WebCamTexture.SetPicture(null, 0, 0);
                return;
            }
            var tex = new Texture2D(2, 2);
            if (!tex.LoadImage(File.ReadAllBytes(path)))
                throw new InvalidDataException("not an image: " + path);
            WebCamTexture.SetPicture(tex.GetPixels32(), tex.width, tex.height);
        }

        // The loaded scenes and every active object, indented by depth, with what its graphics show.
        public static string Dump()
        {
            var sb = new StringBuilder();
            string scene = null;
            foreach (var go in ActiveObjects())
            {
                if (go.transform.parent == null && go.scene.name != scene)
                {
                    scene = go.scene.name;
                    sb.Append("scene ").AppendLine(scene);
                }
                int depth = 1;
                for (var t = go.transform.parent; t != null; t = t.parent)
                    depth++;
                sb.Append(' ', depth * 2).Append(go.name);
                foreach (var g in go.GetComponents<Graphic>())
                {
                    var shown = g.enabled ? g.Describe() : null;
                    if (!string.IsNullOrEmpty(shown))
                        sb.Append(" [").Append(g.GetType().Name).Append(": ").Append(shown).Append(']');
                }
                sb.AppendLine();
            }
            return sb.ToString();
        }

        static Vector2 ScreenCentre(GameObject go)
        {
            var rt = go.transform as RectTransform;
            if (rt != null)
            {
                var c = new Vector3[4];
                rt.GetWorldCorners(c);
                return new Vector2((c[0].x + c[2].x) / 2f, (c[0].y + c[2].y) / 2f);
            }
            var p = go.transform.position;
            var cam = Camera.main;
            if (cam == null)
                return new Vector2(p.x, p.y);
            // Inverse of Camera.ScreenToWorldPoint (orthographic).
            var cp = cam.transform.position;
            float halfH = cam.orthographicSize, halfW = halfH * Screen.width / Screen.height;
            return new Vector2(((p.x - cp.x) / halfW + 1f) / 2f * Screen.width, ((p.y - cp.y) / halfH + 1f) / 2f * Screen.height);
        }

        // Press at step 0, GestureFrames moving frames, release where the fingers ended.
        static void RunGesture(Func<int, Vector2[]> at)
        {
            var path = new Vector2[GestureFrames + 2][];
            for (int i = 0; i <= GestureFrames; i++)
                path[i] = at(i);
            path[GestureFrames + 1] = path[GestureFrames];
            RunTouches(path);
        }

        // One frame for each step: the first presses, the last releases, the others move.
        static void RunTouches(Vector2[][] path)
        {
            for (int step = 0; step < path.Length; step++)
            {
                for (int f = 0; f < path[step].Length; f++)
                {
                    var p = path[step][f];
                    var last = step > 0 ? path[step - 1][f] : p;
                    var phase = step == 0 ? TouchPhase.Began : step == path.Length - 1 ? TouchPhase.Ended
                        : p == last ? TouchPhase.Stationary : TouchPhase.Moved;
                    Input.QueueTouch(new Touch { fingerId = f, position = p, deltaPosition = p - last, phase = phase });
                }
                Frame();
            }
        }
    }
}
