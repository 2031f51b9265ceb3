/*
 * Serializable, named and coloured series of 2D points. On every push, Push hands the series to
 * the static GraphStreamRegistrationHandler before appending the point.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

namespace Hello.Graph
{
	[Serializable]
	public class GraphData
	{
		public string name= "line";
		public Color color = Color.black;
		[HideInInspector]
		public List<Vector2> data = new List<Vector2>();

		public static Action<GraphData> GraphStreamRegistrationHandler;

		public void Push(Vector2 pData)
		{
			if (GraphStreamRegistrationHandler != null)
			{
				GraphStreamRegistrationHandler(this);
			}
			data.Add(pData);
		}
	}
}
