// Stand-in for the Spine runtime's SkeletonAnimation component (Spine.Unity); the scripts call none of its members.
namespace Spine.Unity
{
	public class SkeletonAnimation : UnityEngine.MonoBehaviour { }
}
