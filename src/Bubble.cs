/*
 * Gives the bubble radius, 0.5, by which BubbleBoard spaces its cells.
 */
using UnityEngine;

public class Bubble : MonoBehaviour {

	public const float BUBBLE_RADIUS = 0.5f;
}
