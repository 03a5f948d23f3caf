/*
 * Passes each camera's pre-render step to one static callback that all instances share, handing
 * over that camera. UpdateCameras adds the component to every listed camera that lacks it, so each
 * of those cameras then reports.
 */
using UnityEngine;

namespace SVGImporter.Utils
{
	[RequireComponent(typeof(Camera))]
	public class SVGCamera : MonoBehaviour
	{
		public static System.Action<Camera> onPreRender;

		protected Camera _camera;

		public Camera camera
		{
			get
			{
				if (_camera == null)
				{
					_camera = GetComponent<Camera>();
				}
				return _camera;
			}
		}

		private void OnPreRender()
		{
			if (onPreRender != null)
			{
				onPreRender(camera);
			}
		}

		public static void UpdateCameras()
		{
			foreach (Camera camera in Camera.allCameras)
			{
				if (camera != null && camera.GetComponent<SVGCamera>() == null)
				{
					camera.gameObject.AddComponent<SVGCamera>();
				}
			}
		}
	}
}
