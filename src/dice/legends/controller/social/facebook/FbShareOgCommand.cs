/*
 * Posts a Facebook Open Graph action built from the event's OgActionObject. The object field
 * points at a story URL on the configured backend, carries the user name and game title as escaped
 * query parameters, and the share is marked explicit. The command stays retained until the Graph
 * API answers. Cancellation or an error fails it, and both outcomes release it.
 */
using com.telrania.dice.legends.model.config;
using com.telrania.dice.legends.service.userservice.api;
using com.telrania.dice.legends.service.userservice.api.facebook;
using com.telrania.dice.legends.util;
using Facebook.Unity;
using strange.extensions.command.impl;
using System;
using System.Collections.Generic;
using com.telrania.dice.legends.service.userservice.platform.facebook;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace com.telrania.dice.legends.controller.social.facebook
{
	public class FbShareOgCommand : EventCommand
	{
        public override void Execute()
        {
            var settings = (OgActionObject)evt.data;

		    var ogBackendUrl = RuntimeConfig.NetworkConfig.GetSocialVariable<string>(SocialVariables.OgBackendUrl);

            Retain();
		    // The backend URL and story are joined with no separator. Example: backend B, story
		    // jackpot_winner, user "a b" and no title give
		    // "Bjackpot_winner?user_name=a%20b&game_title=", because a null title becomes empty
		    // before escaping.
		    var entity = new Dictionary<string, string>
		    {
		        { settings.OgObject, string.Format ("{0}{1}?user_name={2}&game_title={3}", ogBackendUrl, settings.OgStory, Uri.EscapeDataString(settings.UserName ?? string.Empty), Uri.EscapeDataString(settings.GameTitle ?? string.Empty)) },
		        { "fb:explicitly_shared", "true" }
		    };

		    // OgAction is used as the Graph API path, for example "/me/dicelegends:won".
		    FB.API(settings.OgAction, HttpMethod.POST, OnShared, entity);
        }

        private void OnShared(IGraphResult result)
        {
            if (result.Cancelled ||
                !string.IsNullOrEmpty(result.Error))
            {
                Debug.LogError(string.Format("OgSharing Error: {0}, {1}, {2}", result.Cancelled, result.Error, result.RawResult));
                // Cancellation counts as failure here, just like a non-empty error.
                Fail();
            }
            else
            {
                Debug.Log(string.Format("OgSharing Success: {0}", result.RawResult));
            }

            Release();
        }

        public class OgActionObject
        {
            /// <summary>
            /// Maps an (action, object) pair to a story name; a lookup matches only when both
            /// strings are equal.
            /// </summary>
            private static readonly Dictionary<KeyValuePair<string, string>, string> OgUrls = new Dictionary<KeyValuePair<string, string>, string>
            {
                { new KeyValuePair<string, string>("/me/dicelegends:won", "tournament"), "tournament_win_1_place" },
                { new KeyValuePair<string, string>("/me/dicelegends:won", "jackpot"), "jackpot_winner" },
                { new KeyValuePair<string, string>("/me/dicelegends:won", "head_to_head"), "head_winner" }
            };

            public string OgAction { get; private set; }

            public string OgObject { get; private set; }

            public string OgStory { get; private set; }

            public string UserName { get; private set; }

            public string GameTitle { get; private set; }

            public OgActionObject(string ogAction, string ogObject, string userName, string gameTitle = null)
            {
                OgAction = ogAction;
                OgObject = ogObject;
                string url;
                // Example: action "/me/dicelegends:won" with object "head_to_head" gives
                // "head_winner". An unmapped pair gets an empty story, so the URL then holds only
                // the backend address and the query.
                OgStory = OgUrls.TryGetValue(new KeyValuePair<string, string>(OgAction, OgObject), out url) ? url : string.Empty;
                UserName = userName;
                GameTitle = gameTitle;
            }
        }
	}
}
