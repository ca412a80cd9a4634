/*
 * Both calls go through IGameServer to the BONUS service and pass the reply's NextCollectBonus
 * wait to UpdateState, the only method here that writes IBonusState.
 */
using System;
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.model.user.api;
using com.telrania.dice.legends.service.bonus.api;
using com.telrania.zonk.king.service.network.api;

namespace com.telrania.dice.legends.service.bonus.impl
{
    /// <summary>
    /// Asks the BONUS service and keeps IBonusState in step: the bonus is available once the wait
    /// the server gives has run out.
    /// </summary>
    public class BonusService : IBonusService
    {
        [Inject] public IGameServer GameServer { get; set; }
        [Inject] public IBonusState BonusState { get; set; }

        public void RequestBonusState()
        {
            GameServer.SendRequest<AvailableBonusRequest, AvailableBonusResponse>(ServiceType.BONUS, new AvailableBonusRequest(),
                response => UpdateState(response.NextCollectBonus));
        }

        public void CollectBonus(Action<bool> onResponse)
        {
            GameServer.SendRequest<CollectBonusRequest, CollectBonusResponse>(ServiceType.BONUS, new CollectBonusRequest(), response =>
            {
                var success = response.Result.ErrorCode == ErrorCode.OK;
                // Any error code other than OK leaves the bonus state untouched, and the caller
                // still receives false.
                if (success)
                {
                    UpdateState(response.NextCollectBonus);
                }
                onResponse(success);
            });
        }

        private void UpdateState(int nextCollectBonus)
        {
            BonusState.SetBonusWaitingTime(nextCollectBonus);
            // A wait of zero or less means the bonus can be collected now: 0 or -5 give available,
            // while 60 gives not available.
            BonusState.SetBonusAvailable(nextCollectBonus <= 0);
        }
    }
}
