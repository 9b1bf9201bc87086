/*
 * Holds one set of clickable clothes whose quiz order is picked at random. On Awake each clothe
 * gets a hidden black outline overlay and a mouse handler, and three clothes are chosen, one from
 * each consecutive pair. Ask(index) announces the chosen clothe at that position through
 * OnAskDelegate, and clicks are reported through OnClotheClick together with whether the clicked
 * clothe is the asked one.
 */
using System.Collections.Generic;
using DG.Tweening;
using SelbeRio.Events;
using SelbeRio.GameUtil;
using UnityEngine;

namespace Games
{
    public class DressPart : MonoBehaviour
    {
        [SerializeField]
        private GameObject[] _clothes;
        [SerializeField, ReadOnly]
        private int[] _selectedClothesIndexes;

        [SerializeField]
        private int _part;
        /// <summary>
        /// Read by the game to decide whether this holder ends the game.
        /// </summary>
        public int Part { get { return _part; } }

        private readonly Dictionary<GameObject, GameObject> _clothesMap = new Dictionary<GameObject, GameObject>();
        public delegate void DressPartDelegate(GameObject clothe, bool isCorrect);
        public delegate void OnAsk(string askedClotheName);
        public DressPartDelegate OnClotheClick;
        public OnAsk OnAskDelegate;

        private Randomizer _clotheRandomizer;
        private int _askedIndex;
        /// <summary>
        /// Gates every mouse event, hover included; it stays off until Ask succeeds and turns off
        /// again once the list is exhausted.
        /// </summary>
        private bool _canClick;

        private void Awake()
        {
            InitializeClothes();
            // OVER and EXIT events for the hover outline need mouse move capture turned on.
            MouseEventProccessor.Instance.captureMouseMouveEvents = true;
        }
        private void InitializeClothes()
        {
            foreach (var clothe in _clothes)
            {
                // The overlay is cloned before the MouseEventSystem is added, so the copy does not
                // carry one.
                var overlay = CreateOverlay(clothe.transform);
                _clothesMap.Add(clothe, overlay);
                clothe.AddComponent<MouseEventSystem>().MouseEvent += HandleClotheClick;
            }
            _selectedClothesIndexes = SelectRandomClothes();
            _clotheRandomizer = new Randomizer(_selectedClothesIndexes, false);
        }

        /// <summary>
        /// Picks one index from each pair (0,1), (2,3) and (4,5) with even odds, for example {1, 2,
        /// 5}. _clothes must therefore hold at least six entries, and the questions follow the pair
        /// order.
        /// </summary>
        private int[] SelectRandomClothes()
        {
            int[] indexes = new int[] { 0, 1, 2, 3, 4, 5 };
            int[] selectedClothes = new int[3];
            for (int i = 0; i < 3; i++)
            {
                int index = i * 2;
                int someClotheIndex = indexes[index];
                int someClotheIndex2 = indexes[index + 1];
                selectedClothes[i] = Random.value < 0.5f ? someClotheIndex : someClotheIndex2;
            }
            return selectedClothes;
        }

        /// <summary>
        /// Returns false with asked set to null once bubuPartIndex passes the three selected
        /// entries. Otherwise it records the expected index, enables clicking and raises
        /// OnAskDelegate with the clothe's GameObject name.
        /// </summary>
        public bool Ask(out string asked, int bubuPartIndex)
        {
            if(bubuPartIndex >= _selectedClothesIndexes.Length)
            {
                _canClick = false;
                asked = null;
                return false;
            }
            _askedIndex = _selectedClothesIndexes[bubuPartIndex];
            _canClick = true;
            asked = _clothes[_askedIndex].name;
            OnAskDelegate?.Invoke(asked);
            return true;
        }

        private void HandleClotheClick(GameObject target, MouseEventType type)
        {

            if (!_canClick) return;

            switch (type)
            {
                case MouseEventType.CLICK:
                    {
                        var clicked = System.Array.IndexOf(_clothes, target);
                        // A click is correct only when the clicked object's position in _clothes
                        // equals the asked index; a target not in _clothes gives -1 and counts as
                        // wrong.
                        OnClotheClick?.Invoke(target, clicked == _askedIndex);
                        break;
                    }
                case MouseEventType.OVER:
                    {
                        HandleClotheOverEvent(target);
                        break;
                    }
                case MouseEventType.EXIT:
                    {
                        HandleClotheExitEvent(target);
                        break;
                    }
            }

        }

        public void HandleClotheOverEvent(GameObject target)
        {
            if (!_clothesMap[target].activeSelf)
            {
                _clothesMap[target].SetActive(true);
            }
        }

        public void HandleClotheExitEvent(GameObject target)
        {
            _clothesMap[target].SetActive(false);
        }

        /// <summary>
        /// Builds the hover outline: a black copy parented to the clothe, centred on it, drawn
        /// behind it and scaled 3% larger so only a rim shows. Its Collider2D is removed so it
        /// never takes clicks.
        /// </summary>
        private GameObject CreateOverlay(Transform target)
        {
            var clonedClothe = Instantiate(target, target);
            clonedClothe.transform.localPosition = Vector3.zero;
            var renderer = clonedClothe.GetComponent<SpriteRenderer>();
            renderer.sortingOrder = -1;
            renderer.color = Color.black;
            Destroy(clonedClothe.GetComponent<Collider2D>());
            clonedClothe.localScale = new Vector3(1.03f, 1.03f);
            clonedClothe.gameObject.SetActive(false);
            return clonedClothe.gameObject;
        }



    }
}
