using System;
using SimpleJSON;

namespace tutorial
{
	/// <summary>
	/// Wrap command joins tutorial events (balloons and mask actions),
	/// that described in JSON and chained through next_step,
	/// into a single Command.
	/// </summary>
    public abstract class WrapCommand : TutorialCommand
    {
        private guidance.NestedCommand m_BaseCommand;

		/// <summary>
		/// Creates new <see cref="guidance.NestedCommand"/>.
		/// </summary>
        protected abstract guidance.NestedCommand createNestedCommand(JSONNode json, Action<bool> onFinish);

		/// <summary>
		/// Initializes a new instance of the <see cref="WrapCommand"/> class.
		/// It also creates nested command, but not starting it.
		/// </summary>
        protected WrapCommand(JSONNode json, Action<bool> onFinish) : base (json, onFinish)
        {
            // The nested command reports back through onComplete rather than the caller's
            // callback, so completion always goes through tryToComplete.
            m_BaseCommand = createNestedCommand(json, onComplete);
        }

		/// <summary>
		/// Starts the balloon and hole effect if needed.
		/// </summary>
        public override void Start()
        {
            base.Start();
            // The base start runs before the nested command starts, so the command is already
            // started when the nested command finishes at once.
            m_BaseCommand.Start();
        }

		/// <summary>
		/// Destroys command and close events.
		/// </summary>
        protected override void clear()
        {
            // The nested command is cleared before the base clear, so its events are closed while
            // this command is still set up.
            m_BaseCommand.Clear();
            base.clear();
        }

        private void onComplete(bool dummyParam)
        {
            tryToComplete();
        }
    }
}
