/*
 * Wraps one SmartFoxServer user's variables as an entry in a tournament rating. Score and round
 * are read live from the injected proxy on each access, while name and avatar are copied once when
 * SetUser runs. After injection, OnBuild subscribes to total-score and place changes and forwards
 * them as ScoreChanged and PlaceChanged. Dispose clears the proxy's handlers. Place is only set
 * from outside: a PLACE change raises PlaceChanged but does not write Place.
 */
using System;
using Sfs2X.Entities;
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.service.network.api;
using com.telrania.zonk.king.model.tournament.api;
using strange.extensions.injector.api;

namespace com.telrania.dice.legends.model.game.tournament
{
    public class TournamentPlayerRating : IPlayerRating
    {
        #region Properties, fields, constructors

        [Inject]
        public ISfsUserProxy<GameUserVariable> UserVariableProxy { get; set; }

        public string Name { get; private set; }

        public string Image { get; private set; }

        public User User
        {
            get { return UserVariableProxy.User; }
        }

        public int Score
        {
            // Not cached, so each read returns whatever the proxy's user currently holds.
            get { return UserVariableProxy.GetVariable<int>(GameUserVariable.TOTAL_SCORE); }
        }

        public int Round
        {
            get { return UserVariableProxy.GetVariable<int>(GameUserVariable.ROUND_NUMBER); }
        }

        public int Place { get; set; }
        
        #endregion
        
        #region Event

        public event Action<int> ScoreChanged;
        public event Action<int> PlaceChanged;
        #endregion
        

        #region Class methods
        
        public void Dispose()
        {
            UserVariableProxy.ClearHandlers();
        }
        
        #endregion
        
        #region Instance methods

        public void SetUser(User user)
        {
            // The proxy must point at the user before the profile variable below can be read from
            // it.
            UserVariableProxy.User = user;

            // The PROFILE variable is an SFS object whose "data" entry is cast to
            // ProfileDataResponse; an entry of another type makes the cast throw.
            var profileData =
                (ProfileDataResponse) UserVariableProxy.GetVariable<Sfs2X.Entities.Data.ISFSObject>(GameUserVariable.PROFILE)
                .GetClass("data");
            
            Name = profileData.UserProfile.FirstName;
            Image = profileData.UserProfile.Avatar;
        }

        #endregion
        
        #region Build methods

        /// <summary>
        /// Runs after property injection, so UserVariableProxy is already set when the handlers are
        /// attached.
        /// </summary>
        [PostConstruct]
        public void OnBuild()
        {            
            UserVariableProxy.AddVariableChangedHandler<int>(GameUserVariable.TOTAL_SCORE, OnScoreChanged);
            UserVariableProxy.AddVariableChangedHandler<int>(GameUserVariable.PLACE, OnPlaceChanged);
        }

        private void OnPlaceChanged(int place)
        {
            if(PlaceChanged!=null) PlaceChanged(place);
        }

        private void OnScoreChanged(int score)
        {
            if(ScoreChanged!=null) ScoreChanged(score);
        }

        #endregion
    }
}
