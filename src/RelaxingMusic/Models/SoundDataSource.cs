/*
 * Holds the track list. On first run it is loaded from an XML file; after that it is kept as
 * serialized data in PlayerPrefs under one key, so later edits to the XML are not picked up once
 * that key exists. All reads go through Sounds, which re-sorts the stored list so that available
 * tracks come first; the path properties and the lookups build on it. ChangeTrack replaces a track
 * by id and writes the whole list back, and Save writes it on demand.
 */
namespace RelaxingMusic.Models
{
    using Torvotor.Utils;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using UnityEngine;

    /// <summary>
    /// Zawiera źródło danych jakimi są dźwięki.
    /// </summary>
    public class SoundDataSource
    {
        private const string PATH = "XMLs/";
        private const string FILE_NAME = "Music";
        private const string KEY = "TracksKey";

        public const int LONG_TRACK_ID = -1;

        public static List<int> packSong = new List<int>() { 8 };

        public static List<int> codeSong = new List<int>() { 7 };

        private List<Track> sounds;

        public List<Track> Sounds
        {
            get
            {
                // The sorted copy replaces the stored list, so the saved order changes too.
                // OrderByDescending on a bool puts true first and keeps the earlier order among
                // equal tracks.
                this.sounds = this.sounds.OrderByDescending((p) =>
                {
                    return p.IsAvailable;
                }).ToList();

                return sounds;
            }
        }

        public string AudioPathsToString
        {
            get
            {
                // Every kept path is followed by a semicolon, for example "a.mp3;b.mp3;", and the
                // result is empty when no track is both available and allowed.
                StringBuilder all = new StringBuilder();
                foreach (var t in this.Sounds)
                {
                    if (t.IsAvailable && t.IsAllowed)
                    {
                        all.Append(t.FileName);
                        all.Append(";");
                    }
                }
                return all.ToString();
            }
        }

        public List<string> AudioPathsToList
        {
            get
            {
                List<string> all = new List<string>();
                foreach (var t in this.Sounds)
                {
                    if (t.IsAvailable && t.IsAllowed)
                    {
                        all.Add(t.FileName);
                    }
                }
                return all;
            }
        }

        /// <summary>
        /// Konstruktor.
        /// </summary>
        public SoundDataSource()
        {
            if (PlayerPrefs.HasKey(KEY))
            {
                this.loadSoundsFromPlayerPrefs();
            }
            else
            {
                this.loadSoundsFromXML();
                this.saveToPlayerPrefs();
            }
        }

        /// <summary>
        /// Zapisuje ustawienia.
        /// </summary>
        public void Save()
        {
            this.saveToPlayerPrefs();
        }

        /// <summary>
        /// Zmienia legalność dźwięku.
        /// </summary>
        public bool ChangeTrack(Track track)
        {
            // Refuses when the list would have no allowed track: the other tracks and the new one
            // are counted, as the list stands after the replacement.
            if (this.Sounds.FindAll((t) => t.IsAllowed == true && t.Id != track.Id).Count < 1 && !track.IsAllowed)
            {
                return false;
            }

            // Each Sounds read re-sorts and reassigns the list, so the write at index i lands in
            // the list held at that moment. No matching id returns false and saves nothing.
            for (int i = 0; i < this.Sounds.Count; i++)
            {
                if (this.Sounds[i].Id == track.Id)
                {
                    this.Sounds[i] = track;
                    this.saveToPlayerPrefs();
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Zwraca track o danym id.
        /// </summary>
        public Track GetTrack(int ID)
        {
            // Returns null when no track has this id.
            return this.Sounds.Find((t) => t.Id == ID);
        }

        public Track GetTrackFromFileName(string fileName)
        {
            return this.Sounds.Find((t) => t.FileName == fileName);
        }

        private void loadSoundsFromXML()
        {
            // Deserializes a Track array from the resource path "XMLs/Music".
            this.sounds = new List<Track>((PATH + FILE_NAME).XmlDeserializeFromFile<Track[]>());
        }

        private void loadSoundsFromPlayerPrefs()
        {
            this.sounds = new List<Track>(KEY.LoadFromPlayerPrefs<Track[]>());
        }

        private void saveToPlayerPrefs()
        {
            this.sounds.ToArray().SaveToPlayerPrefs(KEY);
        }

        private void createFile()
        {
            // Builds a five-track list in memory, replaces the stored list with it and logs its
            // XML form.
            var all = new Track[]
            {
                new Track() { Name = "piano_A",  FileName = "Sounds/piano_A.mp3" },
                new Track() { Name = "piano_B",  FileName = "Sounds/piano_B.mp3" },
                new Track() { Name = "piano_C",  FileName = "Sounds/piano_C.mp3" },
                new Track() { Name = "piano_D",  FileName = "Sounds/piano_D.mp3" },
                new Track() { Name = "piano_E",  FileName = "Sounds/piano_E.mp3" },
            };

            this.sounds = all.ToList();
            Debug.Log(all.XmlSerializeToString());
        }
    }
}
