// Stand-in for UnityEngine.Camera: Camera.main and an orthographic projection centred on the
// camera's position (rotation ignored), over Screen.width x Screen.height pixels.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public static Camera main
		{
			get
			{
				foreach (GameObject go in EngineLoop.AllGameObjects())
					if (go.activeInHierarchy && go.CompareTag("MainCamera"))
						foreach (Component c in go.m_Components) if (c is Camera cam && cam.enabled && !cam.m_Destroyed) return cam;
				return null;
			}
		}

		public bool orthographic { get; set; } = true;
		public float orthographicSize { get; set; } = 5f;
		public float fieldOfView { get; set; } = 60f;
		public float aspect => (float)Screen.width / Screen.height;
		public Color backgroundColor { get; set; }
		public float depth { get; set; }

		Vector2 HalfSize => new Vector2(orthographicSize * aspect, orthographicSize);

		/// <summary>
		/// Always projects orthographically from the camera's position and ignores its rotation and
		/// the orthographic flag, unlike Unity, which uses the camera's full view and projection
		/// matrices.
		/// </summary>
		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 d = p - transform.position;
			Vector2 h = HalfSize;
			return new Vector3(d.x / (2 * h.x) + 0.5f, d.y / (2 * h.y) + 0.5f, d.z);
		}
		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			Vector2 h = HalfSize;
			return transform.position + new Vector3((v.x - 0.5f) * 2 * h.x, (v.y - 0.5f) * 2 * h.y, v.z);
		}
		public Vector3 ScreenToViewportPoint(Vector3 s) => new Vector3(s.x / Screen.width, s.y / Screen.height, s.z);
		public Vector3 ViewportToScreenPoint(Vector3 v) => new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
		public Vector3 WorldToScreenPoint(Vector3 p) => ViewportToScreenPoint(WorldToViewportPoint(p));
		public Vector3 ScreenToWorldPoint(Vector3 s) => ViewportToWorldPoint(ScreenToViewportPoint(s));
	}
}
