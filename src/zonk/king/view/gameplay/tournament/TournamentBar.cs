/*
 * Vertical player strip for a tournament: player rows are created from a prefab on demand, and the
 * scroll view glides so that a requested player sits centered. ScrollToPlayer computes a
 * normalized target and starts the Scroll coroutine. A drag by the user cancels the glide, and
 * when the drag ends the strip returns to the last requested target after a delay. Start must run
 * first, because it measures the viewport height that the target math uses.
 */
using System.Collections;
using System.Collections.Generic;
using com.telrania.zonk.king.view.gameplay.tournament.round.components;
using com.telrania.zonk.king.view.common.components;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace com.telrania.zonk.king.view.gameplay.tournament {
	public class TournamentBar : View
		, IBeginDragHandler
		, IEndDragHandler {
		[SerializeField] private ScrollRect _scrollRect = default;
		[SerializeField] private RectTransform _playersLayoutContainer = default;
		[SerializeField] private GameObject _playerContainerPrefab = default;
		[SerializeField] private float _scrollTime = 1f;
		[SerializeField] private float _scrollDelay = 2f;
		[SerializeField] private AnimationCurve _animationCurve = default;

		private readonly IList<TournamentPlayerInfo> _playerContainers = new List<TournamentPlayerInfo>();
		private Coroutine _scrollRoutine;

		private float _viewportHeight;
		private float _scrollPosition;
		private bool _isDrag;

		public int ContainerCount => _playerContainers.Count;

		protected override void Start() {
			base.Start();
			var corners = new Vector3[4];
			_scrollRect.GetComponent<RectTransform>().GetWorldCorners(corners);
			_viewportHeight = corners[1].y - corners[0].y;
		}

		public TournamentPlayerInfo GetPlayerContainer(int index) {
			// Rows are created lazily: asking for index 3 while one row exists creates three rows,
			// so that index 3 becomes valid.
			while (index >= _playerContainers.Count)
				CreatePlayerContainer();

			return _playerContainers[index];
		}

		private void CreatePlayerContainer() {
			var container = Object.Instantiate(_playerContainerPrefab);
			container.transform.SetParent(_playersLayoutContainer, false);
			var containerView = container.GetComponent<TournamentPlayerInfo>();
			_playerContainers.Add(containerView);
		}

		public void ScrollToPlayer(int playerPosition) {
			var corners = new Vector3[4];
			_playersLayoutContainer.GetWorldCorners(corners);
			var playerCorners = new Vector3[4];
			GetPlayerContainer(playerPosition).GetComponent<RectTransform>().GetWorldCorners(playerCorners);

			var fullHeight = corners[1].y - corners[0].y;
			// This is the distance from the content bottom to where the viewport bottom would sit
			// with the player centered. For example, a content bottom at 0, content height 1000,
			// viewport 200 and player center 700 give 600, and 600 / (1000 - 200) = 0.75.
			var targetPosition = (playerCorners[1].y + playerCorners[0].y - _viewportHeight) / 2f -
			                     corners[0].y;
			_scrollPosition = Mathf.Clamp01(targetPosition / (fullHeight - _viewportHeight));

			// While dragging, only the target is stored; OnEndDrag later scrolls to it.
			if (_isDrag)
				return;

			if (_scrollRoutine != null)
				StopCoroutine(_scrollRoutine);
			_scrollRoutine = StartCoroutine(Scroll(-1));
		}

		private IEnumerator Scroll(float delay = -1) {
			if (delay > 0)
				yield return new WaitForSeconds(delay);

			var from = _scrollRect.verticalNormalizedPosition;
			var delta = _scrollPosition - from;
			var progress = 0f;

			// Progress advances by frame time over _scrollTime, so with _scrollTime 1 the curve is
			// sampled for about one second; the final assignment snaps exactly to the target
			// because the last sample may pass 1.
			while (progress <= 1f) {
				progress += Time.deltaTime / _scrollTime;
				_scrollRect.verticalNormalizedPosition = from + _animationCurve.Evaluate(progress) * delta;

				yield return null;
			}

			_scrollRect.verticalNormalizedPosition = _scrollPosition;
			_scrollRoutine = null;
		}

		public void OnBeginDrag(PointerEventData eventData) {
			_isDrag = true;
			if (_scrollRoutine == null)
				return;

			StopCoroutine(_scrollRoutine);
			_scrollRoutine = null;
		}

		public void OnEndDrag(PointerEventData eventData) {
			_isDrag = false;
			_scrollRoutine = StartCoroutine(Scroll(_scrollDelay));
		}
	}
}
