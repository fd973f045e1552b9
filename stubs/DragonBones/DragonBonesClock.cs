// Stand-in for DragonBones' world clock: a hidden "[DragonBones]" object that advances every playing armature each frame.
using System.Collections.Generic;
using UnityEngine;

namespace DragonBones
{
    internal class DragonBonesClock : MonoBehaviour
    {
        private static DragonBonesClock instance;

        private readonly List<UnityArmatureComponent> armatures = new List<UnityArmatureComponent>();

        internal static void Add(UnityArmatureComponent armature)
        {
            if (instance == null)
            {
                GameObject clock = new GameObject("[DragonBones]");
                instance = clock.AddComponent<DragonBonesClock>();
                Object.DontDestroyOnLoad(clock);
            }
            if (!instance.armatures.Contains(armature))
            {
                instance.armatures.Add(armature);
            }
        }

        private void Update()
        {
            float deltaTime = Time.deltaTime;
            foreach (UnityArmatureComponent armature in armatures.ToArray())
            {
                ArmatureAnimationState state = armature.animation.current;
                if (state != null && state.isPlaying)
                {
                    state.Advance(deltaTime);
                }
            }
            armatures.RemoveAll(armature => armature.animation.current == null || !armature.animation.current.isPlaying);
        }
    }
}
