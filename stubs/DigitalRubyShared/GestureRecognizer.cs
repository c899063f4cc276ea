// Plain stand-in for the gesture recognizer type of the DigitalRubyShared gestures asset; the
// scripts name it in their delegates and call none of its members.
namespace DigitalRubyShared
{
    public class GestureRecognizer
    {
    }
}
