/// <summary>
///  State used by Logistics Service Providers for its under-the-hood services. These are:
///  Last mile
///  Track and trace
///  Money back guarantee
///  Trucking hindrance
/// </summary>
public enum OptionAvailability {	
    /// <summary>
    /// The zero value, Unavailable, is the default for an unset service.
    /// </summary>
    Unavailable = 0,
    Available   = 1,
    Included    = 2,
}
