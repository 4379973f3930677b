/*
 * Declares an integer sequence that is also its own enumerator, keeping a state number, the
 * current value, an input enumerator and counters in fields.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

internal static partial class ThreadBoundTypes
{
	internal sealed partial class ThreadBoundBuffer : IEnumerable<int>, IEnumerable, IEnumerator<int>, IDisposable, IEnumerator
	{
		private int state;

		private int current;

		private int initialThreadId;

		private int workingCapacity;

		public int Capacity;

		private int index;

		private int count;

		private IEnumerator<int> source;

		private int position;

		[DebuggerHidden]
		public ThreadBoundBuffer(int state)
		{
			this.state = state;
			// Records which managed thread constructed the instance.
			initialThreadId = Environment.CurrentManagedThreadId;
		}
	}
}
