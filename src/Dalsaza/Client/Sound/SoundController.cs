using System;
using System.Collections.Generic;
using Dalsaza.Helper.Singleton;
using UnityEngine;
using static Dalsaza.SpecialData.Sound;

namespace Dalsaza.Client.Sound
{
    /// <summary>
    /// Sounds that code names directly; each value is the Sfx id it plays.
    /// </summary>
    public enum SoundType
    {
        BUTTON_CLICK = (int)Sfx.Button,
    }

    /// <summary>
    /// Plays SoundData's clips by id on pooled AudioSources (at most data.maxPlay at once). Music and
    /// ambient sounds loop until Stop; the master mute covers every source.
    /// </summary>
    public class SoundController : Singleton<SoundController>
    {
        public SoundData data;
        readonly List<AudioSource> sources = new List<AudioSource>();
        readonly List<int> playing = new List<int>();
        bool mute;

        [Serializable]
        public class SoundCategory
        {
            public Category category;
            public Item[] sounds;

            [Serializable]
            public class Item
            {
                public string name;
                public int id;
                public bool loop;
                public AudioClip clip;
            }

            /// <summary>
            /// Takes each sound's id from the Sfx or Music value of the same name (other names keep
            /// theirs); Music and Ambient_* sounds loop.
            /// </summary>
            public void Init()
            {
                Type names = category == Category.Music ? typeof(Music) : typeof(Sfx);
                for (int i = 0; i < sounds.Length; i++)
                {
                    if (Enum.TryParse(names, sounds[i].name, out object id))
                        sounds[i].id = (int)id;
                    sounds[i].loop = category == Category.Music || (sounds[i].name ?? "").StartsWith("Ambient");
                }
            }
        }

        protected override void Awake()
        {
            base.Awake();
            for (int i = 0; i < data.categories.Length; i++)
                data.categories[i].Init();
        }

        SoundCategory.Item Find(int _id)
        {
            for (int i = 0; i < data.categories.Length; i++)
            {
                foreach (SoundCategory.Item item in data.categories[i].sounds)
                {
                    if (item.id == _id)
                        return item;
                }
            }
            return null;
        }

        /// <summary>
        /// Sfx.None and Music.None, unknown ids and calls with every source busy play nothing.
        /// </summary>
        public void Play(int _id)
        {
            if (_id == (int)Sfx.None || _id == (int)Music.None)
                return;
            SoundCategory.Item sound = Find(_id);
            if (sound == null || sound.clip == null)
                return;
            int index = sources.FindIndex(s => !s.isPlaying);
            if (index == -1)
            {
                if (sources.Count >= data.maxPlay)
                    return;
                sources.Add(gameObject.AddComponent<AudioSource>());
                playing.Add(0);
                index = sources.Count - 1;
            }
            AudioSource source = sources[index];
            playing[index] = _id;
            source.clip = sound.clip;
            source.loop = sound.loop;
            source.mute = mute;
            source.Play();
        }

        public void Stop(int _id)
        {
            for (int i = 0; i < sources.Count; i++)
            {
                if (playing[i] == _id && sources[i].isPlaying)
                    sources[i].Stop();
            }
        }

        public void MuteMasterMixer() => SetMute(true);

        public void UnMuteMasterMixer() => SetMute(false);

        void SetMute(bool _mute)
        {
            mute = _mute;
            foreach (AudioSource source in sources)
                source.mute = _mute;
        }
    }
}
