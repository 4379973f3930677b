/// <summary>
/// A worker that reports whether it runs, exposes its state, and stops on request.
/// </summary>
internal interface IManagedThread
{
    bool IsRunning();
    object GetState();
    void Stop();
}
