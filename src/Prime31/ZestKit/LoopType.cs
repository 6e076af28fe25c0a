/*
 * Three repeat modes: none, restart from the beginning, or ping-pong.
 */
using UnityEngine;


namespace Prime31.ZestKit
{
	public enum LoopType
	{
		None,
		RestartFromBeginning,
		PingPong
	}
}
