// Stand-in of the DragonBones runtime (not the real runtime): one animation plays at a time, timed by Update.
using System.Collections.Generic;

namespace DragonBones
{
    /// <summary>
    /// Plays the armature's animations by name. Every animation lasts 1 s unless the host puts its name in durations.
    /// </summary>
    public class Animation
    {
        /// <summary>
        /// Host side: seconds per animation name, for every armature (Host.Reset clears it).
        /// </summary>
        public static readonly Dictionary<string, float> durations = new Dictionary<string, float>();

        public float timeScale = 1.0f;
        private AnimationState _state;

        public bool isPlaying
        {
            get { return _state != null && _state.isPlaying; }
        }

        public string lastAnimationName
        {
            get { return _state != null ? _state.name : null; }
        }

        public AnimationState lastAnimationState
        {
            get { return _state; }
        }

        /// <summary>
        /// Restarts the animation from 0; playTimes 0 or -1 loop, n > 0 plays it n times.
        /// </summary>
        public AnimationState Play(string animationName = null, int playTimes = -1)
        {
            float totalTime;
            if (!durations.TryGetValue(animationName ?? "", out totalTime))
            {
                totalTime = 1.0f;
            }

            _state = new AnimationState { name = animationName, totalTime = totalTime, playTimes = playTimes, isPlaying = true };
            return _state;
        }

        public AnimationState FadeIn(string animationName, float fadeInTime = -1.0f, int playTimes = -1, int layer = 0, string group = null, AnimationFadeOutMode fadeOutMode = AnimationFadeOutMode.SameLayerAndGroup)
        {
            return Play(animationName, playTimes);
        }

        public AnimationState GotoAndStopByTime(string animationName, float time = 0.0f)
        {
            var state = Play(animationName);
            state.currentTime = time;
            state.isPlaying = false;
            return state;
        }

        /// <summary>
        /// Stops the named animation, or every animation when the name is null.
        /// </summary>
        public void Stop(string animationName = null)
        {
            if (_state != null && (animationName == null || animationName == _state.name))
            {
                _state.isPlaying = false;
            }
        }

        /// <summary>
        /// Moves the playing animation on; returns its state when it has just played all its playTimes, else null.
        /// </summary>
        internal AnimationState AdvanceTime(float passedTime)
        {
            var state = _state;
            if (state == null || !state.isPlaying)
            {
                return null;
            }

            state.currentTime += passedTime * timeScale;
            if (state.playTimes > 0 && state.currentTime >= state.totalTime * state.playTimes)
            {
                state.currentTime = state.totalTime * state.playTimes;
                state.isPlaying = false;
                return state;
            }

            return null;
        }
    }

    public class AnimationState
    {
        public string name;
        public int playTimes;
        /// <summary>
        /// Seconds played since the start, over all play-throughs.
        /// </summary>
        public float currentTime;
        public float totalTime;
        public bool isPlaying;
    }
}
