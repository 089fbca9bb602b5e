/*
 * Analytics server error codes, numbered consecutively from 30001 to 30005.
 */
using UnityEngine;
using Ixdalor;

namespace Ixdalor
{
	public enum AnalyticsServerError
	{	        
		InvalidResponse             = 30001,
		EventRejected               = 30002,
		EventSizeTooLarge           = 30003,
		EventPropertySizeTooLarge   = 30004,
		EventContainsInvalidArray   = 30005,
	}
}
