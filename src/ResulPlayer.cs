using UnityEngine;


	/* class to save the resultes in an overview class. */
	public class ResulPlayer
	{
		/// <summary>
		/// Holds one jumper's name and distance for the results overview.
		/// </summary>
		public float distance;

		public string playerName;
	}
