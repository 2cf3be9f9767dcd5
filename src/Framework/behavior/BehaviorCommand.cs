/*
 * Deferred requests. Each subclass keeps, in onStart, a delegate and the arguments for it, and
 * onCommand later calls that delegate with them. onStart must come before onCommand, because
 * otherwise the delegate is null and the call throws. Behavior.updateCommand runs each command
 * once and then disposes it.
 */
namespace behavior
{
    // A request an action makes of itself (through ICommandAction), run at its behavior's next update.
    public class BehaviorCommand : ClassObjectPool.ClassObject
    {
        /// <summary>
        /// A named delegate type used by doLoadResource. The other commands use System.Action or
        /// System.Func.
        /// </summary>
        public delegate void ActionString(string _value);

        //-------------------------------------------------------------------
        public virtual void onCommand()
        {
        }
    }

    /// <summary>
    /// Shaped to take ICommandAction.doLoadResource together with the resource string.
    /// </summary>
    public class doLoadResource : BehaviorCommand
    {
        private ActionString vAction;
        private string vResources;

        /// <summary>
        /// Only stores the values. Nothing runs until onCommand.
        /// </summary>
        public void onStart(ActionString _action, string _resources)
        {
            vAction = _action;
            vResources = _resources;
        }

        public override void onCommand()
        {
            vAction(vResources);
        }
    }

    public class doRandomAniamtion : BehaviorCommand
    {
        private System.Action<string> vAction;
        private string vCategory;

        public void onStart(System.Action<string> _action, string _category)
        {
            vAction = _action;
            vCategory = _category;
        }

        public override void onCommand()
        {
            vAction(vCategory);
        }
    }

    public class doAniamtion : BehaviorCommand
    {
        private System.Action<string, string> vAction;
        private string vCategory;
        private string vAnimation;

        public void onStart(System.Action<string, string> _action, string _category, string _animation)
        {
            vAction = _action;
            vCategory = _category;
            vAnimation = _animation;
        }

        public override void onCommand()
        {
            vAction(vCategory, vAnimation);
        }
    }

    public class doDeath : BehaviorCommand
    {
        private System.Func<bool> vAction;

        public void onStart(System.Func<bool> _action)
        {
            vAction = _action;
        }

        public override void onCommand()
        {
            // The bool returned by the delegate is discarded, so the command cannot report whether
            // the death took place.
            vAction();
        }
    }

    public class doDamage : BehaviorCommand
    {
        private System.Func<bool, bool> vAction;
        private bool vIsBlock;

        public void onStart(System.Func<bool, bool> _action, bool _isBlock)
        {
            vAction = _action;
            vIsBlock = _isBlock;
        }

        public override void onCommand()
        {
            // vIsBlock is passed through unchanged, and the bool result is dropped, as in doDeath
            // and doReturn.
            vAction(vIsBlock);
        }
    }

    public class doReturn : BehaviorCommand
    {
        private System.Func<bool> vAction;

        public void onStart(System.Func<bool> _action)
        {
            vAction = _action;
        }

        public override void onCommand()
        {
            vAction();
        }
    }
}
