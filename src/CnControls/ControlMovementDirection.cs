/*
 * Bit flags for movement axes; Both combines Horizontal and Vertical into 0x03.
 */
using System;
using UnityEngine;

namespace CnControls
{
	[Flags]
	public enum ControlMovementDirection
	{
		Horizontal = 0x01,
		Vertical = 0x02,
		Both = Horizontal | Vertical,
	}

}
