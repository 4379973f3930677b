/*
 * Caps concurrent work by starting threads through one static, lock-guarded list. When the list
 * reaches ThreadLimit, ManageThreads holds the lock and polls every 10 seconds until every listed
 * thread has ended, then clears the list and starts the new thread. ShutdownThreads sets Shutdown,
 * repeatedly aborts live threads until all are dead, then clears the list. Once Shutdown is set,
 * ManageThreads starts nothing and runs the shutdown instead.
 */
using System;
using System.Collections.Generic;
using System.Threading;

public class ThreadManager
{
    public ThreadManager() { }

    /// <summary>
    /// Finished threads stay in this list until a batch drain or shutdown clears it; locking on it
    /// serializes starting, counting and shutdown.
    /// </summary>
    private static List<Thread> threadList = new List<Thread>();

    public static bool Shutdown = false;
    public static bool Paused = false;

    /// <summary>
    /// Counts list entries, not live threads: with 20 entries of which 19 have finished, the next
    /// start still waits for the last one.
    /// </summary>
    public static int ThreadLimit = 20;

    /// <summary>
    /// Includes finished threads that have not been cleared yet, unlike ActiveThreadCount.
    /// </summary>
    public static int ThreadCount
    {
        get
        {
            return threadList.Count;
        }
    }

    public static int ActiveThreadCount()
    {
        int deadThreads;

        try
        {
            deadThreads = 0;
            lock (threadList)
            {
                foreach (Thread th in threadList)
                {
                    if (!th.IsAlive)
                    {
                        deadThreads++;
                    }
                }
                // With 20 listed threads of which 3 have finished, this returns 17.
                return threadList.Count - deadThreads;
            }
        }
        catch (Exception e)
        {
            BPSUtilities.WriteLog("Exception in retrieving Thread count: {0}\nStack Trace: {1}", new object[] { e.Message, e.StackTrace });
        }
        // Also returned when the count fails, so 0 can mean either idle or an error.
        return 0;
    }

    public static void ShutdownThreads()
    {
        Shutdown = true;
        lock (threadList)
        {
            BPSUtilities.WriteLog("Aborting all the threads");
            try
            {
                int deadThreads = 0;
                // With a non-empty list, each pass ends with a 10-second sleep, so even an
                // all-dead list costs one sleep; an empty list skips the loop.
                while (deadThreads < threadList.Count)
                {
                    deadThreads = 0;
                    foreach (Thread th in threadList)
                    {
                        if (!th.IsAlive)
                        {
                            deadThreads++;
                        }
                        else
                        {
                            try
                            {
                                // Exceptions from Abort are swallowed so one thread cannot stop
                                // the sweep over the others.
                                th.Abort();
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                    Thread.Sleep(10000);
                }
                threadList.Clear();
                BPSUtilities.WriteLog("All Threads aborted");
            }
            catch (Exception e)
            {
                BPSUtilities.WriteLog("Exception in Aborting threads: {0}\nStack Trace: {1}", new object[] { e.Message, e.StackTrace });
            }
        }
    }

    public static Boolean ManageThreads(Thread threadToStart, Object alArgs)
    {

        int deadThreads;
        Boolean ret = false;

        if (!Shutdown)
        {
            lock (threadList)
            {
                // Shutdown may have run while this call waited for the lock.
                if (Shutdown)
                {
                    return ret;
                }
                // The drain below runs while holding the lock, so other callers and
                // ShutdownThreads block until every listed thread has ended.
                if (threadList.Count >= ThreadLimit)
                {
                    BPSUtilities.WriteLog("Thread Limit reached. Current Thread Count is: {0}", new object[] { threadList.Count });
                    try
                    {
                        deadThreads = 0;

                        // Only ends once a single pass finds all threads dead; new threads cannot
                        // join meanwhile because the lock is held.
                        while (deadThreads < threadList.Count)
                        {
                            deadThreads = 0;
                            foreach (Thread th in threadList)
                            {
                                if (!th.IsAlive)
                                {
                                    deadThreads++;
                                }
                            }
                            Thread.Sleep(10000);
                        }
                        threadList.Clear();
                        BPSUtilities.WriteLog("Process complete. Current Thread Count is: {0}", new object[] { threadList.Count });

                    }
                    catch (Exception e)
                    {
                        BPSUtilities.WriteLog("Exception in Thread control managemment: {0}\nStack Trace: {1}", new object[] { e.Message, e.StackTrace });
                    }
                }
                try
                {
                    // Starting before adding means a thread whose Start throws is never recorded,
                    // and the method returns false.
                    threadToStart.Start(alArgs);
                    threadList.Add(threadToStart);
                    ret = true;
                }
                catch (Exception e)
                {
                    BPSUtilities.WriteLog("Exception while starting a thread: {0}\nStack Trace: {1}", new object[] { e.Message, e.StackTrace });
                }
            }
        }
        else
        {
            // After the first shutdown the list is empty, so later calls only set the flag, clear
            // the list and log.
            ThreadManager.ShutdownThreads();
        }
        return ret;
    }
}
