/*
 * Carries a BubbleBoard reference for the scripts that are given this controller.
 */
using UnityEngine;

public class GameplayController : MonoBehaviour {

	public BubbleBoard _bubbleBoard;
}
