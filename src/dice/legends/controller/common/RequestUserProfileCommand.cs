/*
 * Asks the user service to refresh the profile; it retains nothing, so the command ends as soon as
 * Execute returns.
 */
using com.telrania.dice.legends.service.userservice.api;
using strange.extensions.command.impl;

namespace com.telrania.dice.legends.controller.common {
    public class RequestUserProfileCommand : Command {
        [Inject]
        public IUserService UserService { get; set; }

        public override void Execute() {
            UserService.UpdateUserProfile();
        }
    }
}
