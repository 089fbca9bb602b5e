/*
 * Interface for anything that reports a message string.
 */
using UnityEngine;

public interface Reporter {
	void Say(string what);
}
