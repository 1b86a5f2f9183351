// A stand-in for the Unity engine: the device (time, input, screen, camera) as the host sets it.
using System;

namespace UnityEngine
{
	public enum DeviceOrientation { Unknown, LandscapeLeft, LandscapeRight }
	public enum ScreenOrientation { Unknown, LandscapeLeft, LandscapeRight }

	public static class Time
	{
		public static float deltaTime { get { return 1f / 60f; } }
		public static float time { get; private set; }
		public static float timeSinceLevelLoad { get; internal set; }
		public static int renderedFrameCount { get; private set; }
		internal static void Advance() { time += deltaTime; timeSinceLevelLoad += deltaTime; renderedFrameCount++; }
		internal static void Reset() { time = 0; timeSinceLevelLoad = 0; renderedFrameCount = 0; }
	}

	public struct Touch
	{
		public Vector2 position { get; set; }
	}

	public static class Input
	{
		static bool buttonLastFrame;
		// Set by the host: the pointer, its button, the touches and the accelerometer.
		public static bool mouseButton;
		public static Vector3 mousePosition { get; set; }
		public static Touch[] touches = new Touch[0];
		public static Vector3 acceleration { get; set; }
		public static DeviceOrientation deviceOrientation { get; set; }

		public static bool GetMouseButton(int button) { return button == 0 && mouseButton; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseButton && !buttonLastFrame; }
		public static int touchCount { get { return touches.Length; } }
		public static Touch GetTouch(int index) { return touches[index]; }

		internal static void EndFrame() { buttonLastFrame = mouseButton; }
		internal static void Reset()
		{
			mouseButton = buttonLastFrame = false;
			touches = new Touch[0];
			acceleration = new Vector3(0, 0, 0);
			deviceOrientation = DeviceOrientation.Unknown;
		}
	}

	public static class Screen
	{
		public static int width = 960;
		public static int height = 640;
		public static ScreenOrientation orientation { get; set; }
	}

	public static class iPhoneSettings
	{
		public static bool screenCanDarken { get; set; }
	}

	// An orthographic camera looking straight down onto the x-z plane: screen x follows world x, screen y follows
	// world z, and depth is the camera's height above the point.
	public class Camera : Behaviour
	{
		public float orthographicSize = 5;

		float UnitsPerPixel { get { return 2 * orthographicSize / Screen.height; } }

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3((p.x - c.x) / UnitsPerPixel + Screen.width / 2f, (p.z - c.z) / UnitsPerPixel + Screen.height / 2f, c.y - p.y);
		}

		public Vector3 ScreenToWorldPoint(Vector3 s)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (s.x - Screen.width / 2f) * UnitsPerPixel, c.y - s.z, c.z + (s.y - Screen.height / 2f) * UnitsPerPixel);
		}

		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 s = WorldToScreenPoint(p);
			return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			return ScreenToWorldPoint(new Vector3(v.x * Screen.width, v.y * Screen.height, v.z));
		}
	}
}
