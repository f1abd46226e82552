using UnityEngine;

namespace miritra.doll
{
	public class Util
	{
		/// <summary>
		/// The open main panel, or null.
		/// </summary>
		public static GameObject FindMainPanel()
		{
			return GameObject.FindWithTag("MainPanel");
		}
		
		public static GameObject FindMainCamera()
		{
			return GameObject.FindWithTag("MainCamera");
		}
		
		/// <summary>
		/// Angle of the direction in degrees, from -180 to 180, with 0 pointing right, as the
		/// joystick's InputRotation.
		/// </summary>
		public static float angle2D(Vector3 direction)
		{
			return Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
		}
	}
}
