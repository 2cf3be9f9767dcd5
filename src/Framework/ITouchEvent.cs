// A receiver of a TouchEvent's fingers.
public interface ITouchEvent
{
    void onTouchIn(TouchEvent.TouchInfo _value);
    void onTouch(TouchEvent.TouchInfo _value);
    void onTouchOut(TouchEvent.TouchInfo _value);
}
