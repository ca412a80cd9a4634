/*
 * Connects the round selection bar to the lobby models. It shows the selected game's title and
 * refills the bar whenever the tournament round templates change. When the player presses play, it
 * records the chosen round in the tournament model and then dispatches SearchTournamentCommand.
 */
using System.Collections.Generic;
using com.telrania.dice.legends.controller.lobby.tournament;
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.model.lobby.api;
using com.telrania.zonk.king.model.lobby;
using strange.extensions.mediation.impl;

namespace com.telrania.zonk.king.view.tournament.components
{
  public class RoundSelectionBarMediator : EventMediator
  {
    [Inject]
    public RoundSelectionBar View { get; set; }

    [Inject]
    public ILobbyModel LobbyModel { get; set; }

    [Inject]
    public ITournamentLobbyModel TournamentLobbyModel { get; set; }

    override public void OnRegister()
    {
      View.SetGameTemplate(LobbyModel.SelectedGame);
      // Templates are applied only when this event fires; the current rounds are not read at
      // registration.
      TournamentLobbyModel.RoundTemplatesChanged += OnRoundTemplatesChanged;
      View.OnEnterRound += EnterRound;
    }

    private void EnterRound(RoundTemplate template)
    {
      TournamentLobbyModel.SelectRound(template);
      dispatcher.Dispatch(typeof (SearchTournamentCommand));
    }

    private void OnRoundTemplatesChanged(IEnumerable<RoundTemplate> roundTemplates)
    {
      View.SetRoundTemplates(roundTemplates);
    }

    override public void OnRemove()
    {
      TournamentLobbyModel.RoundTemplatesChanged -= OnRoundTemplatesChanged;
      View.OnEnterRound -= EnterRound;
    }
  }
}
