// Stand-in for Unity's Camera, Screen and GeometryUtility (Unity engine): a camera keeps its settings and does the projection math (world, viewport and screen points, frustum planes); nothing is rendered.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		static readonly List<Camera> all = new List<Camera>();

		public float fieldOfView = 60f;

		public float nearClipPlane = 0.3f;

		public float farClipPlane = 1000f;

		public bool orthographic;

		public float orthographicSize = 5f;

		public float depth;

		public int cullingMask = -1;

		public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 1f);

		public Rect rect = new Rect(0f, 0f, 1f, 1f);

		float fixedAspect;

		public Camera()
		{
			all.Add(this);
		}

		static IEnumerable<Camera> Enabled()
		{
			all.RemoveAll(c => c.destroyed);
			return all.Where(c => c.owner != null && !c.owner.isAsset && c.isActiveAndEnabled).OrderBy(c => c.depth);
		}

		/// <summary>The first enabled camera tagged "MainCamera".</summary>
		public static Camera main
		{
			get { return Enabled().FirstOrDefault(c => c.CompareTag("MainCamera")); }
		}

		public float aspect
		{
			get { return fixedAspect > 0f ? fixedAspect : pixelHeight > 0f ? pixelWidth / pixelHeight : 1f; }
			set { fixedAspect = value; }
		}

		public Rect pixelRect
		{
			get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); }
		}

		public float pixelWidth
		{
			get { return pixelRect.width; }
		}

		public float pixelHeight
		{
			get { return pixelRect.height; }
		}

		public Matrix4x4 projectionMatrix
		{
			get
			{
				if (orthographic)
				{
					float h = orthographicSize, w = orthographicSize * aspect;
					return Matrix4x4.Ortho(-w, w, -h, h, nearClipPlane, farClipPlane);
				}
				return Matrix4x4.Perspective(fieldOfView, aspect, nearClipPlane, farClipPlane);
			}
		}

		/// <summary>World to camera space, where the camera looks down -z, as in OpenGL.</summary>
		public Matrix4x4 worldToCameraMatrix
		{
			get { return Matrix4x4.Scale(new Vector3(1f, 1f, -1f)) * Matrix4x4.TRS(transform.position, transform.rotation, Vector3.one).inverse; }
		}

		public Matrix4x4 cameraToWorldMatrix
		{
			get { return worldToCameraMatrix.inverse; }
		}

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 view = worldToCameraMatrix.MultiplyPoint(position);
			Vector4 clip = projectionMatrix * new Vector4(view.x, view.y, view.z, 1f);
			float w = Mathf.Abs(clip.w) < 1e-7f ? 1e-7f : clip.w;
			return new Vector3((clip.x / w + 1f) * 0.5f, (clip.y / w + 1f) * 0.5f, -view.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			float x = position.x * 2f - 1f, y = position.y * 2f - 1f, d = position.z;
			Vector3 view;
			if (orthographic)
			{
				view = new Vector3(x * orthographicSize * aspect, y * orthographicSize, -d);
			}
			else
			{
				float t = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
				view = new Vector3(x * d * t * aspect, y * d * t, -d);
			}
			return cameraToWorldMatrix.MultiplyPoint(view);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return ViewportToWorldPoint(ScreenToViewportPoint(position));
		}

		public Vector3 ScreenToViewportPoint(Vector3 position)
		{
			Rect r = pixelRect;
			return new Vector3((position.x - r.x) / r.width, (position.y - r.y) / r.height, position.z);
		}
	}

	public static class Screen
	{
		/// <summary>
		/// These default to 1280 by 720 at 160 dpi and can be set; in Unity they report the actual
		/// display, and width and height cannot be set.
		/// </summary>
		public static int width { get; set; } = 1280;

		public static int height { get; set; } = 720;

		public static float dpi { get; set; } = 160f;
	}

	public static class GeometryUtility
	{
		/// <summary>Left, right, bottom, top, near, far; each plane's normal points inward.</summary>
		public static Plane[] CalculateFrustumPlanes(Camera camera)
		{
			return CalculateFrustumPlanes(camera.projectionMatrix * camera.worldToCameraMatrix);
		}

		static Plane[] CalculateFrustumPlanes(Matrix4x4 worldToProjectionMatrix)
		{
			Matrix4x4 m = worldToProjectionMatrix;
			Vector4 r0 = m.GetRow(0), r1 = m.GetRow(1), r2 = m.GetRow(2), r3 = m.GetRow(3);
			Vector4[] sides = { r3 + r0, r3 - r0, r3 + r1, r3 - r1, r3 + r2, r3 - r2 };
			return sides.Select(p =>
			{
				Vector3 n = new Vector3(p.x, p.y, p.z);
				float length = n.magnitude;
				return new Plane(n / length, p.w / length);
			}).ToArray();
		}

		/// <summary>True when the box is inside or crosses every plane.</summary>
		public static bool TestPlanesAABB(Plane[] planes, Bounds bounds)
		{
			Vector3 c = bounds.center, e = bounds.extents;
			foreach (Plane p in planes)
			{
				Vector3 n = p.normal;
				float r = e.x * Mathf.Abs(n.x) + e.y * Mathf.Abs(n.y) + e.z * Mathf.Abs(n.z);
				if (Vector3.Dot(n, c) + p.distance + r < 0f)
				{
					return false;
				}
			}
			return true;
		}
	}
}
