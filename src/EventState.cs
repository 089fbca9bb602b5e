/*
 * Declares int-state enter and exit callbacks and a set of comparison operators.
 */
using UnityEngine;

public delegate void EnterStateDelegate(int state);

public delegate void ExitStateDelegate(int state);

public enum EventComparison
{
	EqualTo,
	NotEqual,
	LessThan,
	LessOrEqual,
	GreaterThan,
	GreaterOrEqual,
	Between,
}
