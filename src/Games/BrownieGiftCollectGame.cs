/*
 * Runs the gift-collecting round. Gifts spawn at x = 16 on one of three rows after random delays
 * and slide to x = -12, where they are destroyed. BrownieController reports each collected gift,
 * which grows the progress bar and counts toward _toCollect. Once enough are caught, spawning
 * stops and a coroutine waits for every gift still in _spawnedGifts to leave. It then halts the
 * background scroll and slides the elf in. On arrival, walking stops, the final gifts appear, and
 * Die runs once the good effect reports it is done.
 */
using DG.Tweening;
using SelbeRio.Events;
using SelbeRio.Sound;
using SelbeRio.Visual;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Games
{

    public class BrownieGiftCollectGame : CustomMainGameScript
    {
        [SerializeField]
        private AudioClip _goodFXClip;

        [SerializeField]
        private ParticleSystemCleaner _goodEffect;
        [SerializeField]
        private BrownieController _brownieController;

        [SerializeField]
        private float minSpawnDelay = 1f;
        [SerializeField]
        private float maxSpawnDelay = 3f;
        [SerializeField]
        private float giftMoveSpeed = 5f;

        [SerializeField]
        private Transform elfTransform;
        [SerializeField]
        private ObjectSequence giftPrefab;
        [SerializeField]
        private GameObject[] finalGifts;
        [SerializeField]
        private int _toCollect;
        [SerializeField, ReadOnly]
        private int _collected;

        [SerializeField]
        private Transform progressBarFill;


        private float progressBarFillScaleXMax = 4.15f;

        private float progressBarFillIncreaseAmount;

        [SerializeField]
        private List<ObjectSequence> _spawnedGifts = new List<ObjectSequence>();

        private bool _canSpawn;
        private Coroutine _collectCoroutine;

        private SoundManager _sManager;
        private SoundClip _goodSound;

        void Start()
        {
            SoundManager.reset();
            _sManager = SoundManager.getInstance();

            _goodSound = _sManager.addSound(_goodFXClip, "SFX");

            _canSpawn = true;


            // Each gift adds the maximum width divided by _toCollect + 2; for example, _toCollect
            // = 5 gives 4.15 / 7, about 0.59 per gift.
            progressBarFillIncreaseAmount = progressBarFillScaleXMax / (_toCollect + 2);

            SpawnGift();

            _brownieController.BrownieGiftCollect += HandleGiftCollected;
        }


        private void HandleGiftCollected(ObjectSequence gift)
        {
            _spawnedGifts.Remove(gift);
            _goodSound.Play();

            ++_collected;

            float newValue = progressBarFill.localScale.x + progressBarFillIncreaseAmount;

            // The clamp keeps the bar at its maximum even if the starting scale plus the
            // increments would pass it.
            if (newValue > progressBarFillScaleXMax)
            {
                newValue = progressBarFillScaleXMax;
            }

            progressBarFill.localScale = new Vector3(newValue, progressBarFill.localScale.y, progressBarFill.localScale.z);

            if (_collected >= _toCollect)
            {
                _canSpawn = false;
                // This cancels the pending SpawnGift Invoke, so no new gift appears after the
                // target is met.
                CancelInvoke();

                // The guard keeps later collections of leftover gifts from starting a second
                // coroutine.
                if (_collectCoroutine == null)
                {
                    _collectCoroutine = StartCoroutine(CollectLastSpawnedGifts());
                }
            }
        }

        private IEnumerator CollectLastSpawnedGifts()
        {
            // Gifts leave the list either by being collected or by finishing their slide, so this
            // waits until both kinds are gone.
            while (_spawnedGifts.Count > 0)
            {
                yield return null;
            }

            // The flag is static, so this stops every BackgroundRepeater at once.
            BackgroundRepeater.Repeat = false;


            elfTransform.position = new Vector3(elfTransform.position.x, -0.33f, elfTransform.position.z);
            elfTransform.DOMoveX(0, 2).SetEase(Ease.Linear).OnComplete(ElfMoveComplete);
        }

        private void ElfMoveComplete()
        {
            _brownieController.StopWalking();

            foreach (var gift  in finalGifts)
            {
                gift.SetActive(true);
            }

            var cleaner = Instantiate(_goodEffect, Vector3.zero, Quaternion.identity);
            cleaner.ParticleSystemDone += EffectDone;

            Debug.Log($"Brownie collected {_collected} gifts! GAME DONE!");
        }

        private void EffectDone(ParticleSystemEvent target)
        {
            Die();
        }

        private void SpawnGift()
        {
            var spawnPosition = new Vector3(16f, GetRandomSpawnYPosition(), 0f);
            ObjectSequence gift = Instantiate(giftPrefab, spawnPosition, Quaternion.identity);
            MoveGift(gift);

            _spawnedGifts.Add(gift);

            if (_canSpawn)
            {
                float delay = Random.Range(minSpawnDelay, maxSpawnDelay);
                // The Invoke by name reschedules this method, and each call plans at most one next
                // spawn.
                Invoke("SpawnGift", delay);
            }
        }

        private float GetRandomSpawnYPosition()
        {
            float initialY = 0f;
            float offsetY = 3.6f;

            // There is a 35% chance of the middle row at y = 0; otherwise y is 3.6 or -3.6 with
            // about 32.5% each, close to the controller's lanes at -3.5, 0 and 3.5.
            float spawnPosY = Random.value < 0.35f ? initialY : offsetY;

            if (spawnPosY == offsetY)
            {
                spawnPosY *= Random.value > 0.5f ? -1f : 1f;
            }

            return spawnPosY;
        }

        private void MoveGift(ObjectSequence gift)
        {
            gift.transform.DOMoveX(-12f, giftMoveSpeed).SetEase(Ease.Linear).OnComplete(() =>
            {
                // Removing the gift here lets CollectLastSpawnedGifts finish for gifts that were
                // never caught.
                Destroy(gift.gameObject, 0.1f);
                _spawnedGifts.Remove(gift);
            });
        }
    }

}
