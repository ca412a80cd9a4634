/*
 * Turns a die model to show a given face value from 1 to 6, using a fixed local rotation per face
 * and keeping the value in Face.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace com.telrania.zonk.king.view.gameplay.components
{
	public class TableDie : MonoBehaviour
	{
		private static readonly IDictionary<int, Quaternion> Quaternions = new Dictionary<int, Quaternion>
		{
			{ 1, Quaternion.Euler(270, 0, 0) },
			{ 2, Quaternion.Euler(0, 0, 0) },
			{ 3, Quaternion.Euler(0, 90, 0) },
			{ 4, Quaternion.Euler(180, 0, 0) },
			{ 5, Quaternion.Euler(0, 270, 0) },
			{ 6, Quaternion.Euler(90, 0, 0) }
		};

		public int Face { get; private set; }

		public void SetFace(int value) {
			// Values outside 1 to 6 throw ArgumentException before Face or the rotation change.
			if (value < 1 || value > 6) {
				throw new ArgumentException();
			}

			Face = value;
			transform.localRotation = Quaternions[value];
		}
	}
}
