/*
 * Runs the ski level around a SkierController. It places the finish 5 units past the flag and
 * answers the controller's jump, hit and finish events with sounds and particle effects. The game
 * ends with Die once the finish effect completes. The looping skiing sound stops for each jump or
 * hit, and a delayed RestartSkiingSound call restarts it. LateUpdate toggles snow effects near the
 * skier and removes obstacles left behind.
 */
using DG.Tweening;
using SelbeRio.Common;
using SelbeRio.Events;
using SelbeRio.Sound;
using SelbeRio.Visual;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Games
{
    public class SkierGame : CustomMainGameScript
    {
        [SerializeField] private AudioClip _goodFXClip;
        [SerializeField] private AudioClip _badFXClip;
        [SerializeField] private AudioClip _jumpFXClip;
        [SerializeField] private AudioClip _skiingFXClip;

        [SerializeField] private ParticleSystemCleaner _goodEffect;
        [SerializeField] private ParticleSystemCleaner _badEffect;
        private Vector3 _prevObstaclePosition = new Vector3(10f, -1f, 0f);
        float initioalObstaclePositionY = -4f;
        [SerializeField] private GameObject[] _snowEffects;
        [SerializeField] private SkierController _skierController;
        [SerializeField] private Transform _flag;

        [SerializeField] private float _minObstacleDistance;
        [SerializeField] private float _maxObstacleDistance;
        [SerializeField] private int _obstacleCount;

        private readonly List<Transform> _spawnObstacles = new List<Transform>();
        private SoundManager _sManager;
        private SoundClip _goodSound;
        private SoundClip _badSound;
        private SoundClip _jumpSound;
        private SoundClip _skiingSound;

        private void Start()
        {
            SoundManager.reset();
            _sManager = SoundManager.getInstance();
            _goodSound = _sManager.addSound(_goodFXClip, "SFX");
            _badSound = _sManager.addSound(_badFXClip, "SFX");
            _jumpSound = _sManager.addSound(_jumpFXClip, "SFX");
            _skiingSound = _sManager.addSound(_skiingFXClip, "SFX");

            // MaxX sits 5 units past the flag, so the finish fires only after the skier clears it.
            _skierController.MaxX = _flag.transform.position.x + 5;
            _skierController.SkierHit += HandleSkierHit;
            _skierController.OnFinish += HandleFinish;
            _skierController.OnJump += HandleJump;

            _skiingSound.Play().loop = true;
        }

        private void HandleFinish()
        {
            // Cancels any pending RestartSkiingSound so the skiing loop does not resume after the
            // finish.
            CancelInvoke();
            _sManager.StopAll();
            var goodEffect = Instantiate(_goodEffect, _skierController.transform.position, Quaternion.identity);
            goodEffect.ParticleSystemDone += EffectDone;

            _goodSound.Play();
        }

        private void HandleJump()
        {
            _sManager.StopAll();
            _jumpSound.Play();
            // The loop resumes after 1.3 s, shortly before the controller allows the next jump at
            // 1.7 s.
            Invoke("RestartSkiingSound", 1.3f);
        }

        void RestartSkiingSound()
        {
            _skiingSound.Play().loop = true;
        }

        private void EffectDone(ParticleSystemEvent target)
        {
            Debug.Log("END GAME GOOD!");
            Die();
        }

        private void HandleSkierHit(bool fell)
        {
            _sManager.StopAll();
            Instantiate(_badEffect, _skierController.transform.position, transform.rotation);

            _badSound.Play();
            // The 2.6 s delay outlasts the controller's 2 s respawn delay, so skiing sound returns
            // once the skier is back on the course.
            Invoke("RestartSkiingSound", 2.6f);
        }

        private void LateUpdate()
        {
            foreach (var effect in _snowEffects)
            {
                var distance = Vector3.Distance(effect.transform.position,
                    _skierController.transform.position);
                // Snow effects are active only within 20 units of the skier.
                effect.SetActive(distance < 20);
            }

            if (_spawnObstacles != null)
            {
                foreach (var obstacle in _spawnObstacles)
                {
                    // Destroyed entries stay in the list; Unity's overloaded null check skips
                    // them.
                    if (obstacle != null)
                    {
                        var distance = Vector3.Distance(obstacle.position,
                                            _skierController.transform.position);

                        // An obstacle is removed only when it is behind the skier and more than 10
                        // units away.
                        if (obstacle.position.x < _skierController.transform.position.x &&
                        distance > 10)
                        {
                            Destroy(obstacle.gameObject);
                        }
                    }
                }
            }
        }
    }
}
