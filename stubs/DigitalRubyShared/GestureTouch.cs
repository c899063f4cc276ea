// Plain stand-in for the touch type of the DigitalRubyShared gestures asset; the scripts name it
// in their delegates and use none of its members.
namespace DigitalRubyShared
{
    public struct GestureTouch
    {
    }
}
