/*
 * Connects the gifts dialog to the gift model and the social login flow. On registration it
 * subscribes to the dialog's events and picks the gift state from the active social platform and
 * the Facebook friends permission. It then reopens the tab last stored in the model. The connect
 * and permissions buttons both hide the dialog and dispatch the same Facebook login command on the
 * cross-context dispatcher, while invite dispatches a friend invite tagged "gifts". OnRemove
 * detaches the same handlers.
 */
using System.Linq;
using com.telrania.dice.legends.controller.social.facebook;
using com.telrania.dice.legends.service.gift.api;
using com.telrania.dice.legends.service.userservice.api;
using com.telrania.dice.legends.service.userservice.api.facebook;
using com.telrania.dice.legends.service.userservice.platform.facebook;
using strange.extensions.context.api;
using strange.extensions.dispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;
using UnityEngine.SocialPlatforms;

namespace com.telrania.dice.legends.view.gifts
{
    public class GiftsPopupMediator : EventMediator
    {
        [Inject]
        public GiftsDialogView View { get; set; }

        [Inject]
        public IGiftsModel Model { get; set; }

        [Inject]
        public ISocialPlatform SocialPlatform { get; set; }

        [Inject]
        public ISocialPlatformProxy SocialProxy { get; set; }

        [Inject]
        public IUserService UserService { get; set; }

        [Inject(ContextKeys.CROSS_CONTEXT_DISPATCHER)]
        public IEventDispatcher Dispatcher { get; set; }

        [Inject]
        public IGiftService GiftService { get; set; }

        private IFacebookLocalUser _fbUser;

        public override void OnRegister()
        {
            base.OnRegister();
            View.FbConnect += OnFbConnect;
            View.Invite += OnFbInvite;
            View.AskPermissions += OnAskPermissions;
            // Model.SelectTab is passed as a method group, so OnRemove can detach it with an equal
            // delegate as long as Model is still the same instance.
            View.ChangeTab += Model.SelectTab;

            // On Facebook the local user is cast to the Facebook user type. A user holding the
            // user_friends permission gets the General state and any other user gets
            // NoPermissions. Other platforms get Sa.
            if (SocialProxy.ActivePlatformType == PlatformType.Facebook)
            {
                _fbUser = (IFacebookLocalUser) SocialPlatform.localUser;
                View.SetState(_fbUser.Permissions.Contains("user_friends") ? GiftUserState.General : GiftUserState.NoPermissions);
            }
            else
            {
                View.SetState(GiftUserState.Sa);
            }

            // SetState has already run, so the tab chosen here receives the state. Any stored tab
            // other than Send falls back to Collect.
            if (Model.CurrentTab == GiftsTab.Send)
            {
                View.ToggleSend.isOn = true;
                View.SetSendGifts();
            }
            else
            {
                View.ToggleCollect.isOn = true;
                View.SetCollectGifts();
            }
        }

        public override void OnRemove()
        {
            base.OnRemove();
            View.FbConnect -= OnFbConnect;
            View.Invite -= OnFbInvite;
            View.AskPermissions -= OnAskPermissions;
            View.ChangeTab -= Model.SelectTab;
        }

        private void OnFbConnect()
        {
            View.Hide();
            Dispatcher.Dispatch(typeof(FbLoginCommand), FacebookConnectFsm.FbTrigger.FireGifts);
        }

        private void OnFbInvite()
        {
            Dispatcher.Dispatch(typeof(FbInviteFriends), new FbInviteFriends.Settings("gifts"));
        }
        /// <summary>
        /// Runs the same steps as OnFbConnect, dispatching the login command with the same gifts
        /// trigger.
        /// </summary>
        private void OnAskPermissions()
        {
            View.Hide();
            Dispatcher.Dispatch(typeof(FbLoginCommand), FacebookConnectFsm.FbTrigger.FireGifts);
        }
    }
}
