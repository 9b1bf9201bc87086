/*
 * Switches between two child markers by element type, showing index 1 for games and index 0 for
 * all others; the indicators array needs at least two entries.
 */
using UnityEngine;

namespace SelbeRio.Interface.CapitolInterface
{
public class InterfaceIndicator : Indicator
{
    public GameObject[] indicators;
    public override void UpdateIndicator(Element interfaceElement)
    {
        // One marker is hidden and the other shown, so exactly one of the two stays visible.
        if (interfaceElement.type == CapElementType.GAME)
        {
            indicators[0].SetActive(false);
            indicators[1].SetActive(true);
        }
        else
        {
            indicators[1].SetActive(false);
            indicators[0].SetActive(true);
        }
    }
}
}
