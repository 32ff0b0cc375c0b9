namespace Lorrorio.Unity.Debugger.Modules.Fps
{
    /// <summary>
    /// Receives the frames per second measured over one sample interval.
    /// </summary>
    public delegate void SampleDelegate(float fps);
}
