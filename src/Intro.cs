/*
 * Plays the intro for the selected game, then moves on. Start reads GameSettings.Intro, selects
 * the matching child in the nested image sequences, loads the voice clip from Resources and plays
 * it, and hooks the skip and back buttons. Sound completion, skip and back all pass through the
 * single-use _canClick gate, so only the first of them loads a scene: the game from
 * GameSettings.Game, or the stored previous scene.
 */
using UnityEngine;
using UnityEngine.UI;
using SelbeRio.Events;
using SelbeRio.Interface.Navigation;
using SelbeRio.Sound;
using SelbeRio.Visual;

public class Intro : MonoBehaviour
{
    [SerializeField] private ObjectSequence _introImageSequence;
    [SerializeField] [ReadOnly] private AudioClip _introAudioClip;
    [SerializeField] private GameObject _skipButton;
    [SerializeField] private GameObject _backButton;
    [SerializeField] private bool isPartOfSet = true;

    private SoundManager _soundManager;
    private SoundClip _soundClip;
    
    private bool _canClick = true;

    private void Start()
    {
        SoundManager.reset();
        _soundManager = SoundManager.getInstance();

        int[] values = GameSettings.ParseIntro();

        if (values.Length >= 2)
        {
            // Settings are 1-based and sequences are 0-based, so "c2i3" selects outer child 1 and
            // then its child 2.
            int xValue = values[0] - 1;
            int yValue = values[1] - 1;

            if (_introImageSequence != null)
            {
                _introImageSequence.setCurrentChildIndex(xValue); //Cartile xml incep de la 0 [Camera]
                if(_introImageSequence.CurrentChild.TryGetComponent(out ObjectSequence objectSequence))
                {
                    objectSequence.setCurrentChildIndex(yValue);
                }
                else
                    Debug.LogError($"{nameof(ObjectSequence)} component not found on _introImageSequence.CurrentChild.");
            }
            
            string introPath = "";
            
            if (isPartOfSet)
            {
                // With BookIndex 1 and Intro "c2i3", this loads "Sounds/Intros/c1c2i3"; outside a
                // set it loads "Sounds/Intros/c2i3".
                introPath = "Sounds/Intros/" +
                            "c" + GameSettings.BookIndex + GameSettings.Intro;
            }
            else
                introPath = "Sounds/Intros/" +
                            GameSettings.Intro;
            
            
            _introAudioClip = Resources.Load<AudioClip>(introPath);

            if (_introAudioClip != null)
            {
                _soundClip = _soundManager.addSound(_introAudioClip, "VOICE");
                // When the clip ends, Skip runs as if clicked, so the game loads without any
                // input.
                _soundClip.Play().SoundComplete += OnIntroSoundComplete;
            }
            else
            {
                Debug.LogError("Failed to load audio clip from Resources.");
            }
        }
        else
        {
            Debug.LogError("Invalid 'intro' string format. Expected 'cXiY' where X and Y are integers.");
        }

        // These hooks are added even when the clip failed to load, so the user can still leave the
        // scene.
        _skipButton.AddComponent<MouseEventSystem>().MouseEvent += Skip;
        _backButton.AddComponent<MouseEventSystem>().MouseEvent += DoBack;
    }

    private void OnIntroSoundComplete(SelbeRio.Sound.AudibleSound sound)
    {
        Skip(null, MouseEventType.CLICK);
    }
    
    private void DoBack(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.CLICK)
        {
            // The first action wins; later clicks or a finished sound do nothing.
            if (_canClick)
            {
                DisableClick();
                StopAndCleanUpSounds();
                LoadInterfaceLevel();
            }
        }
    }
    
    private void Skip(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.CLICK)
        {
            if (_canClick)
            {
                DisableClick();
                StopAndCleanUpSounds();
                LoadGameLevel();
            }
        }
    }
    
    private void DisableClick()
    {
        _canClick = false;
    }

    private void StopAndCleanUpSounds()
    {
        _soundManager.StopAll();
        _soundManager.CleanUp();
    }

    private void LoadInterfaceLevel()
    {
        if (isPartOfSet)
        {
            // The menu button stores "Interface" here before loading the intro.
            Navigator.getInstance().LoadLevel(GameSettings.PreviousScene);
        }
        else
            Navigator.getInstance().LoadLevel("Interface");
    }

    private void LoadGameLevel()
    {
        Navigator.getInstance().LoadLevel(GameSettings.Game);
    }
}
