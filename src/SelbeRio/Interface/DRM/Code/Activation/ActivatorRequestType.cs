/*
 * The two kinds of activator request: Activate and Verify.
 */
namespace SelbeRio.Interface.DRM.Code.Activation
{
    public enum ActivatorRequestType
    {
        Activate,
        Verify
    }
}
