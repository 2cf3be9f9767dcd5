/*
 * Per-entity animation controller. Its actions queue BehaviorCommands here, and a subclass drains
 * the queue by calling updateCommand from its own update. The two onChangeAniamtion overloads are
 * hooks that return false unless overridden.
 */
namespace behavior
{
    // Changes an entity's animation state, and runs the commands its actions push.
    public class Behavior : ClassObjectPool.ClassObject
    {
        /// <summary>
        /// Holds commands pushed by actions until the next updateCommand or clearCommand.
        /// </summary>
        private sg.Queue<BehaviorCommand> vCommands = new sg.Queue<BehaviorCommand>();

        //-------------------------------------------------------------------
        public virtual bool onChangeAniamtion(string _category, string _animation)
        {
            return false;
        }

        //-------------------------------------------------------------------
        public virtual bool onChangeAniamtion(string _category)
        {
            return false;
        }

        //-------------------------------------------------------------------
        public void pushCommand(BehaviorCommand _command)
        {
            vCommands.push(_command);
        }

        //-------------------------------------------------------------------
        // runs the queued commands, then returns them to the pool
        protected void updateCommand()
        {
            // The count is taken before the loop. A command pushed while another runs waits for
            // the next update, so a command that pushes itself cannot loop forever.
            int kCount = vCommands.count;
            while (kCount-- > 0)
            {
                BehaviorCommand kCommand = vCommands.frontPop();
                kCommand.onCommand();
                // Dispose runs only after onCommand, so a command's fields remain valid while it
                // runs.
                kCommand.Dispose();
            }
        }

        //-------------------------------------------------------------------
        protected void clearCommand()
        {
            while (vCommands.count > 0)
            {
                // Drops every queued command without calling onCommand.
                vCommands.frontPop().Dispose();
            }
        }
    }
}
