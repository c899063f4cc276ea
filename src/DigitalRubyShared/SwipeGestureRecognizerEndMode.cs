namespace DigitalRubyShared
{
	/// <summary>
	/// Defines the behavior of the swipe gesture
	/// </summary>
	public enum SwipeGestureRecognizerEndMode
	{
		/// <summary>
		/// The gesture will end (Ended) immediately when recognized
		/// </summary>
		EndImmediately,

		/// <summary>
		/// The gesture will end continously while the touches remain within the threshold
		/// </summary>
		EndContinusously,

		/// <summary>
		/// The gesture will end when the touches end
		/// </summary>
		EndWhenTouchEnds
	};
}
