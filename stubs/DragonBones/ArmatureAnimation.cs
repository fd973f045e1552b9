// Stand-in for DragonBones' Animation and AnimationState (renamed so they do not clash with UnityEngine's): plays one animation of an armature by time.
using System.Collections.Generic;
using UnityEngine;

namespace DragonBones
{
    public class ArmatureAnimation
    {
        private readonly UnityArmatureComponent armature;

        internal ArmatureAnimationState current;

        internal ArmatureAnimation(UnityArmatureComponent armature)
        {
            this.armature = armature;
        }

        // playTimes: 0 loops for ever, -1 takes the animation's own count (1 here), n plays n times.
        public ArmatureAnimationState Play(string animationName, int playTimes = -1)
        {
            return GotoAndPlayByTime(animationName, 0f, playTimes);
        }

        public ArmatureAnimationState GotoAndPlayByTime(string animationName, float time = 0f, int playTimes = -1)
        {
            current = new ArmatureAnimationState(armature, animationName, time, playTimes < 0 ? 1 : playTimes, true);
            DragonBonesClock.Add(armature);
            return current;
        }

        public ArmatureAnimationState GotoAndStopByTime(string animationName, float time = 0f)
        {
            current = new ArmatureAnimationState(armature, animationName, time, 1, false);
            return current;
        }

        internal void Stop()
        {
            if (current != null)
            {
                current.isPlaying = false;
            }
        }
    }

    public class ArmatureAnimationState
    {
        private readonly UnityArmatureComponent armature;
        private readonly float length;
        private readonly List<ClipEvent> frameEvents;
        private readonly int playTimes;
        private int playedTimes;
        private float position;

        internal bool isPlaying;

        internal ArmatureAnimationState(UnityArmatureComponent armature, string animationName, float time, int playTimes, bool isPlaying)
        {
            this.armature = armature;
            this.playTimes = playTimes;
            this.isPlaying = isPlaying;
            // From the armature's `animations` text (ClipList's format); an animation not named there lasts 1 s.
            AnimationState clip = new ClipList(armature.animations).Find(animationName);
            length = clip != null ? clip.length : 1f;
            frameEvents = clip != null ? clip.events : new List<ClipEvent>();
            position = time;
        }

        // Moves the play head on, raising the frame events it passes and COMPLETE after the last play.
        internal void Advance(float deltaTime)
        {
            float from = position;
            float to = position + deltaTime;
            while (to >= length)
            {
                if (!RaiseFrameEvents(from, length, true))
                {
                    return;
                }
                playedTimes++;
                if (playTimes > 0 && playedTimes >= playTimes)
                {
                    position = length;
                    isPlaying = false;
                    armature.DispatchDBEvent(EventObject.COMPLETE, "");
                    return;
                }
                if (length <= 0f)
                {
                    position = 0f;
                    return;
                }
                to -= length;
                from = 0f;
            }
            if (RaiseFrameEvents(from, to, false))
            {
                position = to;
            }
        }

        // Raises the events from `from` up to `to` (to included at the end of a play); false once a handler has stopped or replaced this animation.
        private bool RaiseFrameEvents(float from, float to, bool includeEnd)
        {
            foreach (ClipEvent frameEvent in frameEvents)
            {
                if (frameEvent.time >= from && (frameEvent.time < to || includeEnd && frameEvent.time <= to))
                {
                    armature.DispatchDBEvent(EventObject.FRAME_EVENT, frameEvent.call);
                    if (!isPlaying || armature.animation.current != this)
                    {
                        return false;
                    }
                }
            }
            return true;
        }
    }
}
