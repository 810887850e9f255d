// Stand-in for UnityEngine (Unity's engine): plain replacement so the app's code runs outside Unity.
// AudioClip (its length read from the file) and AudioSource (plays silently: its time moves with
// the frames while playing, and it stops at the clip's end).
using System;
using System.IO;
using NAudio.Wave;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        private readonly float seconds;

        internal AudioClip(string name, float seconds)
        {
            this.name = name;
            this.seconds = seconds;
        }

        /// <summary>Length in seconds.</summary>
        public float length
        {
            get { return seconds; }
        }

        /// <summary>The length of an .mp3, .wav or .ogg file in seconds (0 when unreadable).</summary>
        internal static float ReadLength(string file)
        {
            try
            {
                switch (Path.GetExtension(file).ToLowerInvariant())
                {
                    case ".mp3":
                        return Mp3Length(file);
                    case ".wav":
                        using (WaveFileReader reader = new WaveFileReader(file))
                        {
                            return (float)reader.TotalTime.TotalSeconds;
                        }
                    case ".ogg":
                        return OggLength(file);
                }
            }
            catch (Exception e)
            {
                Debug.LogWarning("Can't read the length of " + file + ": " + e.Message);
            }
            return 0f;
        }

        private static float Mp3Length(string file)
        {
            double total = 0;
            using (FileStream stream = File.OpenRead(file))
            {
                SkipId3(stream);
                Mp3Frame frame;
                while ((frame = Mp3Frame.LoadFromStream(stream)) != null)
                {
                    total += (double)frame.SampleCount / frame.SampleRate;
                }
            }
            return (float)total;
        }

        // An ID3v2 tag at the start could be taken for frames.
        private static void SkipId3(Stream stream)
        {
            byte[] header = new byte[10];
            if (stream.Read(header, 0, 10) == 10 && header[0] == 'I' && header[1] == 'D' && header[2] == '3')
            {
                int size = (header[6] << 21) | (header[7] << 14) | (header[8] << 7) | header[9];
                stream.Position = 10 + size;
            }
            else
            {
                stream.Position = 0;
            }
        }

        // Ogg Vorbis: the sample rate from the identification header, the sample count from the
        // granule position of the last page.
        private static float OggLength(string file)
        {
            byte[] data = File.ReadAllBytes(file);
            int rate = BitConverter.ToInt32(data, 27 + data[26] + 12);
            for (int i = data.Length - 27; i >= 0; i--)
            {
                if (data[i] == 'O' && data[i + 1] == 'g' && data[i + 2] == 'g' && data[i + 3] == 'S')
                {
                    long samples = BitConverter.ToInt64(data, i + 6);
                    return rate > 0 ? (float)samples / rate : 0f;
                }
            }
            return 0f;
        }
    }

    public class AudioSource : Behaviour
    {
        private AudioClip clipField;
        private float volumeField = 1f;
        private float timeField;
        private bool playing;
        private bool paused;

        public AudioClip clip
        {
            get { return clipField; }
            set
            {
                if (!ReferenceEquals(value, clipField))
                {
                    Stop();
                    clipField = value;
                }
            }
        }

        public float volume
        {
            get { return volumeField; }
            set { volumeField = Mathf.Clamp01(value); }
        }

        public bool isPlaying
        {
            get { return playing; }
        }

        /// <summary>The play position in seconds, kept within the clip.</summary>
        public float time
        {
            get { return timeField; }
            set { timeField = clipField == null ? 0f : Mathf.Clamp(value, 0f, clipField.length); }
        }

        /// <summary>Plays from the current time; when already playing, from the start.</summary>
        public void Play()
        {
            if (clipField == null)
            {
                Debug.LogWarning("AudioSource.Play: no clip.");
                return;
            }
            if (playing)
            {
                timeField = 0f;
            }
            playing = true;
            paused = false;
        }

        public void Pause()
        {
            if (playing)
            {
                playing = false;
                paused = true;
            }
        }

        public void UnPause()
        {
            if (paused)
            {
                playing = true;
                paused = false;
            }
        }

        public void Stop()
        {
            playing = false;
            paused = false;
            timeField = 0f;
        }

        /// <summary>The engine's tick: the clip plays on in real time.</summary>
        internal void Tick(float seconds)
        {
            if (!playing || clipField == null)
            {
                return;
            }
            timeField += seconds;
            if (timeField >= clipField.length)
            {
                Stop();
            }
        }

        internal override void CopyStateFrom(Component source, Func<Object, Object> remap)
        {
            base.CopyStateFrom(source, remap);
            AudioSource other = (AudioSource)source;
            clipField = other.clipField;
            volumeField = other.volumeField;
        }
    }
}
