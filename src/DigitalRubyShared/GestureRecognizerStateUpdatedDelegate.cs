namespace DigitalRubyShared
{
	/// <summary>
	/// Gesture state updated delegate
	/// </summary>
	/// <param name="gesture">Gesture recognizer</param>
	public delegate void GestureRecognizerStateUpdatedDelegate(GestureRecognizer gesture);
}
