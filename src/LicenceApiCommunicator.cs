/*
 * Sends JSON POST requests to a licensing REST API from Unity coroutines and turns each reply into
 * a typed object or an exception. ValidateLicence and RevokeLicence build a request body and yield
 * SendRequest. SendRequest serializes the body, posts it through CreatePostRequest and waits for
 * the reply. On status 200 or 204 it checks the ECDSA signature of the raw body, unless a flag
 * skips that check, and then passes the parsed or a default response to responseHandler. Any other
 * status is converted into a LicenceApiCommmunicatorException built from the JSON error body.
 * Every exception raised while the reply is processed goes to errorHandler.
 */
using UnityEngine;
using UnityEngine.Networking;
using System;
using System.Collections;
using System.Text;

using Org.BouncyCastle.Asn1.X9;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Math.EC;
using Org.BouncyCastle.Security;

public class LicenceApiCommunicator
{
    public enum LicenceValidationStatus {
        VALID,
        INVALID,
        EXPIRED,
        TOO_MANY_ACTIVATIONS
    }

    /// <summary>
    /// JsonUtility serializes public fields by name, so these field names are the JSON keys the API
    /// receives.
    /// </summary>
    [Serializable]
    public class LicenceValidationRequest
    {
        public string hashedLicenceKey;
        public string deviceId;
        public string deviceName;
        public string deviceDescription;
    }

    /// <summary>
    /// JsonUtility fills these fields by matching JSON keys to field names; a key that is absent
    /// leaves the field at its default.
    /// </summary>
    [Serializable]
    public class LicenceValidationResponse
    {
        public string                   licenceStatus;
        public string                   activationTime;
        public string                   currentTime;
        public string                   validUntil;
        public long                     offlineSeconds;
        public string                   owner;
    }

    [Serializable]
    public class LicenceRevokeRequest
    {
        public string hashedLicenceKey;
        public string deviceId;
    }

    /// <summary>
    /// Expected shape of a non-success body, {"error":{"code":…,"message":…}}, which CheckForErrors
    /// reads.
    /// </summary>
    [Serializable]
    public class ErrorResponse
    {
        public ErrorDetails error;
        
        [Serializable]
        public class ErrorDetails
        {
            public string code;
            public string message;
            public string target;
            public string trace;
        }
    }

    /// <summary>
    /// Response type for RevokeLicence. An empty body gives a new Empty instead of a parse.
    /// </summary>
    [Serializable]
    public class Empty
    {}

    /// <summary>
    /// Bit flags tested with &amp;. The default of 0 means the signature is verified.
    /// </summary>
    public enum APIRequestProcessingFlags {
        SKIP_SIGNATURE_VERIFICATION = 1
    }

    /// <summary>
    /// Read once, when the type is initialised. Resource paths are appended directly, so the base
    /// must end with a slash.
    /// </summary>
    private static readonly string API_URL                          = Environment.GetEnvironmentVariable("LICENCE_API_URL") ?? "https://licensing.example/licensing/rest/v1/";
    private static readonly int API_TIMEOUT                         = 30; // in seconds
    private static readonly string SIGNATURE_HEADER                 = "X-Signature";
    /// <summary>
    /// BigInteger(1, bytes) reads the decoded bytes as a positive big-endian number. The two values
    /// are the X and Y coordinates of the secp256k1 point used to verify responses.
    /// </summary>
    private static readonly BigInteger SIGNATURE_PUBLIC_KEY_X       = new BigInteger(1, Convert.FromBase64String("seDuLYBLEQqR3f8FTdqf/rAfJt6Gv5O/IPlciEq0t4o="));
    private static readonly BigInteger SIGNATURE_PUBLIC_KEY_Y       = new BigInteger(1, Convert.FromBase64String("YS9xOUvf3Pcfk0068BTeAtJJ/if5BgSpDgBx/qsvZ/o="));
  
    public LicenceApiCommunicator()
    {}

    public IEnumerator ValidateLicence(LicenceValidationRequest validationRequest, Action<LicenceValidationResponse> responseHandler, Action<Exception> errorHandler)
    {
        // Yielding the nested IEnumerator makes Unity run SendRequest as a child coroutine. This
        // reply goes through signature verification.
        yield return SendRequest(validationRequest, "licence/validate", responseHandler, errorHandler);
    }
    
    public IEnumerator RevokeLicence(string hashedLicenceKey, string deviceId, Action<Empty> responseHandler, Action<Exception> errorHandler)
    {
        LicenceRevokeRequest requestBody = new LicenceRevokeRequest
        {
            hashedLicenceKey = hashedLicenceKey,
            deviceId = deviceId
        };

        // Revocation replies are accepted without signature verification.
        yield return SendRequest(requestBody, "licence/revoke", responseHandler, errorHandler, APIRequestProcessingFlags.SKIP_SIGNATURE_VERIFICATION);
    }

    protected IEnumerator SendRequest<T, R>(T requestBody, string resourcePath, Action<R> responseHandler, Action<Exception> errorHandler, APIRequestProcessingFlags flags = 0) where T : new() where R : new()
    {
        string requestBodyString = JsonUtility.ToJson(requestBody);
        UnityWebRequest licenceAPIRequest = CreatePostRequest(requestBodyString, API_URL + resourcePath);

        Debug.Log("LicenceApiCommunicator: Sending Http request to '" + licenceAPIRequest.url + "'");

        UnityWebRequestAsyncOperation asyncResponse = licenceAPIRequest.SendWebRequest();

        // Resumes once the request completes, or once the 30-second timeout set in
        // CreatePostRequest expires.
        yield return asyncResponse;

        try
        {
            string responseBodyString = licenceAPIRequest.downloadHandler.text;
            
            Debug.Log("LicenceApiCommunicator: Received response:\n" + responseBodyString);
            
            // Only 200 and 204 count as success; every other code, including other 2xx codes,
            // takes the error branch.
            if (licenceAPIRequest.responseCode == 200 || licenceAPIRequest.responseCode == 204)
            {   
                if ((flags & APIRequestProcessingFlags.SKIP_SIGNATURE_VERIFICATION) == 0)
                {
                    // Verification runs on the raw body bytes before any parsing, so an unsigned
                    // or altered body never reaches responseHandler.
                    bool isSignatureVerified = VerifySignature(licenceAPIRequest);

                    Debug.Log("Response Signature verified: " + isSignatureVerified);

                    if (!isSignatureVerified) {
                        throw new LicenceApiCommmunicatorException("signature.invalid", "The signature could not be verified");
                    }
                }

                // An empty body, as with 204, produces a default R; the new() constraint on R is
                // what allows that.
                if (!responseBodyString.IsNullOrEmpty())
                {
                    R responseBody = JsonUtility.FromJson<R>(responseBodyString);
                    responseHandler(responseBody);
                }
                else
                {
                    responseHandler(new R());
                }
            }
            else
            {
                // The content type is checked before the error body is parsed as JSON. The header
                // must equal the expected value exactly, with no parameters appended.
                CheckContentType(licenceAPIRequest, "application/json");
                CheckForErrors(responseBodyString);
            }
        }
        catch (LicenceApiCommmunicatorException e)
        {
            Debug.LogError("LicenceApiCommunicator: Got an error from the API: " + e.Code + ": " + e.Message);

            errorHandler(e);
        }
        catch (Exception e)
        {
            Debug.LogError("LicenceApiCommunicator: Unexpected error while processing the response: " + e);

            errorHandler(e);
        }
    }

    protected UnityWebRequest CreatePostRequest(string requestBody, string url)
    {
        byte[] bodyRaw = GetBytes(requestBody);

        UnityWebRequest request = new UnityWebRequest(url);
        request.method = UnityWebRequest.kHttpVerbPOST;
        request.uploadHandler = new UploadHandlerRaw(bodyRaw) { contentType = "application/json" };
        request.SetRequestHeader("Content-Type", "application/json");
        request.timeout = API_TIMEOUT;
        // DownloadHandlerBuffer keeps the whole body, so both its text (logged and parsed) and its
        // raw bytes (verified) can be read afterwards.
        request.downloadHandler = new DownloadHandlerBuffer();

        return request;
    }

    protected byte[] GetBytes(string data)
    {
        return Encoding.UTF8.GetBytes(data.ToCharArray());
    }

    protected void CheckForErrors(string responseBodyString)
    {
        // We know that its an error, because we did not getting a 200 response

        ErrorResponse errorResponse = JsonUtility.FromJson<ErrorResponse>(responseBodyString);
        throw new LicenceApiCommmunicatorException(errorResponse.error.code, errorResponse.error.message);
    }

    protected void CheckContentType(UnityWebRequest www, string expectedContentType = "application/json")
    {   
        string contentType = www.GetResponseHeader("Content-Type");
        
        // GetResponseHeader yields null or empty when the header is absent; both cases are
        // rejected.
        if (contentType.IsNullOrEmpty())
        {
            throw new LicenceApiCommmunicatorException("missingContentType", "Invalid response: \"Content-Type\" was not found in the response headers of UnityWebRequest");
        }

        if (contentType != expectedContentType)
        {
            throw new LicenceApiCommmunicatorException("invalidContentType", "Expected Content-Type was '" + expectedContentType + "', but got '" + contentType + "' in UnityWebRequest");
        }
    }

    /// <summary>
    /// Pairs the raw body bytes with the Base64-decoded "X-Signature" header and checks them
    /// against the built-in public key.
    /// </summary>
    private bool VerifySignature(UnityWebRequest www)
    {
        byte[] responseData = www.downloadHandler.data;
        string base64SignatureData = www.GetResponseHeader(SIGNATURE_HEADER);
        byte[] signature = Convert.FromBase64String(base64SignatureData);

        return VerifySignature(responseData, signature, SIGNATURE_PUBLIC_KEY_X, SIGNATURE_PUBLIC_KEY_Y);
    }

    /// <summary>
    /// Builds the secp256k1 domain parameters, places the fixed public key point on that curve and
    /// runs an ECDSA verifier over SHA-256 of the message. It returns false when the signature does
    /// not match.
    /// </summary>
    private static bool VerifySignature(byte[] message, byte[] signature, BigInteger publicKeyX, BigInteger publicKeyY) {
        X9ECParameters curveParam       = ECNamedCurveTable.GetByName("secp256k1");
        ECDomainParameters domainParams = new ECDomainParameters(curveParam.Curve, curveParam.G, curveParam.N, curveParam.H, curveParam.GetSeed());

        ECPoint G = curveParam.G;
        ECCurve curve = curveParam.Curve;

        ECPoint publicKeyPoint = curve.CreatePoint(publicKeyX, publicKeyY);
        ECPublicKeyParameters publicKey = new ECPublicKeyParameters(publicKeyPoint, domainParams);

        ISigner verifier = SignerUtilities.GetSigner("SHA-256withECDSA");
        // false puts the signer into verification mode rather than signing.
        verifier.Init(false, publicKey);
        verifier.BlockUpdate(message, 0, message.Length);

        return verifier.VerifySignature(signature);
    }
}
