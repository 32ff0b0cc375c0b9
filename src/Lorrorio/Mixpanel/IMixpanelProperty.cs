namespace Lorrorio.Mixpanel
{
    /// <summary>
    /// A property value of an analytics event, as text for the native side and as itself.
    /// </summary>
    public interface IMixpanelProperty
    {
        string GetPropertyValue();
        object GetRawValue();
    }
}
