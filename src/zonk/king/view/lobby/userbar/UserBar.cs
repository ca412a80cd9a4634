/*
 * The lobby user bar view. It forwards its profile, get-chips and Facebook connect button clicks
 * as events, and it displays the image, level, chips balance and experience progress it is given.
 * A chip change is shown by counting the displayed balance toward the new value over about two
 * seconds.
 */
using System;
using System.Collections;
using com.telrania.zonk.king.view.common.components;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace com.telrania.zonk.king.view.lobby.userbar
{
  public class UserBar : View
  {
    [SerializeField]
    UserImage _userImage;

    [SerializeField] private Button _fbConnectButton;

    [SerializeField]
    private TextMeshProUGUI _balance;

    [SerializeField]
    private TextMeshProUGUI _level;

    [SerializeField]
    private TextMeshProUGUI _expirienceLabel;

    [SerializeField]
    private RectTransform _expirienceProgress;

    [SerializeField]
    private Button _profileButton;

    [SerializeField]
    private Button _getChipsButton;

    [SerializeField]
    private SlicedProgressBar _expirienceBar;

    /// <summary>
    /// Last balance given to SetChips; the text may lag behind it while an animation runs.
    /// </summary>
    private float _currentBalance = 0;

    public event Action ProfileButtonClick;
    public event Action GetChipsButtonClick;
    public event Action FbConnectButtonClick;

    protected override void Awake()
    {
      base.Awake();
      _profileButton.onClick.AddListener(OnProfileButton);
      _getChipsButton.onClick.AddListener(OnGetChipsButton);
      _fbConnectButton.onClick.AddListener(OnFbClick);
    }

    public void SetFbButtonVisible(bool isFb)
    {
      _fbConnectButton.gameObject.SetActive(isFb);
    }

    public void SetImage(Texture2D texture)
    {
      _userImage.SetTexture(texture);
    }

    public void SetChips(double value)
    {
      if (value > float.MaxValue)
        throw new NotImplementedException();

      var deltaBalance = (float) value - _currentBalance;
      _currentBalance = (float) value;
      // This holds only when the previous balance was 0. The first balance of 500 is written at
      // once, while a later change from 500 to 700 animates a delta of 200.
      if (_currentBalance.Equals(deltaBalance))
      {
        _balance.text = _currentBalance.ToString("N0");
      }
      else
      {
        StartCoroutine(BalanceAnimation(deltaBalance));
      }
    }

    public void SetLevel(int level)
    {
      _level.text = level.ToString();
    }

    public void SetProgress(float value)
    {
      // P0 formats a fraction as a whole percentage, so 0.42 shows as 42 percent.
      _expirienceLabel.text = string.Format("{0:P0}", value);
      _expirienceBar.SetValue(value);
    }

    private IEnumerator BalanceAnimation(float delta)
    {
      // Speed covers delta in two seconds. For a delta of 200 at 60 frames per second, each frame
      // removes about 1.67, and the text is rewritten once the offset has moved at least 1. A
      // delta of 0 skips the loop.
      var speed = delta / 2;
      var newValue = delta;
      while (Mathf.Abs(newValue) > Mathf.Abs(Time.deltaTime * speed))
      {
        newValue -= Time.deltaTime * speed;
        if (Mathf.Abs(newValue - delta) >= 1)
        {
          _balance.text = Mathf.FloorToInt(_currentBalance - newValue).ToString("N0");
          delta = newValue;
        }

        yield return null;
      }

      _balance.text = _currentBalance.ToString("N0");
    }

    private void OnProfileButton()
    {
      if (ProfileButtonClick != null)
        ProfileButtonClick();
    }

    private void OnGetChipsButton()
    {
      if (GetChipsButtonClick != null)
        GetChipsButtonClick();
    }

    private void OnFbClick()
    {
      if (FbConnectButtonClick != null)
        FbConnectButtonClick();
    }
  }
}
