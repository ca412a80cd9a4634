/*
 * A tournament result notification widget that needs an Animator on the same object. Setup shows
 * the game title and prize, sets the win state, plays the Show trigger and then raises SettedUp.
 * SetIcon adds an icon prefab under the icon container.
 */
using System;
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.service.network.api;
using com.telrania.dice.legends.view.common.widgets;
using com.telrania.zonk.king.service.notification.impl.notification;
using strange.extensions.mediation.impl;
using TMPro;
using UnityEngine;

namespace com.telrania.zonk.king.view.common.components.notification
{
  [RequireComponent(typeof(Animator))]
  public class TournamentNotification : View, IWidget
  {
    [SerializeField]
    private RectTransform _iconContainer;

    [SerializeField]
    private TextMeshProUGUI _tournamentTitle;

    [SerializeField]
    private TextMeshProUGUI _prize;

    private Animator _animator;
    public event Action SettedUp;
    public GameTemplate GameTemplate { get; private set; }
    
    protected override void Awake()
    {
      // Setup relies on the animator fetched here, so it works only after Awake has run.
      base.Awake();
      _animator = GetComponent<Animator>();
    }

    public void Setup(object data)
    {
      var result = (TournamentResultNotification)data;
      // Stored before SettedUp is raised, so a subscriber can read GameTemplate in its handler.
      GameTemplate = result.GameTemplate;
      _tournamentTitle.text = result.GameTemplate.Title;
      _prize.text = result.Prize.ToString("N0");
      _animator.SetBool("IsWin", result.IsWin);
      _animator.SetTrigger("Show");
      if (SettedUp != null) SettedUp();
    }

    public void SetIcon(GameObject iconPrefab)
    {
      var icon = Instantiate(iconPrefab);
      icon.transform.SetParent(_iconContainer, false);
    }
  }
}
