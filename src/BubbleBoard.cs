using UnityEngine;

public class BubbleBoard : MonoBehaviour {

	/// <summary>
	/// Local position of a cell: columns two radii apart from the left edge at x = 0, rows R·√3 apart going
	/// down, and every odd row (negative ones too) one radius further right.
	/// </summary>
	public Vector3 IndexToPosition(int x, int y){
		float shift = y % 2 != 0 ? Bubble.BUBBLE_RADIUS : 0;
		return new Vector3(x * 2 * Bubble.BUBBLE_RADIUS + shift, -y * Bubble.BUBBLE_RADIUS * (float)System.Math.Sqrt(3), 0);
	}
}
