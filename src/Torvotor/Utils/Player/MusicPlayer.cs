namespace Torvotor.Utils.Player
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using Torvotor.Utils.Player.Helper;
    using UnityEngine;

    /// <summary>
    /// The app's player service: plays the song list through an AudioSource and keeps the sleep
    /// timer. It is made on first use and kept across scenes; like a service, it answers requests
    /// on a later frame through its callbacks.
    /// </summary>
    [RequireComponent(typeof(AudioSource))]
    public class MusicPlayer : MonoBehaviour
    {
        public delegate void OnPauseDelegate(bool paused);

        public delegate void OnGotTimerInfo(TimerStatus status);

        private enum State
        {
            Stopped,
            Playing,
            Paused
        }

        /// <summary>
        /// Seconds between two reports of a running timer.
        /// </summary>
        private const float TIMER_REPORT_INTERVAL = 1f;

        private static MusicPlayer instance = null;

        public Action<bool> OnReady;
        public Action OnEndTimer;
        public OnPauseDelegate OnPause;
        public Action<PlayerInfo> OnGotPlayerInfo;
        public OnGotTimerInfo OnGotTimer;

        private AudioSource source;
        private List<string> songs = new List<string>();
        private int current;
        private State state = State.Stopped;
        private bool pausedInBackground;
        private bool isTimerActive;
        private float timerEnd;
        private float nextTimerReport;

        /// <summary>
        /// Each reply with the frame it was asked in; it is delivered on a later frame.
        /// </summary>
        private List<KeyValuePair<int, Action>> replies = new List<KeyValuePair<int, Action>>();

        public static MusicPlayer Instance
        {
            get
            {
                if (instance == null)
                {
                    GameObject service = new GameObject(typeof(MusicPlayer).Name);
                    instance = service.AddComponent<MusicPlayer>();
                    DontDestroyOnLoad(service);
                }
                return instance;
            }
        }

        public bool IsServiceRunning { get; private set; }

        public bool IsPlayingInBackgroundAllowed { get; set; }

        /// <summary>
        /// Music paused by the app going to the background plays on when it comes back.
        /// </summary>
        public bool AutoResume { get; set; }

        private string SongName
        {
            get { return songs.Count > 0 ? songs[current] : null; }
        }

        private void Awake()
        {
            source = GetComponent<AudioSource>();
        }

        public void Initialize()
        {
            IsServiceRunning = true;
            reply(() =>
            {
                if (OnReady != null)
                {
                    OnReady(true);
                }
            });
        }

        /// <summary>
        /// Clears the callbacks a screen sets; timer listeners stay.
        /// </summary>
        public void ResetActions()
        {
            OnReady = null;
            OnEndTimer = null;
            OnPause = null;
            OnGotPlayerInfo = null;
        }

        /// <summary>
        /// A song that is still in the new list stays current; otherwise the player stops on the
        /// first song.
        /// </summary>
        public void SetSongs(List<string> songs)
        {
            string song = SongName;
            this.songs = new List<string>(songs);
            int index = this.songs.IndexOf(song);
            if (index >= 0)
            {
                current = index;
            }
            else
            {
                Stop();
                current = 0;
                loadSong();
            }
        }

        /// <summary>
        /// The play-pause button: pauses while playing, resumes while paused, and plays the current
        /// song from its start while stopped.
        /// </summary>
        public void PlayMusic()
        {
            switch (state)
            {
                case State.Playing:
                    source.Pause();
                    state = State.Paused;
                    break;
                case State.Paused:
                    source.UnPause();
                    state = State.Playing;
                    break;
                default:
                    play();
                    break;
            }
        }

        public void Stop()
        {
            source.Stop();
            state = State.Stopped;
        }

        public void PlayNext()
        {
            if (songs.Count > 0)
            {
                current = (current + 1) % songs.Count;
                play();
            }
        }

        public void PlayPrevious()
        {
            if (songs.Count > 0)
            {
                current = (current - 1 + songs.Count) % songs.Count;
                play();
            }
        }

        /// <summary>
        /// Moves to a point of the current song, from 0 (start) to 1 (end).
        /// </summary>
        public void SkipSong(float percent)
        {
            if (source.clip != null)
            {
                source.time = Mathf.Clamp01(percent) * source.clip.length;
            }
        }

        public void GetPlayerInfo()
        {
            reply(reportPlayerInfo);
        }

        /// <summary>
        /// Volume from 0 to 1.
        /// </summary>
        public void SetVolume(float volume)
        {
            source.volume = volume;
        }

        /// <summary>
        /// Starts the sleep timer; when it runs out the music stops.
        /// </summary>
        public void SetTimer(long milliseconds)
        {
            isTimerActive = true;
            timerEnd = Time.realtimeSinceStartup + milliseconds / 1000f;
            nextTimerReport = Time.realtimeSinceStartup;
        }

        public void StopTimer()
        {
            isTimerActive = false;
            reply(reportTimer);
        }

        public void GetTimerInfo()
        {
            reply(reportTimer);
        }

        private void Update()
        {
            List<KeyValuePair<int, Action>> due = replies.FindAll((r) => r.Key < Time.frameCount);
            replies.RemoveAll((r) => r.Key < Time.frameCount);
            foreach (var item in due)
            {
                item.Value();
            }

            // A song that ended goes on to the next one.
            if (state == State.Playing && !source.isPlaying)
            {
                PlayNext();
                reportPlayerInfo();
            }

            updateTimer();
        }

        private void updateTimer()
        {
            if (!isTimerActive)
            {
                return;
            }
            if (Time.realtimeSinceStartup >= timerEnd)
            {
                isTimerActive = false;
                Stop();
                if (OnEndTimer != null)
                {
                    OnEndTimer();
                }
                reportTimer();
            }
            else if (Time.realtimeSinceStartup >= nextTimerReport)
            {
                nextTimerReport += TIMER_REPORT_INTERVAL;
                reportTimer();
            }
        }

        /// <summary>
        /// Music stops in the background unless that is allowed, and plays on at the return where
        /// AutoResume is set; OnPause is told either way.
        /// </summary>
        private void OnApplicationPause(bool paused)
        {
            if (paused)
            {
                if (state == State.Playing && !IsPlayingInBackgroundAllowed)
                {
                    source.Pause();
                    state = State.Paused;
                    pausedInBackground = true;
                }
            }
            else
            {
                if (pausedInBackground && AutoResume)
                {
                    source.UnPause();
                    state = State.Playing;
                }
                pausedInBackground = false;
            }

            if (OnPause != null)
            {
                OnPause(paused);
            }
        }

        private void play()
        {
            if (songs.Count == 0)
            {
                return;
            }
            loadSong();
            source.time = 0f;
            source.Play();
            state = State.Playing;
        }

        /// <summary>
        /// Song names are file names under Resources; the clip's path has no extension.
        /// </summary>
        private void loadSong()
        {
            source.clip = songs.Count > 0 ? Resources.Load<AudioClip>(Path.ChangeExtension(SongName, null)) : null;
        }

        private void reply(Action action)
        {
            replies.Add(new KeyValuePair<int, Action>(Time.frameCount, action));
        }

        private void reportPlayerInfo()
        {
            if (OnGotPlayerInfo == null)
            {
                return;
            }
            OnGotPlayerInfo(new PlayerInfo()
            {
                IsPlaying = state == State.Playing,
                SongName = SongName,
                CurrentPosition = (int)(source.time * 1000),
                Duration = source.clip != null ? (int)(source.clip.length * 1000) : 0
            });
        }

        private void reportTimer()
        {
            if (OnGotTimer == null)
            {
                return;
            }
            OnGotTimer(new TimerStatus()
            {
                IsActive = isTimerActive,
                TimeUntilEnd = isTimerActive ? (long)((timerEnd - Time.realtimeSinceStartup) * 1000) : 0
            });
        }
    }
}
