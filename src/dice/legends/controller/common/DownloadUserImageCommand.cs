/*
 * Downloads a user's picture from a URL through the REST service and stores it on that user's
 * model. The command stays retained until the texture callback runs.
 */
using com.telrania.dice.legends.model.user.api;
using com.telrania.zonk.king.service.restservice;
using strange.extensions.command.impl;
using UnityEngine;

namespace com.telrania.dice.legends.controller.common {
    public class DownloadUserImageCommand : EventCommand {
        /// <summary>
        /// Event payload: the picture URL and the user model that receives the texture.
        /// </summary>
        public struct Args {
            public readonly string Url;
            public readonly IUserModel User;

            public Args( string url, IUserModel user ) {
                Url = url;
                User = user;
            }
        }

        [Inject( ApplicationContext.Variable.DefaultUserImage )]
        public Texture2D DefaultUserImage { get; set; }

        [Inject]
        public IRestService Rest { get; set; }

        public override void Execute() {
            var args = (Args)evt.data;
            Retain();
            // The lambda captures args.User, so the callback writes to the user named in this
            // event.
            Rest.GetTexture( args.Url, t => OnComplete( t, args.User ) );
        }

        /// <summary>
        /// Assigns whatever texture the service returns, then releases to end the command.
        /// </summary>
        private void OnComplete( Texture2D texture, IUserModel user ) {
            user.Image = texture;
            Release();
        }
    }
}
