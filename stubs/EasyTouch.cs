// Stand-in for EasyTouch (touch gesture plug-in): only the types that src/Finger.cs builds on.
public class BaseFinger
{
}

public class EasyTouch
{
    public enum GestureType { None }
    public enum SwipeDirection { None }
}
