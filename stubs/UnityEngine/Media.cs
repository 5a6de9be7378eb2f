// Stand-in for the Unity engine (not Unity's code): sound and animation as clocks. Nothing is
// heard or moved: a sound prints its clip's name when it starts playing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool mute, loop, playOnAwake;
        public float time;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            time = 0;
            // Unity plays nothing when clip is null, but this stub still marks itself playing and
            // prints the line with an empty name.
            Console.WriteLine("sound: " + clip?.name + (mute ? " (muted)" : ""));
        }

        public void Stop() => isPlaying = false;

        internal override void OnAwake()
        {
            if (playOnAwake)
                Play();
        }

        // Stops at the clip's end unless it loops.
        internal override void Tick(float deltaTime)
        {
            if (!isPlaying || clip == null)
                return;
            time += deltaTime;
            if (time < clip.length)
                return;
            time = loop ? time - clip.length : 0;
            isPlaying = loop;
        }
    }

    public class AnimationClip : Object
    {
        public float length;
    }

    public class AnimationState
    {
        public string name;
        public float length, time, speed = 1;
        public bool enabled;
    }

    // Plays one clip at a time, each once, with no blending.
    public class Animation : Behaviour, IEnumerable
    {
        private List<AnimationState> states = new List<AnimationState>();

        public void AddClip(AnimationClip clip, string newName) => states.Add(new AnimationState { name = newName, length = clip.length });

        public bool isPlaying => states.Any(s => s.enabled);

        public bool IsPlaying(string name) => states.Any(s => s.enabled && s.name == name);

        public bool Play(string animation)
        {
            AnimationState state = states.FirstOrDefault(s => s.name == animation);
            if (state == null)
                return false;
            Stop();
            state.enabled = true;
            return true;
        }

        public void CrossFade(string animation)
        {
            if (!IsPlaying(animation))
                Play(animation);
        }

        public void Stop()
        {
            foreach (AnimationState state in states)
            {
                state.enabled = false;
                state.time = 0;
            }
        }

        public IEnumerator GetEnumerator() => states.GetEnumerator();

        internal override void Tick(float deltaTime)
        {
            foreach (AnimationState state in states.Where(s => s.enabled))
            {
                state.time += deltaTime * state.speed;
                state.enabled = state.time < state.length;
            }
        }

        internal override Component Copy()
        {
            Animation copy = (Animation)base.Copy();
            copy.states = states.Select(s => new AnimationState { name = s.name, length = s.length, speed = s.speed }).ToList();
            return copy;
        }
    }
}
