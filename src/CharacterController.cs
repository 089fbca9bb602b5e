/*
 * Character forms, with Standard equal to Robot, and a form-switching interface.
 */
using UnityEngine;

public enum CharacterForm {
	Robot, Alt, NoChange, Standard = Robot
}

public interface ITransformable {
	void TransformTo(CharacterForm form);
	CharacterForm CurrentForm();
}
