/*
 * Runs a series of level prefabs in order: it instantiates the level at `_levelIndex` and listens
 * to that level's selection events. It plays good or bad sounds and fades out each matched pair.
 * After a pair, it spawns a bubble effect and a completion effect. When the completion effect
 * finishes, it hides the pair and then either unlocks clicking, loads the next level or ends the
 * game. `_isLastSelection` and `_selectedTargets` carry the pair's outcome from
 * `SelectionComplete` to `EffectComplete`.
 */
using DG.Tweening;
using SelbeRio;
using SelbeRio.Events;
using SelbeRio.GameUtil;
using SelbeRio.Sound;
using SelbeRio.Visual;
using UnityEngine;

namespace Games
{
    public class LongAndShortObjectGame : CustomMainGameScript
    {
        [SerializeField] private AudioClip _goodFXClip;
        [SerializeField] private AudioClip _badFXClip;
        [SerializeField] private Transform _bubbleTransform;
        [SerializeField] private ParticleSystemCleaner _levelCompleteEffect;
        [SerializeField] private ParticleSystemCleaner _goodEffect;
        [SerializeField] private ParticleSystemCleaner _badEffect;
        [SerializeField] private ParticleSystemCleaner _bubbleEffect;

        [SerializeField] private LongAndShortObjectsLevel[] _levels;

        private LongAndShortObjectsLevel _level;

        private SoundManager _sManager;
        private SoundClip _goodSound, _badSound;

        private int _levelIndex;
        private bool _isLastSelection;
        private GameObject[] _selectedTargets;

        private void Start()
        {
            SoundManager.reset();

            this._sManager = SoundManager.getInstance();

            // The two clips are registered on the SFX layer once, and their `SoundClip` handles
            // are replayed for every selection.
            this._goodSound = _sManager.addSound(_goodFXClip, "SFX");
            this._badSound = _sManager.addSound(_badFXClip, "SFX");

            ShowLevel();
        }

        private void ShowLevel()
        {
            // On the first call `_level` is null; later calls destroy the previous instance, so
            // only one level is alive and only it has handlers attached.
            if (_level != null)
                Destroy(_level.gameObject);

            _level = Instantiate(_levels[_levelIndex]);
            _level.gameObject.SetActive(true);

            _level.SelectionComplete += SelectionComplete;
            _level.OnBadSelectionClick += BadSelectionClick;
        }

        private void BadSelectionClick()
        {
            _badSound.Play();
        }

        private void SelectionComplete(bool isLastSelection, GameObject[] targets)
        {
            // Each sprite waits 1.5s, then fades to zero alpha over 0.5s, so the pair is fully
            // transparent 2.0s after the match.
            foreach (var target in targets)
                foreach (var spriteRenderer in target.GetComponentsInChildren<SpriteRenderer>())
                    spriteRenderer.DOFade(0, 0.5f).SetDelay(1.5f);

            _goodSound.Play();

            // These are kept because `EffectComplete` only receives the particle event, not the
            // pair or the outcome.
            _isLastSelection = isLastSelection;
            _selectedTargets = targets;

            Instantiate(_bubbleEffect, _bubbleTransform.position, transform.rotation);
            // Only the completion effect's done event drives progress; the bubble effect is
            // spawned without a listener.
            Instantiate(_levelCompleteEffect, Vector3.zero, Quaternion.identity).ParticleSystemDone += EffectComplete;
        }

        private void EffectComplete(ParticleSystemEvent target)
        {
            foreach (var targetShape in _selectedTargets)
                targetShape.SetActive(false);

            if (!_isLastSelection)
            {
                // The level leaves `CanClick` false after a matched pair, so input stays locked
                // until this line re-enables it.
                _level.CanClick = true;
                return;
            }

            // With three levels, indices run 0 to 2: at index 2 the game ends, otherwise the index
            // advances and `ShowLevel` replaces the current level.
            if (_levelIndex >= _levels.Length - 1)
            {
                Debug.Log("END GAME GOOD!");
                Die();
                return;
            }

            _levelIndex++;

            ShowLevel();
        }
    }
}
