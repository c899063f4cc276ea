namespace DigitalRubyShared
{
	/// <summary>
	/// State of a gesture
	/// </summary>
	public enum GestureRecognizerState
	{
		/// <summary>
		/// Transitory, the gesture recognizer state will never be this state after processing touches
		/// </summary>
		Possible = 1,

		/// <summary>
		/// The gesture recognizer has just started recognizing the gesture, on the first call to Executing
		/// </summary>
		Began = 2,

		/// <summary>
		/// The gesture recognizer is now recognizing the gesture after having had several calls to Executing, losing
		///  new touches, gaining new touches, etc.
		/// </summary>
		Executing = 4,

		/// <summary>
		/// The gesture recognizer ended recognizing the gesture, optionally with touches count of zero
		/// </summary>
		Ended = 8,

		/// <summary>
		/// Meta state, never returned by the gesture recognizer for the State property
		/// </summary>
		EndPending = 16,

		/// <summary>
		/// The gesture has failed
		/// </summary>
		Failed = 32
	}
}
