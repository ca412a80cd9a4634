/*
 * Keeps a template button's lock state in step with the user's level. It recomputes on
 * registration, whenever the view gets a new template, and whenever the user's balance or level
 * changes. The button is locked when the template's level is above the user's; balance changes
 * trigger a recheck, but the result depends only on level.
 */
using com.telrania.dice.legends.model.user.api;
using strange.extensions.mediation.impl;

namespace com.telrania.dice.legends.view.lobby.gameselector
{
    public class GameTemplateButtonMediator : EventMediator
    {
        [Inject] public IUserModel UserModel { get; set; }
        [Inject] public GameTemplateButton View { get; set; }

        public override void OnRegister()
        {
            UserModel.BalanceChanged += OnUserBalanceChanged;
            UserModel.LevelChanged += OnUserLevelChanged;

            View.TemplateChanged += ViewOnTemplateChanged;

            // The view may have no template yet at registration, in which case UpdateLock does
            // nothing and TemplateChanged applies the lock later.
            UpdateLock();
        }

        public override void OnRemove()
        {
            UserModel.BalanceChanged -= OnUserBalanceChanged;
            UserModel.LevelChanged -= OnUserLevelChanged;

            View.TemplateChanged -= ViewOnTemplateChanged;
        }

        private void ViewOnTemplateChanged(GameTemplateButton gameTemplateButton, model.dto.GameTemplate gameTemplate)
        {
            UpdateLock();
        }

        private void OnUserBalanceChanged(double balance)
        {
            UpdateLock();
        }

        private void OnUserLevelChanged(int level)
        {
            UpdateLock();
        }

        private void UpdateLock()
        {
            var template = View.GameTemplate;
            if (template == null)
            {
                // Without a template there is no level to compare, so the button's current state
                // is kept.
                return;
            }
            // For example, a template of level 5 locks for a user at level 4 and unlocks at level
            // 5, because an equal level counts as enough.
            if (template.GameLevel > UserModel.Level)
            {
                View.Lock();
            }
            else
            {
                View.Unlock();
            }
        }
    }
}
