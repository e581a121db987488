/*
 * Declares serializable enums for teams, next/back buttons, up/down click states and wheel roles,
 * with no behaviour of their own.
 */
using UnityEngine;


[System.Serializable]
public enum Teams
{
	Player,
	Opponent
}

[System.Serializable]
public enum btn_Status
{
	Next,
	Back
}

[System.Serializable]
public enum click_statess
{
	p_up,
	p_down,
	op_up,
	op_down
}

[System.Serializable]
public enum click_statess_oppont
{
	Default,
	up,
	down,
	up_d,
	down_d
}

[System.Serializable]
public enum click_statess_player
{
	Default,
	up,
	down,
	up_d,
	down_d
}

[System.Serializable]
public enum wheelType
{
    Steer,
    SteerAndMotor,
    Motor,
    JustAWheel
}

/// <summary>
/// Has the same members in the same order as wheelType, so casting between the two keeps the
/// meaning.
/// </summary>
[System.Serializable]
public enum wheelTypes
{
	Steer,
	SteerAndMotor,
	Motor,
	JustAWheel
}
