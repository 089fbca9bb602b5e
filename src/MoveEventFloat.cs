/*
 * Compares a float, read by reflection from the source object, against triggerValue using the
 * chosen comparison, but only after the source-sequence check passes.
 */
using UnityEngine;

public class MoveEventFloat<T> : MoveEventProperty<T, float> {
	
	public override bool Triggered () {
		bool triggered = false;
		if (!base.Triggered()) {
			// Check if prereq structure is triggered
			return false;
		}
		// A missing property yields default 0 rather than an error.
		float value = PropertyQuery.GetPropValue<float>(source, propertyName);
		// With relativeTo, the compared value is source minus target; for example, a source value
		// of 5 and a target value of 2 give 3.
		if (relativeTo) {
			// If relativeTo is set, value = difference between two targets properties
			float targetValue = PropertyQuery.GetPropValue<float>(target, propertyName);
			value -= targetValue;
		}

		switch (Comparison) {
		case EventComparison.EqualTo:
			triggered = (value == triggerValue);
			break;
		case EventComparison.NotEqual:
			triggered = (value != triggerValue);
			break;
		case EventComparison.LessThan:
			triggered = (value < triggerValue);
			break;
		case EventComparison.LessOrEqual:
			triggered = (value <= triggerValue);
			break;
		case EventComparison.GreaterThan:
			triggered = (value > triggerValue);
			break;
		case EventComparison.GreaterOrEqual:
			triggered = (value >= triggerValue);
			break;
		// Between excludes both ends: with bounds 1 and 4, the values 1 and 4 do not trigger.
		case EventComparison.Between:
			triggered = (value > triggerValue && value < triggerValue2);
			break;
		}
		
		return triggered;
	}
}
