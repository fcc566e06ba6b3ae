// Stand-in for Master Audio (DarkTonic.MasterAudio): PlaySound, FireCustomEvent,
// TriggerPlaylistClip and the PlaylistController. There is no sound device here, so each request
// is written to the log (Debug.Log) with what was asked for; a playlist remembers its song.
using System.Collections.Generic;
using UnityEngine;

namespace DarkTonic.MasterAudio
{
    public static class MasterAudio
    {
        /// <summary>Logs the sound (group, variation, volume, pitch, delay) it is asked to play.</summary>
        public static void PlaySound(string sType, float volumePercentage = 1f, float? pitch = null, float delaySoundTime = 0f,
            string variationName = null, Transform sourceTrans = null, bool attachToSource = false, bool isChaining = false)
        {
            string text = "MasterAudio: play " + sType + (variationName != null ? "/" + variationName : "") + " volume " + volumePercentage;
            if (pitch.HasValue) text += " pitch " + pitch.Value;
            if (delaySoundTime > 0f) text += " after " + delaySoundTime + "s";
            Debug.Log(text);
        }

        /// <summary>Logs the custom event and the object it came from.</summary>
        public static void FireCustomEvent(string customEventName, Transform originObject, bool logDupe = true)
        {
            Debug.Log("MasterAudio: event " + customEventName + (originObject != null ? " from " + originObject.name : ""));
        }

        /// <summary>Starts the named song on the first playlist controller.</summary>
        public static void TriggerPlaylistClip(string clipName) => PlaylistController.Instances[0].TriggerPlaylistClip(clipName);

        /// <summary>The playlist controllers, reachable as MasterAudio.PlaylistController too.</summary>
        public static class PlaylistController
        {
            public static List<DarkTonic.MasterAudio.PlaylistController> Instances => DarkTonic.MasterAudio.PlaylistController.Instances;
        }
    }

    /// <summary>A music player: one song plays at a time until another is triggered.</summary>
    public class PlaylistController : MonoBehaviour
    {
        static readonly List<PlaylistController> instances = new List<PlaylistController>();

        string currentSong;

        /// <summary>The live controllers. The game expects the one its first scene brings
        /// (Master Audio's persistent prefab); when none is alive, that one is created.</summary>
        public static List<PlaylistController> Instances
        {
            get
            {
                instances.RemoveAll(p => p == null);
                if (instances.Count == 0)
                {
                    var go = new GameObject("PlaylistController");
                    DontDestroyOnLoad(go);
                    PlaylistController added = go.AddComponent<PlaylistController>();
                    if (!instances.Contains(added)) instances.Add(added);
                }
                return instances;
            }
        }

        void Awake()
        {
            if (!instances.Contains(this)) instances.Add(this);
        }

        void OnDestroy() => instances.Remove(this);

        public bool IsSongPlaying(string songName) => currentSong == songName;

        public void TriggerPlaylistClip(string clipName)
        {
            currentSong = clipName;
            Debug.Log("MasterAudio: playlist " + name + " plays " + clipName);
        }
    }
}
