/*
 * Displays a tournament's rounds and lets the player choose one to enter. SetRoundTemplates
 * switches between a one-round and a two-round layout and fills in the rewards, player counts and
 * cost. It also keeps the selected round, which the play button reports through OnEnterRound.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using com.telrania.dice.legends.model.dto;
using strange.extensions.mediation.impl;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace com.telrania.zonk.king.view.tournament.components
{
  public class RoundSelectionBar : View
  {
    [SerializeField]
    private TextMeshProUGUI _labelDescriptionOneRound;

    [SerializeField]
    private TextMeshProUGUI _labelDescriptionTotalRounds;

    [SerializeField]
    private TextMeshProUGUI _labelTitle;

    [SerializeField]
    private TextMeshProUGUI _totalPrize;

    [SerializeField]
    private GameObject _totalPrizeContainer;

    [SerializeField]
    private ToggleGroup _roundsToggleGroup;

    [SerializeField]
    private GameObject _oneRoundLayout;

    [SerializeField]
    private TextMeshProUGUI _oneRoundReward;

    [SerializeField]
    private GameObject _twoRoundLayout;

    [SerializeField]
    private RectTransform _roundContainer;

    [SerializeField]
    private Button _playButton;

    [SerializeField]
    private TextMeshProUGUI _currentRoundCost;

    /// <summary>
    /// Null until SetRoundTemplates runs, so a play click before then reports null.
    /// </summary>
    private RoundTemplate _selectedRound;

    public event Action<RoundTemplate> OnEnterRound;

    protected override void Awake()
    {
      base.Awake();
      _playButton.onClick.AddListener(() =>
                                      {
                                        if (OnEnterRound != null)
                                          OnEnterRound(_selectedRound);
                                      });
    }

    public void SetGameTemplate(GameTemplate template)
    {
      _labelTitle.text = template.Title;
    }

    public void SetRoundTemplates(IEnumerable<RoundTemplate> templates)
    {
      var roundTemplates = templates.ToList();
      // The first round is selected by default; an empty list fails here at First with
      // InvalidOperationException, before the count checks below.
      _selectedRound = roundTemplates.First();
      _currentRoundCost.text = _selectedRound.Cost.ToString("N0");
      if (roundTemplates.Count == 2)
      {
        _twoRoundLayout.SetActive(true);
        _oneRoundLayout.SetActive(false);

        int userTotal = 0;
        int prizeTotal = 0;
        for (var i = 0; i < 2; i++)
        {
          RoundTemplate roundTemplate = roundTemplates[i];
          // The two-round layout expects at least two children under the round container, each
          // with a RoundComponent, matched to the rounds by index.
          Transform container = _roundContainer.GetChild(i);
          var round = container.GetComponent<RoundComponent>();
          round.SetRoundTemplate(roundTemplate);

          _roundsToggleGroup.RegisterToggle(round.Toggle);
          round.Toggle.group = _roundsToggleGroup;
          // round is declared inside the loop body, so each listener captures its own component.
          // Turning a toggle on makes its round the selection and shows that round's cost.
          round.Toggle.onValueChanged.AddListener((b) =>
                                                  {
                                                    if (b)
                                                    {
                                                      _selectedRound = round.Template;
                                                      _currentRoundCost.text = _selectedRound.Cost.ToString("N0");
                                                    }
                                                  });

          userTotal += roundTemplate.UserSize;
          // Convert.ToInt32 throws OverflowException for a prize outside the int range. For
          // example, rounds with 4 and 8 players and prizes of 100 and 500 give Overcome 12
          // players in 2 rounds and a total of 600.
          prizeTotal += Convert.ToInt32(roundTemplate.Prize);
        }

        _labelDescriptionTotalRounds.text =
          string.Format("Overcome {0} players in {1} rounds", userTotal, roundTemplates.Count);
        _totalPrize.text = prizeTotal.ToString("N0");
      }
      else if (roundTemplates.Count == 1)
      {
        RoundTemplate roundTemplate = roundTemplates[0];
        _oneRoundLayout.SetActive(true);
        _twoRoundLayout.SetActive(false);
        _oneRoundReward.text = roundTemplate.Prize.ToString("N0");
        _labelDescriptionOneRound.text = string.Format("Overcome {0} players", roundTemplate.UserSize);
      }
      else
      {
        // Only lists of three or more rounds reach this branch, since an empty list already failed
        // at First.
        throw new ArgumentOutOfRangeException("templates", "Rounds list should have 1 or 2 rounds");
      }
    }
  }
}
