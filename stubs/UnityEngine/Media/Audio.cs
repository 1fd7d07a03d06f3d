// Stand-in for Unity's AudioClip and AudioSource (UnityEngine): clips keep their samples (PCM WAV read), a source "plays" for the clip's length in game time; nothing is heard.
using System;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        int m_Samples;
        int m_Channels;
        int m_Frequency;
        float[] m_Data;

        public int samples { get { return m_Samples; } }
        public int channels { get { return m_Channels; } }
        public int frequency { get { return m_Frequency; } }
        public float length { get { return m_Frequency > 0 ? (float)m_Samples / m_Frequency : 0f; } }

        /// <summary>
        /// Zero or negative sizes are accepted here and give an empty clip. Unity rejects them with
        /// an exception.
        /// </summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip
            {
                name = name,
                m_Samples = lengthSamples,
                m_Channels = channels,
                m_Frequency = frequency,
                m_Data = new float[Math.Max(lengthSamples, 0) * Math.Max(channels, 1)]
            };
        }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool _3D, bool stream)
        {
            return Create(name, lengthSamples, channels, frequency, stream);
        }

        public bool SetData(float[] data, int offsetSamples)
        {
            int start = offsetSamples * m_Channels;
            if (data == null || start < 0 || start > m_Data.Length)
                return false;
            Array.Copy(data, 0, m_Data, start, Math.Min(data.Length, m_Data.Length - start));
            return true;
        }

        public bool GetData(float[] data, int offsetSamples)
        {
            int start = offsetSamples * m_Channels;
            if (data == null || start < 0 || start > m_Data.Length)
                return false;
            Array.Copy(m_Data, start, data, 0, Math.Min(data.Length, m_Data.Length - start));
            return true;
        }

        // Reads a RIFF WAV: 8/16/24/32-bit PCM or 32-bit float samples.
        internal static AudioClip FromWav(string name, byte[] wav)
        {
            int channels = 1, rate = 44100, bits = 16, format = 1, pos = 12;
            while (wav != null && pos + 8 <= wav.Length)
            {
                string id = System.Text.Encoding.ASCII.GetString(wav, pos, 4);
                int size = BitConverter.ToInt32(wav, pos + 4);
                int body = pos + 8;
                if (id == "fmt " && body + 16 <= wav.Length)
                {
                    format = BitConverter.ToInt16(wav, body);
                    channels = Math.Max((int)BitConverter.ToInt16(wav, body + 2), 1);
                    rate = BitConverter.ToInt32(wav, body + 4);
                    bits = BitConverter.ToInt16(wav, body + 14);
                }
                else if (id == "data")
                {
                    size = Math.Max(0, Math.Min(size, wav.Length - body));
                    int bytesPer = Math.Max(bits / 8, 1);
                    int count = size / (bytesPer * channels);
                    var clip = Create(name, count, channels, rate, false);
                    for (int i = 0; i < count * channels; i++)
                        clip.m_Data[i] = Sample(wav, body + i * bytesPer, bits, format);
                    return clip;
                }
                pos = body + size + (size & 1);
            }
            return Create(name, 0, channels, rate, false);
        }

        static float Sample(byte[] b, int at, int bits, int format)
        {
            switch (bits)
            {
                case 8: return (b[at] - 128) / 128f;
                case 16: return BitConverter.ToInt16(b, at) / 32768f;
                case 24: return ((b[at] | b[at + 1] << 8 | (sbyte)b[at + 2] << 16)) / 8388608f;
                case 32: return format == 3 ? BitConverter.ToSingle(b, at) : BitConverter.ToInt32(b, at) / 2147483648f;
                default: return 0f;
            }
        }
    }

    public class AudioSource : Behaviour
    {
        [SerializeField] AudioClip m_Clip;
        [SerializeField] bool m_Loop;
        [SerializeField] float m_Volume = 1f;
        bool m_Playing;
        bool m_Paused;
        // Game time at which the clip started.
        float m_StartTime;

        public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }
        public bool loop { get { return m_Loop; } set { m_Loop = value; } }
        public float volume { get { return m_Volume; } set { m_Volume = Math.Clamp(value, 0f, 1f); } }

        public bool isPlaying
        {
            get
            {
                if (!m_Playing || m_Paused || m_Clip == null)
                    return false;
                // The end is measured in scaled game time, so with Time.timeScale at 0 a clip
                // never ends. Unity's audio keeps playing whatever the time scale.
                if (!m_Loop && Time.time - m_StartTime >= m_Clip.length)
                    m_Playing = false;
                return m_Playing;
            }
        }

        public void Play()
        {
            m_Playing = true;
            m_Paused = false;
            m_StartTime = Time.time;
        }

        public void Stop()
        {
            m_Playing = false;
            m_Paused = false;
        }

        public void Pause()
        {
            if (m_Playing)
                m_Paused = true;
        }
    }
}
