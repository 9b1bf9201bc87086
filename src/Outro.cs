/*
 * Plays the outro voice for the game just finished and offers continue or replay. Start builds the
 * resource name from the numbers in GameSettings.Intro inside a set, or from GameSettings.Game
 * otherwise. It also turns mouse capture back on, which Die turned off before loading this scene.
 * Both buttons share the single-use _canClick flag, so only one navigation happens.
 */
using SelbeRio.Events;
using SelbeRio.Interface.Navigation;
using SelbeRio.Sound;
using UnityEngine;

public class Outro : MonoBehaviour
{
    [SerializeField] private GameObject _continuaButton;
    [SerializeField] private GameObject _replayButton;
    [SerializeField] private bool isPartOfSet = true;
    [SerializeField] [ReadOnly] private AudioClip _outroAudioClip;

    private SoundManager _soundManager;
    private SoundClip _soundClip;
    private bool _canClick = true;
    
    private void Start()
    {
        _continuaButton.AddComponent<MouseEventSystem>().MouseEvent += Continue;
        _replayButton.AddComponent<MouseEventSystem>().MouseEvent += Replay;
        MouseEventProccessor.Instance.captureEvents = true;
        
        SoundManager.reset();
        _soundManager = SoundManager.getInstance();
        
        int[] values;
        if (isPartOfSet)
        {
            values = GameSettings.GetIntsFromString(GameSettings.Intro);
        }
        else
        {
            values = GameSettings.GetIntsFromString(GameSettings.Game);
        }
        
        if (values.Length >= 2)
        {
            int xValue = values[0];
            int yValue = values[1];

            string outroPath = "";
            
            if (isPartOfSet)
            {
                // With BookIndex 1 and Intro "c2i3", this gives "c1c2o3".
                outroPath = 
                string.Format("c{0}c{1}o{2}", GameSettings.BookIndex, xValue, yValue);
            }
            else
                outroPath = 
                    string.Format("c{0}o{1}", xValue, yValue);
                
            string outroPathComplete = "Sounds/Outros/" + outroPath;
            
            
            _outroAudioClip = Resources.Load<AudioClip>(outroPathComplete);

            if (_outroAudioClip != null)
            {
                _soundClip = _soundManager.addSound(_outroAudioClip, "VOICE");
                _soundClip.Play();
            }
            else
            {
                Debug.LogError("Failed to load audio clip from Resources.");
            }
        }
        else
        {
            Debug.LogError("Invalid 'outro' string format. Expected 'cXoY' where X and Y are integers.");
        }
    }
    
    private void Replay(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.CLICK)
        {
            if (_canClick)
            {
                _canClick = false;
                
                // Replay goes straight to the game scene and skips the intro.
                Navigator.getInstance().LoadLevel(GameSettings.Game);
            }
            
        }
    }
    
    private void Continue(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.CLICK)
        {
            if (_canClick)
            {
                _canClick = false;
                if (isPartOfSet)
                {
                    Navigator.getInstance().LoadLevel(GameSettings.PreviousScene);
                }
                else
                    Navigator.getInstance().LoadLevel("Interface");
            }
        }
    }
}
