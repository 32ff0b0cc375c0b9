namespace PRIDEREN.Data
{
    /// <summary>
    /// A piece of static data that an entity holds by id; the component manager files it by type
    /// and id.
    /// </summary>
    public interface IComponent
    {
        string Id { get; set; }
    }
}
