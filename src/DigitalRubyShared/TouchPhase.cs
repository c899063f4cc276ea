namespace DigitalRubyShared
{
	/// <summary>
	/// Touch phase
	/// </summary>
	public enum TouchPhase
	{
		/// <summary>
		/// The state of the touch is not known
		/// </summary>
		Unknown = 0,

		/// <summary>
		/// Touch has just begun
		/// </summary>
		Began = 1,

		/// <summary>
		/// Touch is stationary
		/// </summary>
		Stationary = 2,

		/// <summary>
		/// Touch has moved
		/// </summary>
		Moved = 3,

		/// <summary>
		/// Touch ended normally
		/// </summary>
		Ended = 4,

		/// <summary>
		/// Touch was cancelled
		/// </summary>
		Cancelled = 5
	}
}
