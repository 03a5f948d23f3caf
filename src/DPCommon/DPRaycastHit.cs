/*
 * Struct that bundles a DPTouch, a Vector3 world position, a Unity Camera and a DPRaycastReceiver
 * into one hit record.
 */
using UnityEngine;

namespace DPCommon
{
	public struct DPRaycastHit
	{
		public DPTouch touch;
		public Vector3 worldPosition;
		public Camera camera;
		public DPRaycastReceiver raycastReceiver;
	}
}
