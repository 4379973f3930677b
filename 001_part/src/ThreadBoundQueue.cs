using System;
using System.Diagnostics;

internal static partial class ThreadBoundTypes
{
	internal sealed partial class ThreadBoundQueue : SequenceBase<int>, IThreadBound, IProvider<int>, IRefreshable, ISequenceCursor
	{
		private int state;

		private int current;

		private int initialThreadId;

		private int index;

		[DebuggerHidden]
		public ThreadBoundQueue(int state)
		{
			this.state = state;
			// Records the constructing thread's managed id; state is stored as given, unchecked.
			initialThreadId = Environment.CurrentManagedThreadId;
		}
	}
}
