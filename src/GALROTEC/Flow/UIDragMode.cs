namespace GALROTEC.Flow
{
    /// <summary>
    /// How a container moves after a drag: it stops where it is, snaps to the closest item, keeps
    /// its speed and slows down, or does both.
    /// </summary>
    public enum UIDragMode
    {
        None,
        SnapToClosest,
        Inertia,
        InertiaSnap,
    }
}
