namespace Ixdalor
{
	/**
	 * Error codes used for throw/catch of Ixdalor SDK errors.
	 */
	public enum CommonAPIError
	{
		/// <summary>
		/// Common SDK errors take the 20001 range.
		/// </summary>
		InvalidSession               = 20001,
		MethodMissingArgument        = 20002,
		MethodInvalidArgument        = 20003,
		MethodNotImplemented         = 20004,
		MethodNotSupported           = 20005,
	}
}
