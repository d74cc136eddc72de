/*
 * A startable unit of work that reports progress, errors and completion through events and exposes
 * its state flags.
 */
namespace Obtano.Wp7.AdvancedExplorer.Uploading
{
	using System;

	public interface ITask
	{
        void Start();
        event EventHandler<TaskFinishedEventArgs> Finished;
        event EventHandler<TaskUpdateEventArgs> Update;
        event EventHandler<TaskErrorEventArgs> Error;
        bool IsStarted { get; }
        bool IsFinished { get; }
	}
}
