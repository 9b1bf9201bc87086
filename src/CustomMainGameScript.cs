/*
 * Ends a game: stops mouse capture, then loads the Outro scene.
 */
using UnityEngine;

public class CustomMainGameScript : MonoBehaviour
{
    public void Die()
    {
        SelbeRio.Events.MouseEventProccessor.Instance.captureEvents = false;
        SelbeRio.Interface.Navigation.Navigator.getInstance().LoadLevel("Outro");
    }
}
