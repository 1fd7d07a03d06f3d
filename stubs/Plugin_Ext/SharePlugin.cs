// Stand-in for the studio's phone plug-in's gallery and share sheet (Plugin_Ext): plain; writes into persistentDataPath/Gallery/ALBUM/ and persistentDataPath/Outbox/.
using System;
using System.IO;
using UnityEngine;

namespace Plugin_Ext
{
    public class SharePlugin
    {
        string m_VideoObjectName;

        public void SetGameObjectNameForVideo(string name) { m_VideoObjectName = name; }

        public void SaveImage(string album, byte[] data, int length)
        {
            bool ok = Write("image save", () =>
            {
                string path = NewFile(Path.Combine(Application.persistentDataPath, "Gallery", album), "IMG", Extension(data));
                using (var f = File.Create(path)) f.Write(data, 0, length);
                return path;
            });
            PluginManager.Instance.ImageSaved(ok);
        }

        // Answers by a message to the object named with SetGameObjectNameForVideo, as the native side does.
        public void SaveVideo(string videoPath, string album)
        {
            bool ok = Write("video save", () =>
            {
                string path = NewFile(Path.Combine(Application.persistentDataPath, "Gallery", album), Path.GetFileNameWithoutExtension(videoPath), Path.GetExtension(videoPath));
                File.Copy(videoPath, path);
                return path;
            });
            var go = m_VideoObjectName == null ? null : GameObject.Find(m_VideoObjectName);
            if (go == null) Debug.Log("SharePlugin: no object named " + m_VideoObjectName + " to answer");
            else go.SendMessage(ok ? "OnSaveVideoSuccessed" : "OnSaveVideoFailed");
        }

        public void ShareToEmail(string subject, string message, byte[] data)
        {
            Share("email", "Subject: " + subject + "\n", message, Extension(data), p => File.WriteAllBytes(p, data));
        }

        public void ShareToMessage(string message, byte[] data)
        {
            Share("message", "", message, Extension(data), p => File.WriteAllBytes(p, data));
        }

        public void ShareVideoToEmail(string subject, string message, string videoPath)
        {
            Share("email", "Subject: " + subject + "\n", message, Path.GetExtension(videoPath), p => File.Copy(videoPath, p));
        }

        public void ShareVideoToMessage(string message, string videoPath)
        {
            Share("message", "", message, Path.GetExtension(videoPath), p => File.Copy(videoPath, p));
        }

        // The message goes to Outbox/KIND_N.txt and its attachment beside it as Outbox/KIND_N.EXT.
        void Share(string kind, string header, string message, string extension, Action<string> attach)
        {
            bool ok = Write("share by " + kind, () =>
            {
                string text = NewFile(Path.Combine(Application.persistentDataPath, "Outbox"), kind, ".txt");
                string attachment = Path.ChangeExtension(text, extension);
                attach(attachment);
                File.WriteAllText(text, header + "Attachment: " + Path.GetFileName(attachment) + "\n\n" + message + "\n");
                return text;
            });
            PluginManager.Instance.Shared(ok);
        }

        static bool Write(string what, Func<string> write)
        {
            try
            {
                Debug.Log("SharePlugin: " + what + " -> " + write());
                return true;
            }
            catch (Exception e)
            {
                Debug.Log("SharePlugin: " + what + " failed: " + e.Message);
                return false;
            }
        }

        static string Extension(byte[] data)
        {
            return data != null && data.Length > 3 && data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G' ? ".png" : ".jpg";
        }

        static string NewFile(string dir, string name, string extension)
        {
            Directory.CreateDirectory(dir);
            for (int i = 1; ; i++)
            {
                string path = Path.Combine(dir, name + "_" + i + extension);
                if (!File.Exists(path)) return path;
            }
        }
    }
}
