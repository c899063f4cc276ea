using System.Collections.Generic;

namespace DigitalRubyShared
{
	/// <summary>
	/// Gesture recognizer updated delegate
	/// </summary>
	/// <param name="gesture">Gesture recognizer</param>
	/// <param name="touches">Touches</param>
	public delegate void GestureRecognizerUpdated(GestureRecognizer gesture, ICollection<GestureTouch> touches);
}
