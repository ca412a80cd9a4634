/*
 * Resets the social proxy to no platform, then fires a scene transition to Scene.Login. From Idle,
 * that transition enters Loading and dispatches LoadScene with the Login scene.
 */
using com.telrania.dice.legends.model.application;
using com.telrania.dice.legends.service.userservice.api;
using strange.extensions.command.impl;

namespace com.telrania.dice.legends.controller.social
{
    public class SocialLoginFailRootCommand : Command
    {
        [Inject] public ApplicationStateMachine ApplicationStateMachine { get; set; }
		
        [Inject] public ISocialPlatformProxy SocialPlatform { get; set; }
		
        public override void Execute()
        {
            SocialPlatform.SelectPlatform(PlatformType.None);
            ApplicationStateMachine.Fire(ApplicationStateMachine.SceneTransitionTrigger, Scene.Login);
        }
    }
}
