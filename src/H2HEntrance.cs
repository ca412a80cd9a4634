/*
 * Shows the head-to-head entrance card with both players' names and avatars and a points-to-win
 * caption. SetSelf and SetOpponent keep the user model, subscribe to its ImageChanged event, fill
 * in the name, and apply the image at once if it is already loaded. OnDestroy removes both
 * subscriptions. Applying the opponent image also turns off the opponent animator.
 */
using com.telrania.dice.legends.model.user.api;
using com.telrania.zonk.king.view.common.components;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class H2HEntrance : strange.extensions.mediation.impl.View
{
	[SerializeField]
	private UserImage _selfImage;

	[SerializeField]
	private TextMeshProUGUI _selfName;

	[SerializeField]
	private UserImage _opponentImage;

	[SerializeField]
	private TextMeshProUGUI _opponentName;

	[SerializeField]
	private Animator _opponentAnimator;

	[SerializeField]
	private TextMeshProUGUI _pointsToWin;

	private IUserModel _selfUser;

	private IUserModel _opponentUser;

	public void SetSelf(IUserModel model)
	{
		_selfUser = model;
		// Subscribing before the null check means an avatar that finishes loading later still
		// reaches the view.
		_selfUser.ImageChanged += _selfImage.SetTexture;

		_selfName.text = model.Name;

		if(_selfUser.Image != null)
		{
			_selfImage.SetTexture(_selfUser.Image);
		}
	}

	public void SetPointsToWin(int pointsToWin)
	{
		// N0 groups thousands in the current culture, so 10000 shows as "10,000" in en-US.
		_pointsToWin.text = string.Format("SCORE {0} POINTS TO WIN",
			pointsToWin.ToString("N0"));
	}

	public void SetOpponent(IUserModel model)
	{
		_opponentUser = model;
		_opponentUser.ImageChanged += SetOpponentImage;

		_opponentName.text = model.Name;

		if(_opponentUser.Image != null)
		{
			SetOpponentImage(_opponentUser.Image);
		}
	}

	private void SetOpponentImage(Texture2D texture)
	{
		// Once an opponent image arrives, the opponent slot's animator is switched off.
		_opponentAnimator.enabled = false;
		_opponentImage.SetTexture(_opponentUser.Image);
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();

		// Each guard covers a view destroyed before SetSelf or SetOpponent was called.
		if (_selfUser != null)
		{
			_selfUser.ImageChanged -= _selfImage.SetTexture;
		}

		if (_opponentUser != null)
		{
			_opponentUser.ImageChanged -= SetOpponentImage;
		}
	}
}
