/*
 * Shows one player's result: avatar, optional name, level, score and an animated level progress
 * bar. SetUser applies the image at once if it is loaded; otherwise it waits for ImageChanged. The
 * handler unsubscribes after the first image, and OnDestroy unsubscribes in case none arrived.
 */
using com.telrania.dice.legends.model.user.api;
using com.telrania.dice.legends.view.common;
using com.telrania.zonk.king.view.common.components;
using TMPro;
using UnityEngine;

namespace com.telrania.zonk.king.view.gameplay.headtohead.components
{
	public class ResultPlayerInfo : strange.extensions.mediation.impl.View
	{
		[SerializeField]
		private UserImage _userImage;

		[SerializeField] private TextMeshProUGUI _name;

		[SerializeField]
		private TextMeshProUGUI _level;

		[SerializeField]
		private TextMeshProUGUI _score;

		[SerializeField]
		private ProgressBar _levelProgress;

		public ProgressBar LevelProgressBar 
		{
			get { return _levelProgress; }
		}

		private IUserModel _user;

		public void SetUser(IUserModel userModel, int score)
		{
			if(userModel.Image != null)
			{
				_userImage.SetTexture(userModel.Image);
			}
			else
			{
				// Only a model without an image is subscribed; the handler and OnDestroy both
				// remove the subscription from _user.
				userModel.ImageChanged += OnImageChanged;
			}

			_user = userModel;

			_level.text = userModel.Level.ToString();
			_score.text = score.ToString("N0");

			// The name field is optional and may be left unassigned on a prefab.
			if (_name != null) 
			{
				_name.text = userModel.Name;
			}
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			if (_user != null)
			{
				_user.ImageChanged -= OnImageChanged;
			}
		}

		private void OnImageChanged(Texture2D texture2D)
		{
			_user.ImageChanged -= OnImageChanged;
			_userImage.SetTexture(texture2D);
		}

		public void SetLevelProgress(float progress, float progressDelta)
		{
			// The bar animates from the earlier value up to the new one. For example, progress 0.8
			// with delta 0.3 tweens from 0.5 to 0.8.
			_levelProgress.Tween.Setup(progress - progressDelta, progress);
		}
	}
}
