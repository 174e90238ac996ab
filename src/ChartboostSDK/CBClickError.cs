/*
 * Lists click failure codes, numbered upward from zero in order.
 */
namespace ChartboostSDK {

	//
	// Enum CBClickError
	//

	public enum CBClickError
	{
		UriInvalid = 0,
		UriUnrecognized,
		AgeGateFailure,
		Internal
	} // ChartboostSDK.CBClickError
}
