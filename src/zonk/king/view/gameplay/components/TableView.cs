/*
 * Owns the table's die objects through a fixed pool filled by PoolDice and the list of dice
 * currently rolled. CreateDice moves a die from the pool to the list, and RemoveDice moves it
 * back. Selecting a die only deactivates it, so a selected die stays in the list while inactive.
 * Each of these changes raises DiceChanged. ProcessTouch casts a ray through the table camera and
 * reports dice hits ahead of cup hits. AdjustCamera sizes and places the table camera to fit a UI
 * viewport.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using com.telrania.dice.legends.view.gameplay.common.components.table;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace com.telrania.zonk.king.view.gameplay.components
{
    public class TableView : MonoBehaviour
    {
        [SerializeField]
        private GameObject _dicePrefab;

        [SerializeField]
        private TableDiceController _diceController;

        [SerializeField]
        private GameObject _cup;

        public event Action<TableDie> TouchDice;
        public event Action TouchCup;
        public event Action DiceChanged;

        /// <summary>
        /// Found in Awake among children; AdjustCamera and ProcessTouch need Awake to have run.
        /// </summary>
        private Camera _camera;

        private Animator _cupAnimator;

        /// <summary>
        /// Inactive dice ready for reuse; only PoolDice and RemoveDice push onto it.
        /// </summary>
        private readonly Stack<TableDie> _dicePool = new Stack<TableDie>();

        /// <summary>
        /// Dice of the current roll, both active and selected (inactive).
        /// </summary>
        private readonly IList<TableDie> _dieInstances = new List<TableDie>();

        public void Awake()
        {
            _cupAnimator = _cup.GetComponent<Animator>();
            _camera = GetComponentInChildren<Camera>();
        }

        public void ShakeCup()
        {
            _cupAnimator.Play("Shake_0");
        }

        private TableDie InstantiateDice()
        {
            var newDiceGameObject = Object.Instantiate(_dicePrefab);
            newDiceGameObject.transform.SetParent(transform, false);
            return newDiceGameObject.GetComponent<TableDie>();
        }

        public void AdjustCamera(RawImage viewport, Canvas rootCanvas)
        {
            var scaler = rootCanvas.GetComponent<CanvasScaler>();
            var screenSize = scaler.referenceResolution;
            // Interpolates reference width and height by matchWidthOrHeight; 1080x1920 at 0.5
            // gives 1500.
            var minSize = Mathf.Lerp(screenSize.x, screenSize.y, scaler.matchWidthOrHeight);
            var rectTransform = viewport.GetComponent<RectTransform>();
            var pivot = rectTransform.pivot;
            // Equals size times (pivot minus 0.5): a 200x100 rect with pivot (0,0) gives
            // (-100,-50), and a centred pivot gives zero.
            var pivotOffset = Vector2.Scale(rectTransform.rect.size, new Vector2(pivot.x + 0.5f, pivot.y + 0.5f) - Vector2.one);
            // Example: rect height 750, minSize 1500 and UI camera size 5 give a table camera size
            // of 2.5.
            _camera.orthographicSize = rectTransform.rect.height * rootCanvas.worldCamera.orthographicSize / minSize;
            transform.position = rectTransform.localToWorldMatrix.MultiplyPoint3x4(rectTransform.anchoredPosition - pivotOffset);
        }

        public TableDie CreateDice(int faceValue)
        {
            // Pop throws InvalidOperationException on an empty stack, so the pooled count bounds
            // the dice in play.
            var die = _dicePool.Pop();
            die.SetFace(faceValue);
            die.gameObject.SetActive(true);
            _dieInstances.Add(die);
            if (DiceChanged != null)
            {
                DiceChanged();
            }
            return die;
        }

        public void RollDice(IEnumerable<int> dice)
        {
            // Select is deferred: CreateDice runs only when the sequence is enumerated, and again
            // on each enumeration.
            _diceController.RollDice(dice.Select(f => CreateDice(f)));
            _cupAnimator.Play("Shake_1");
        }

        public IEnumerable<TableDie> GetDice()
        {
            return _dieInstances;
        }

        public IEnumerable<TableDie> GetDice(IEnumerable<int> faces)
        {
            var diceList = new List<TableDie>();
            // Select is lazy, so each lookup sees dice already added and skips them. Example:
            // faces 2,2 with one die showing 2 yield that die and a null, and the null is filtered
            // out.
            foreach (var die in faces.Select(f => _dieInstances.FirstOrDefault(d => d.Face == f && !diceList.Contains(d))))
            {
                diceList.Add(die);
            }
            return diceList.Where(d => d != null);
        }

        public void SelectDie(TableDie die)
        {
            // The die stays in _dieInstances; DeselectDie reactivates it.
            die.gameObject.SetActive(false);
            if (DiceChanged != null)
            {
                DiceChanged();
            }
        }

        public void DeselectDie(TableDie die)
        {
            die.gameObject.SetActive(true);
            if (DiceChanged != null)
            {
                DiceChanged();
            }
        }
        public void SelectDie(int faceValue)
        {
            TableDie die;
            try
            {
                // Only an active die with this face can be selected; with no match the error is
                // logged and nothing changes.
                die = _dieInstances.First(d => d.gameObject.activeSelf && d.Face == faceValue);
            }
            catch (InvalidOperationException)
            {
                Debug.LogError("Fail deselect die " + faceValue);
                return;
            }
            SelectDie(die);
        }

        public void DeselectDie(int faceValue)
        {
            TableDie die;
            try
            {
                // Looks only among inactive, that is selected, dice.
                die = _dieInstances.First(d => !d.gameObject.activeSelf && d.Face == faceValue);
            }
            catch (InvalidOperationException)
            {
                Debug.LogError("Fail deselect die " + faceValue);
                return;
            }
            DeselectDie(die);
        }

        public void PoolDice(int count)
        {
            for (var i = 0; i < count; i++)
            {
                var die = InstantiateDice();
                die.gameObject.SetActive(false);
                _dicePool.Push(die);
            }
        }

        public void Clear()
        {
            // Always takes index 0; each RemoveDice shrinks the list, so the loop ends.
            // DiceChanged fires once per die.
            while (_dieInstances.Count > 0)
            {
                RemoveDice(_dieInstances[0]);
            }
        }

        public void RemoveDice(int faceValue)
        {
            try
            {
                // First throws when no die shows this face; the exception is caught and logged.
                var instance = _dieInstances.First(d => d.Face == faceValue);
                RemoveDice(instance);
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                Debug.LogError(faceValue);
            }
        }

        public void RemoveDice(TableDie dice)
        {
            // Deactivates the die, removes it from play and returns it to the pool for a later
            // CreateDice.
            dice.gameObject.SetActive(false);
            _dieInstances.Remove(dice);
            _dicePool.Push(dice);
            if (DiceChanged != null)
            {
                DiceChanged();
            }
        }

        public void ProcessTouch(Vector2 touchPosition)
        {
            // The world point from the viewport is projected through the table camera and then
            // cast as a ray into the 3D scene.
            var rayTouchPosition = _camera.WorldToViewportPoint(touchPosition);
            var hits = Physics.RaycastAll(_camera.ViewportPointToRay(rayTouchPosition));
            var die = hits
                .Select(c => c.transform.GetComponent<TableDie>())
                .FirstOrDefault(d => d != null);

            // With no TouchDice subscriber, a die hit falls through to the cup check.
            if (die != null && TouchDice != null)
            {
                TouchDice(die);
                return;
            }

            // The cup is found by a 2D overlap test at the same point, matched by its "Cup" tag.
            var hitsUI = Physics2D.OverlapPointAll(touchPosition);
            if (TouchCup != null)
            {
                if (hitsUI.Any(c => c.CompareTag("Cup")))
                {
                    TouchCup();
                }
            }
        }
    }
}
