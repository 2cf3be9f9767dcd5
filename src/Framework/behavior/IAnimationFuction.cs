namespace behavior
{
    // The receiver of an animator's callbacks.
    public interface IAnimationFuction
    {
        void onEvent(string _animation, string _event);
        void onAniamtionStart(string _animation);
        void onAniamtionEnd(string _animation);
        void onCompleteDelegate(string _animation, int loopCount);
    }

    // An entity whose look follows its behavior's animation state.
    public interface IAnimation
    {
    }

    // What a behavior command can ask of an action.
    public interface ICommandAction
    {
        void doRandomAniamtion(string _category);
        void doAniamtion(string _category, string _animation);
        void doLoadResource(string _resources);
        bool doDamage(bool _value);
        bool doReturn();
        bool doDeath();
    }

    // The action code a class answers to.
    [System.AttributeUsage(System.AttributeTargets.Class)]
    public class ActionInfomationAttribute : System.Attribute
    {
        public ulong _code;
    }
}
