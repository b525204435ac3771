// Stands in for the Spine runtime (Spine, Spine.Unity): a skeleton keeps the animation it is set to play.
using UnityEngine;

namespace Spine
{
    public class AnimationState
    {
        public string Current { get; private set; }

        public bool Loop { get; private set; }

        public void SetAnimation(int trackIndex, string animationName, bool loop)
        {
            Current = animationName;
            Loop = loop;
        }
    }
}

namespace Spine.Unity
{
    public class SkeletonAnimation : MonoBehaviour
    {
        public bool loop = true;

        public AnimationState AnimationState { get; } = new AnimationState();

        /// <summary>
        /// Setting the playing animation's name again keeps it playing; a new name starts it on track 0.
        /// </summary>
        public string AnimationName
        {
            get { return AnimationState.Current; }
            set
            {
                if (value != AnimationState.Current)
                {
                    AnimationState.SetAnimation(0, value, loop);
                }
            }
        }
    }
}
