/*
 * Places table dice on randomly chosen animated bones and starts one of several roll animations;
 * the Animator is cached in Awake and always plays at a fixed, faster speed.
 */
using System.Collections.Generic;
using System.Linq;
using com.telrania.zonk.king.view.gameplay.components;
using UnityEngine;

namespace com.telrania.dice.legends.view.gameplay.common.components.table {
	[RequireComponent(typeof(Animator))]
	public class TableDiceController : MonoBehaviour {
		[SerializeField]
		private Transform[] _bones;

		[SerializeField]
		private int _animationCount;

		private Animator _animator;

		public void Awake() {
			_animator = GetComponent<Animator>();
			_animator.speed = 1.7f;
		}

		public void ActivateDie(int index) {
			// Index is one-based, so index 1 shows the first bone.
			_bones[index - 1].gameObject.SetActive(true);
		}

		public void RollDice(IEnumerable<TableDie> dice) {
			// Each chosen bone is removed from this working copy so that no two dice share a bone.
			var allDice = _bones.ToList();

			foreach (var die in dice) {
				// Int Random.Range excludes its maximum, so any remaining bone and any roll
				// animation can be chosen.
				var bone = allDice[Random.Range(0, allDice.Count)];

				allDice.Remove(bone);
				die.transform.SetParent(bone, false);
				// Deactivating the bone also hides the die now parented under it, until
				// ActivateDie shows it again.
				bone.gameObject.SetActive(false);
			}

			// State names run from "Roll 0" to "Roll " plus _animationCount minus one, played from
			// time 0 on layer 0.
			_animator.Play("Roll " + Random.Range(0, _animationCount), 0, 0);
		}
	}
}
