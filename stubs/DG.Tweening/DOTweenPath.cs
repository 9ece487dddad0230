// Stand-in for DOTween's path component (DOTweenPath) and for the plugin namespaces that scripts
// name in using directives (DG.Tweening.Plugins, .Plugins.Options, .Plugins.Core.PathCore).
using UnityEngine;

namespace DG.Tweening
{
	/// <summary>A path laid out in a scene; its tween is the one a scene would have made for it.</summary>
	public class DOTweenPath : MonoBehaviour
	{
		public Tween tween;
	}
}

namespace DG.Tweening.Plugins { static class PathPlugin { } }
namespace DG.Tweening.Plugins.Options { static class PathOptions { } }
namespace DG.Tweening.Plugins.Core.PathCore { static class Path { } }
