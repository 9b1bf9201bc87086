/*
 * MonoBehaviour with no fields or methods, so attaching it has no effect.
 */
using SelbeRio.Interface.DRM.Code.IDProviders;
using UnityEngine;
using UnityEngine.UI;

namespace SelbeRio.Interface.DRM.Code.Activation.Editor {
    public class ActvatorTester : MonoBehaviour
    {

    }
}
