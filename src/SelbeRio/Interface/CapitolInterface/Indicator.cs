/*
 * Base class for the marker that CapitolInterface moves onto the selected element; subclasses
 * redraw it for that element.
 */
using UnityEngine;

namespace SelbeRio.Interface.CapitolInterface
{
public abstract class Indicator : MonoBehaviour
{
    public abstract void UpdateIndicator(Element interfaceElement);
}
}
