namespace SelbeRio.Interface.DRM.Code.Activation
{
    /// <summary>
    /// Why a result came out as it did. The *_LOCAL values and NO_KEY_FOR_REACTIVATE are made on
    /// this machine; the others come from the activation server (AUTH_FAIL_0: key refused).
    /// </summary>
    public enum ActivationResultMetadata
    {
        AUTH_FAIL_0,
        INTERNET_CHECK_FAIL_LOCAL,
        KEY_FORMAT_FAIL_LOCAL,
        INTERNAL_ERROR_LOCAL,
        CONNECTION_ERROR_LOCAL,
        NO_DATA_LOCAL,
        NO_KEY_FOR_REACTIVATE,
        AUTH_ID_FAIL_LOCAL
    }
}
