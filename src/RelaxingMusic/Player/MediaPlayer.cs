/*
 * Bridges the app's playback controls and settings to the shared MusicPlayer singleton and mirrors
 * the player's reported state back into the UI. OnEnable wires the player callbacks and the
 * settings events. OnConnected then pushes volume, background-play permission and, for a new
 * service, the track list from the static SoundDataSource. Each control action or resume ends with
 * a GetPlayerInfo request, and the answer arrives in OnGotPlayerInfo, which updates isPlaying, the
 * title and the PlayerBehaviour bar. The isNewService flag decides whether the playlist is
 * reloaded on connection.
 */
using Torvotor.Utils.Player;
using Torvotor.Utils.Player.Helper;
using RelaxingMusic.GUI;
using RelaxingMusic.Models;
using RelaxingMusic.Scene;
using RelaxingMusic.Utils.Settings;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace RelaxingMusic.Player
{
    public class MediaPlayer : MonoBehaviour
    {
        public enum State
        {
            Stop,
            Play,
            Pause
        }

        private bool autoResume = false;

        private MediaPlayer.State currentState;

        private static SoundDataSource dataSource = null;

        private MusicPlayer player;

        private PlayerBehaviour playerBehaviour;

        private PlayerInfo playerInfo;

        private string currentSong;

        private TitleController titleController;

        /// <summary>
        /// Static, so every MediaPlayer shares one data source, created on the first access.
        /// </summary>
        public static SoundDataSource DataSource
        {
            get
            {
                if (dataSource == null)
                {
                    dataSource = new SoundDataSource();
                }
                return MediaPlayer.dataSource;
            }
        }

        public bool IsPlaying
        {
            get
            {
                return this.isPlaying;
            }
        }

        public bool AutoResume
        {
            get
            {
                return this.autoResume;
            }
            set
            {
                // Auto-resume can only be switched on while playback is running. A request made
                // while not playing stores false, and whichever value results is always forwarded
                // to the singleton.
                if (value && IsPlaying)
                {
                    this.autoResume = true;
                }
                else
                {
                    this.autoResume = false;
                }
                Torvotor.Utils.Player.MusicPlayer.Instance.AutoResume = this.autoResume;
            }
        }

        public TitleController TitleController
        {
            get
            {
                if (this.titleController == null)
                {
                    this.titleController = base.GetComponentInChildren<TitleController>(true);
                }
                return this.titleController;
            }
        }

        private bool isNewService;

        private bool isPlaying;

        private bool isFirstEnable = true;

        private bool isFirstOnPause = true;

        private void OnEnable()
        {

            this.playerInfo = new PlayerInfo();

            this.playerBehaviour = base.GetComponent<PlayerBehaviour>();

            this.player = Torvotor.Utils.Player.MusicPlayer.Instance;
            // OnReady and OnEndTimer are assigned, replacing any earlier handler, while OnPause is
            // added to with +=.
            this.player.OnReady = this.OnConnected;
            this.player.OnEndTimer = this.OnEndTimer;
            this.player.OnPause += this.OnPause;
            // Read before Initialize so a service left running from an earlier session keeps its
            // playlist instead of being overwritten in OnConnected.
            this.isNewService = !this.player.IsServiceRunning;
            // Initialize runs only on the first enable of this component, so a later disable and
            // re-enable only rewires callbacks and settings events.
            if (this.isFirstEnable)
            {
                this.player.Initialize();
                this.isFirstEnable = false;
            }
            GameSetting.Instance.OnVolumeSettingChange += OnVolumeChange;
            GameSetting.Instance.OnPlayInBackgroundSettingChange += OnPlayInBackgroundChange;
            GameSetting.Instance.OnIsTimerActivatedChange += OnTimerActivate;
        }

        private void OnDisable()
        {

            this.player.ResetActions();

            // Unsubscribing is skipped when the settings singleton no longer exists.
            if (GameSetting.Instance != null)
            {
                GameSetting.Instance.OnVolumeSettingChange -= OnVolumeChange;
                GameSetting.Instance.OnPlayInBackgroundSettingChange -= OnPlayInBackgroundChange;
                GameSetting.Instance.OnIsTimerActivatedChange -= OnTimerActivate;
            }
        }

        public void Refresh()
        {
            player.SetSongs(DataSource.AudioPathsToList);
        }

        public void HandleClick(PlayerControllButton button)
        {

            // Button types other than these four are ignored.
            switch (button.Type)
            {
                case PlayerControllButton.ButtonType.NEXT:
                    NextButtonClick();
                    break;
                case PlayerControllButton.ButtonType.PLAY:
                    PlayButtonClick();
                    break;
                case PlayerControllButton.ButtonType.PREVIOUS:
                    PrevButtonClick();
                    break;
                case PlayerControllButton.ButtonType.STOP:
                    StopButtonClick();
                    break;
            }
        }

        public void SkipSong(float percent)
        {
            player.SkipSong(percent);
        }

        public bool OnPlaylistChanged(Track track)
        {
            if (track == null)
            {
                Debug.LogError("Track is null");
                return false;
            }
            // Playback is stopped before the track change is attempted, so it stays stopped even
            // when ChangeTrack fails and false is returned.
            StopButtonClick();

            if (DataSource.ChangeTrack(track))
            {
                player.SetSongs(DataSource.AudioPathsToList);
                return true;
            }
            else
            {
                return false;
            }

        }

        private void PlayButtonClick()
        {
            player.PlayMusic();
            // Every control action is followed by GetPlayerInfo so the UI resyncs through
            // OnGotPlayerInfo once the reply arrives.
            player.GetPlayerInfo();
        }

        private void StopButtonClick()
        {
            player.Stop();
            player.GetPlayerInfo();
        }


        private void PrevButtonClick()
        {
            player.PlayPrevious();
            player.GetPlayerInfo();
        }


        private void NextButtonClick()
        {
            player.PlayNext();
            player.GetPlayerInfo();
        }


        private void OnConnected(bool isConnected)
        {
            // Nothing is configured when the connection fails.
            if (!isConnected) return;
            // The setting is a percentage scaled to a fraction, so 75 becomes 0.75.
            player.SetVolume(GameSetting.Instance.Volume / 100f);
            player.IsPlayingInBackgroundAllowed = GameSetting.Instance.PlayInBackground;
            if (isNewService)
            {
                player.SetSongs(DataSource.AudioPathsToList);
            }
            // The info callback is assigned only here, so this class receives GetPlayerInfo
            // replies only after a successful connection.
            player.OnGotPlayerInfo = this.OnGotPlayerInfo;
            player.GetPlayerInfo();
        }

        private void OnGotPlayerInfo(PlayerInfo obj)
        {
            isPlaying = obj.IsPlaying;
            currentSong = obj.SongName;
            playerBehaviour.PreparePlayerBarAndPlay(obj.IsPlaying, obj.CurrentPosition, obj.Duration);
			// Any failure looking up the track for the reported file name is swallowed, and the
			// previously shown title stays.
			try {
				TitleController.SongName = DataSource.GetTrackFromFileName (this.currentSong).Name;
			} catch (Exception) {
			}
        }

        private void OnEndTimer()
        {
            // When the timer ends, playback is stopped exactly as by the stop button.
            StopButtonClick();
        }

        private void OnPause(bool value)
        {
            // A true value is ignored, and only false is handled.
            if (value)
            {
            }
            else
            {
                // The first false call only clears the flag. Later ones re-check whether the
                // service is still running, so a service that stopped in the meantime gets its
                // songs reloaded on the next OnConnected.
                if (!isFirstOnPause)
                {
                    isNewService = !player.IsServiceRunning;
                }
                else
                {
                    isFirstOnPause = false;
                }
                player.GetPlayerInfo();

            }
        }

        public void OnVolumeChange(float volume)
        {
            // Uses the same percentage scaling as OnConnected.
            player.SetVolume(volume / 100f);
        }

        public void OnPlayInBackgroundChange(bool value)
        {
            player.IsPlayingInBackgroundAllowed = value;
        }

        private void OnTimerActivate(bool value)
        {
            if (value)
            {
                // The duration is read from the setting at the moment of activation.
                player.SetTimer(GameSetting.Instance.Timer);
            }
            else
            {
                player.StopTimer();
            }
        }

    }
}
