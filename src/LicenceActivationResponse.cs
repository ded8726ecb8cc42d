/// <summary>
/// Outcome of a licence activation: none, a failed connection, or one of five result states.
/// </summary>
public enum LicenceActivationResponse
{
    None,
    ConnectionFailed,

    Activated,
    Deactivated,
    InvalidKey,
    TooManyActivations,
    LicenceExpired,
}
