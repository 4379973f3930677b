using System;
using System.Diagnostics;

internal static partial class ThreadBoundTypes
{
	internal sealed partial class ThreadBoundBuffer : SequenceBase<int>, IThreadBound, IProvider<int>, IRefreshable, ISequenceCursor
	{
		private int state;

		private int current;

		private int initialThreadId;

		private int workingCapacity;

		public int Capacity;

		private int index;

		private int count;

		private IProvider<int> source;

		private int position;

		[DebuggerHidden]
		public ThreadBoundBuffer(int state)
		{
			this.state = state;
			// Records the constructing thread's managed id; Capacity, count and position keep
			// their default zero, and source stays null.
			initialThreadId = Environment.CurrentManagedThreadId;
		}
	}
}
