/*
 * Keeps a fixed pool of template containers under a horizontal ScrollRect and recycles them as the
 * user scrolls, so only about one page of slots exists however many templates there are.
 * ScrollRect changes become an integer ScrollPosition, the index of the first visible template.
 * Containers move between the two ends of the sibling order, and the layout's left padding grows
 * so the pool stays under the viewport. Setup sizes the content from the template count, using
 * sizes measured in Awake, and Start builds the pool. Template buttons are created on request,
 * cached by template Id and reported through GameSelected, while FixedUpdate applies a wind force
 * against the scroll velocity.
 */
using System;
using System.Collections.Generic;
using com.telrania.dice.legends.model.dto;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace com.telrania.dice.legends.view.lobby.gameselector
{
	[RequireComponent(typeof(AreaEffector2D), typeof(BoxCollider2D), typeof(ScrollRect))]
	public class GameTemplateScroll : strange.extensions.mediation.impl.View
	{
		public event Action Scroll;
		public event Action<GameTemplate> GameSelected;

		[SerializeField] private GameObject _gameTemplateContainerPrefab;
		[SerializeField] private RectTransform _buttonsContainer;
		[SerializeField] private float _windRatio = .1f;

		private AreaEffector2D _areaEffector;
		private ScrollRect _scrollRect;
		private HorizontalLayoutGroup _buttonLayout;
		/// <summary>
		/// Buttons keyed by template Id; they are created hidden under this object, and a later
		/// call for the same Id replaces the entry.
		/// </summary>
		private readonly IDictionary<long, GameTemplateButton> _viewCache = new Dictionary<long, GameTemplateButton>();

		private float _buttonWidth;
		private float _leftPadding;
		private int _viewportWidth;
		private int _templateCount;

		public int PageSize { get; private set; }

		public int ScrollPosition { get; private set; }

		private void SetScrollPosition(float horizontalScrollPosition)
		{
			// Maps the clamped normalized position onto indexes 0 to _templateCount - PageSize +
			// 1; e.g. 20 templates and a page of 5 give 0.5 × 16 = 8, and 1.0 gives 16.
			int newScrollPosition = Mathf.FloorToInt(Mathf.Clamp01(horizontalScrollPosition) * (_templateCount - PageSize + 1));

			if (newScrollPosition == ScrollPosition)
			{
				return;
			}

			// Moving forward, each step moves the leftmost container to the right end and resets
			// it; once the page reaches past the last template (e.g. going from 15 to 16 with 20
			// templates and page 5), the moved container is hidden.
			for (int i = ScrollPosition; i < newScrollPosition; i++)
			{
				var container = GetButton(0);
				container.transform.SetAsLastSibling();
				container.Reset();

				if (i + PageSize == _templateCount)
				{
					container.gameObject.SetActive(false);
				}
			}

			// Moving back mirrors this: the rightmost container goes to the front, and a container
			// hidden at the end is shown again while the page still reaches past the last
			// template.
			for (int i = ScrollPosition; i > newScrollPosition; i--)
			{
				var container = GetButton(PageSize - 1);
				container.transform.SetAsFirstSibling();
				container.Reset();

				if (i + PageSize > _templateCount)
				{
					container.gameObject.SetActive(true);
				}
			}

			// Shifting the left padding by one button plus spacing per position keeps the recycled
			// pool in line with the viewport inside the wider content.
			_buttonLayout.padding.left = (int) (_leftPadding + (newScrollPosition * (_buttonWidth + _buttonLayout.spacing)));

			_buttonLayout.SetLayoutHorizontal();
			ScrollPosition = newScrollPosition;

			if (Scroll != null)
			{
				Scroll();
			}
		}

		public void ScrollToPosition(int position)
		{
			// Turns the template index into a normalized position over the scrollable range
			// (content width minus viewport), offset by half of the viewport plus one button;
			// SetScrollPosition then updates the pool at once and returns early if the index is
			// unchanged.
			_scrollRect.horizontalNormalizedPosition =
			((position + 1f) / _templateCount * _buttonsContainer.rect.width -
			(_viewportWidth + _buttonWidth) / 2)
			/ (_buttonsContainer.rect.width - _viewportWidth);

			SetScrollPosition(_scrollRect.horizontalNormalizedPosition);
		}

		public void Setup(int templateCount)
		{
			this._templateCount = templateCount;

			// Content width is all buttons and their gaps plus padding, less one viewport; e.g. 20
			// buttons of 400 with spacing 20 and a 1920 viewport give 8400 - 20 - 1920 = 6460
			// before padding.
			_buttonsContainer.sizeDelta = new Vector2(
				(_buttonWidth + _buttonLayout.spacing) * templateCount -  _buttonLayout.spacing - _viewportWidth + _buttonLayout.padding.left + _buttonLayout.padding.right, 
				0);
		}

		protected override void Awake()
		{
			base.Awake();

			_buttonLayout = _buttonsContainer.GetComponent<HorizontalLayoutGroup>();
			_areaEffector = GetComponent<AreaEffector2D>();
			_scrollRect = GetComponent<ScrollRect>();
			_scrollRect.onValueChanged.AddListener(OnScroll);

			var scaler = GetComponentInParent<CanvasScaler>();
			// Viewport width in canvas reference units, from the reference height and the screen
			// aspect; e.g. height 1080 on a 2340×1080 screen gives 2340.
			_viewportWidth = Mathf.RoundToInt(scaler.referenceResolution.y * Screen.width / Screen.height);
			var boxCollider2D = GetComponent<BoxCollider2D>();
			boxCollider2D.size = new Vector2(_viewportWidth * 1.5f, scaler.referenceResolution.y);
			// Kept so the padding is recomputed from this base at every scroll step rather than
			// accumulated.
			_leftPadding = _buttonLayout.padding.left;

			_buttonWidth = _gameTemplateContainerPrefab.GetComponent<LayoutElement>().preferredWidth;

			// -1 makes the first SetScrollPosition call differ from the current value, so its
			// early return does not skip it.
			ScrollPosition = -1;

			// One slot more than the viewport holds, rounded up; e.g. 1920 / (400 + 20) = 4.57,
			// rounded up to 5, plus 1 gives 6.
			PageSize = Mathf.CeilToInt(_viewportWidth / (_buttonWidth + _buttonLayout.spacing)) + 1;

			// Until Setup is called the content is sized for one page only.
			_buttonsContainer.sizeDelta = new Vector2(
				(_buttonWidth + _buttonLayout.spacing) * PageSize - _buttonLayout.spacing - _viewportWidth + _buttonLayout.padding.left + _buttonLayout.padding.right,
				0);
		}

		protected override void Start()
		{
			base.Start();

			for (int i = 0; i < PageSize; i++)
			{
				CreateGameTemplateContainer();
			}
		}

		public void FixedUpdate()
		{
			// The wind opposes horizontal velocity only while the position is between 0.01 and
			// 0.99; e.g. ratio 0.1 and velocity 500 give -50, and near either end the force is 0.
			var force = Mathf.Abs(_scrollRect.horizontalNormalizedPosition - 0.5f) < .49f ? -1f * _windRatio * _scrollRect.velocity.x : 0f;

			_areaEffector.forceMagnitude = force;
			for (int i = 0; i < _buttonsContainer.childCount; i++)
			{
				// Every child is expected to carry a GameTemplateContainer; containers whose View
				// is null are skipped.
				var view = _buttonsContainer.GetChild(i).GetComponent<GameTemplateContainer>().View;
				if (view == null)
				{
					continue;
				}

				view.WindForce.force = new Vector3(force, 0);
			}
		}

		private void OnScroll(Vector2 scrollPosition)
		{
			SetScrollPosition(scrollPosition.x);
		}

		public GameTemplateContainer CreateGameTemplateContainer()
		{
			var go = Object.Instantiate(_gameTemplateContainerPrefab);
			var gameTemplateContainer = go.GetComponent<GameTemplateContainer>();

			go.transform.SetParent(_buttonsContainer, false);

			return gameTemplateContainer;
		}

		public GameTemplateContainer GetButton(int index)
		{
			// Finds the child by sibling index, which the recycling in SetScrollPosition reorders;
			// returns null when the index is past the last child, as before Start has built the
			// pool.
			for (int i = 0; i < _buttonsContainer.childCount; i++)
			{
				var child = _buttonsContainer.GetChild(i);
				if (child.GetSiblingIndex() != index)
				{
					continue;
				}

				return child.GetComponent<GameTemplateContainer>();
			}

			return null;
		}

		public bool TryGetGameTemplateButton(GameTemplate template, out GameTemplateButton button)
		{
			return _viewCache.TryGetValue(template.Id, out button);
		}

		public void CreateGameTemplateButton(GameTemplate template, GameObject buttonPrefab, GameObject headerPrefab)
		{
			GameObject header;
			// A missing header prefab is logged and the button is still built with a null header.
			if (headerPrefab == null)
			{
				Debug.LogError("Header prefab is Null");
				header = null;
			}
			else
			{
				header = Instantiate(headerPrefab);
			}

			var wrapper = Object.Instantiate(buttonPrefab).GetComponent<GameTemplateButton>();

			wrapper.Setup(template, header);

			// Buttons start inactive under this object, not inside the buttons container.
			wrapper.transform.SetParent(transform, false);
			wrapper.gameObject.SetActive(false);
			wrapper.ButtonClick += OnButtonClick;

			_viewCache[template.Id] = wrapper;
		}

		private void OnButtonClick(GameTemplate gameTemplate)
		{
			if (GameSelected != null)
			{
				GameSelected(gameTemplate);
			}
		}
	}
}
