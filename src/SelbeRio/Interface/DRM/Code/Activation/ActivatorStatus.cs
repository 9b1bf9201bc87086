namespace SelbeRio.Interface.DRM.Code.Activation
{
    /// <summary>
    /// SUCCESS is the name the buy box reads for what the Activator sets as ACTIVATED.
    /// </summary>
    public enum ActivatorStatus
    {
        DEMO,
        ACTIVATED,
        ERROR,
        SUCCESS = ACTIVATED
    }
}
