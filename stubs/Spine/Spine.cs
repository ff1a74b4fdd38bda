// Stands in for the Spine runtime (Spine.Skeleton) and Spine-Unity components SkeletonRenderer and
// BoneFollower (plain holders: the skin name is kept; nothing is drawn or animated).
using UnityEngine;

namespace Spine
{
    public class Skin
    {
        public string Name { get; }
        public Skin(string name) { Name = name; }
    }

    public class Skeleton
    {
        public Skin Skin { get; private set; }
        public void SetSkin(string skinName) => Skin = string.IsNullOrEmpty(skinName) ? null : new Skin(skinName);
    }
}

namespace Spine.Unity
{
    public class SkeletonRenderer : MonoBehaviour
    {
        public string initialSkinName = "default";

        Skeleton skeleton;
        /// <summary>Built on first use with the initial skin.</summary>
        public Skeleton Skeleton { get { if (skeleton == null) Initialize(false); return skeleton; } }

        /// <summary>Builds the skeleton with initialSkinName (again when overwrite is set).</summary>
        public virtual void Initialize(bool overwrite, bool quiet = false)
        {
            if (skeleton != null && !overwrite) return;
            skeleton = new Skeleton();
            skeleton.SetSkin(initialSkinName);
        }
    }

    public class BoneFollower : MonoBehaviour
    {
    }
}
