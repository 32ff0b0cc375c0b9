/// <summary>
/// Static, process-wide holder for a request error text and a cancel flag.
/// </summary>
public sealed class GenericServiceRequestModel
{
    public static string Error { get; set; }
    public static bool AllowCancelOnError { get; set; }
}
