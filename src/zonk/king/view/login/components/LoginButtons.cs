/*
 * The login screen view with Facebook and guest buttons. Each click raises LoginFb or LoginGuest,
 * and SetButtonsInteractable enables or disables both buttons together.
 */
using System;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.UI;

namespace com.telrania.zonk.king.view.login.components
{
  public class LoginButtons : View
  {
    [SerializeField] private Button _facebookLogin;
    [SerializeField] private Button _guestLogin;

    public event Action LoginFb;
    public event Action LoginGuest;

    /// <summary>
    /// Lets the caller block both login paths at once while a platform selection is running.
    /// </summary>
    public void SetButtonsInteractable(bool interactable)
    {
      _facebookLogin.interactable = interactable;
      _guestLogin.interactable = interactable;
    }

    protected override void Awake()
    {
      base.Awake();
      _facebookLogin.onClick.AddListener(OnFbLogin);
      _guestLogin.onClick.AddListener(OnGuestLogin);
    }

    private void OnGuestLogin()
    {
      if (LoginGuest != null) LoginGuest();
    }

    private void OnFbLogin()
    {
      if (LoginFb != null) LoginFb();
    }
  }
}
