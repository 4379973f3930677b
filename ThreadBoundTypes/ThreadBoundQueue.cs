/*
 * Declares an integer sequence that doubles as its own enumerator, keeping a state number, current
 * value and index.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

internal static partial class ThreadBoundTypes
{
	internal sealed partial class ThreadBoundQueue : IEnumerable<int>, IEnumerable, IEnumerator<int>, IDisposable, IEnumerator
	{
		private int state;

		private int current;

		private int initialThreadId;

		private int index;

		[DebuggerHidden]
		public ThreadBoundQueue(int state)
		{
			this.state = state;
			// Stores the managed id of the constructing thread.
			initialThreadId = Environment.CurrentManagedThreadId;
		}
	}
}
