namespace Export.FlatJson
{
    /// <summary>
    /// One entity of the flat JSON format, as SerializationBackend.Persist writes it: its identity
    /// and its components, each a TypeName and Data pair read by ComponentInfoConverter.
    /// </summary>
    public class EntityInfo
    {
        public string Id;
        public string Name;
        public string MixpanelTracker;
        public string[] Tags;
        public ComponentInfo[] Components;
    }
}
