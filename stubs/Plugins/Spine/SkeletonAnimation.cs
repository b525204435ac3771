// Stands in for the Spine runtime (Spine.Unity): a skeleton keeps playing the animation it is set to.
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonAnimation : MonoBehaviour
    {
        /// <summary>
        /// The playing animation; it loops until another name is set.
        /// </summary>
        public string AnimationName { get; set; }
    }
}
