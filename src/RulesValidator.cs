/*
 * This holds only Point, a mutable pair of integer coordinates.
 */
using UnityEngine;

public class RulesValidator : MonoBehaviour {

	public struct Point
	{
		public int x;
		public int y;
		
		public Point(int px, int py)
		{
			this.x = px;
			this.y = py;
		}
	}
}
