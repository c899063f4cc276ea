namespace DigitalRubyShared
{
	/// <summary>
	/// Defines the direction of the swipe gesture
	/// </summary>
	public enum SwipeGestureRecognizerDirection
	{
		/// <summary>
		/// The gesture will succeed when swiping left
		/// </summary>
		Left,

		/// <summary>
		/// The gesture will succeed when swiping right
		/// </summary>
		Right,

		/// <summary>
		/// The gesture will succeed when swiping down
		/// </summary>
		Down,

		/// <summary>
		/// The gesture will succeed when swiping up
		/// </summary>
		Up,

		/// <summary>
		/// The gesture will ignore direction and succeed in all directions
		/// </summary>
		Any
	};
}
