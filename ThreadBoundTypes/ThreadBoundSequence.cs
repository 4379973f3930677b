/*
 * Declares an integer sequence that is its own enumerator, with a public Limit, a private working
 * limit, a state number and an input enumerator.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

internal static partial class ThreadBoundTypes
{
	internal sealed partial class ThreadBoundSequence : IEnumerable<int>, IEnumerable, IEnumerator<int>, IDisposable, IEnumerator
	{
		private int state;

		private int current;

		private int initialThreadId;

		private int workingLimit;

		public int Limit;

		private int index;

		private IEnumerator<int> source;

		[DebuggerHidden]
		public ThreadBoundSequence(int state)
		{
			this.state = state;
			// Notes the creating thread's managed id.
			initialThreadId = Environment.CurrentManagedThreadId;
		}
	}
}
