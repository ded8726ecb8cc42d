/*
 * Exception that carries a short error code alongside its message, such as "signature.invalid" or
 * an error code returned by the API.
 */
using System;

[Serializable]
public class LicenceApiCommmunicatorException : Exception
{
    public string Code { get; private set; }

    public LicenceApiCommmunicatorException(string code)
    : base()
    {
        Code = code;
    }

    public LicenceApiCommmunicatorException(string code, string message)
    : base(message)
    {
        Code = code;
    }

    public LicenceApiCommmunicatorException(string code, string message, System.Exception inner)
    : base(message, inner)
    {
        Code = code;
    }
}
