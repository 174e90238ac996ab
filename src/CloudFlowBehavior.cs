/*
 * Declares two enums: one of two flow modes and one of eight movement patterns.
 */
using UnityEngine;

	public enum eCloudFlowBehavior { SwitchLeftRight, FlowTheSameWay  };
	public enum eMoveMethod { LeftRight, UpDown, CircularXY_Clockwise, CircularXY_CounterClockwise, CircularXZ_Clockwise, CircularXZ_CounterClockwise, CircularYZ_Clockwise, CircularYZ_CounterClockwise };
