/*
 * Sends a Facebook app request using every option from the event's Settings, then passes the
 * result to the caller's callback before releasing. Settings is read from evt.data twice, at send
 * time and again when the result arrives. The command stays retained in between.
 */
using Facebook.Unity;
using strange.extensions.command.impl;
using System;
using System.Collections.Generic;

namespace com.telrania.dice.legends.controller.social.facebook
{
    public class FbSendNotificationCommand : EventCommand
    {
        public override void Execute()
        {
            Retain();
            var settings = (Settings)evt.data;
            FB.AppRequest(settings.Message, settings.To, settings.Filters, settings.ExcludeIds, settings.MaxRecipients, settings.Data, settings.Title, OnRequestSent);
        }

        private void OnRequestSent(IAppRequestResult result)
        {
            var settings = (Settings)evt.data;
            // The result is passed on unchecked, so cancellation and errors are left to the
            // callback.
            settings.Callback(result);

            Release();
        }

        public class Settings
        {
            public IEnumerable<string> To;
            public IEnumerable<object> Filters;
            public IEnumerable<string> ExcludeIds;
            public Nullable<int> MaxRecipients;
            public string Message;
            public string Title;
            public string Data;
            public FacebookDelegate<IAppRequestResult> Callback;

            /// <summary>
            /// Message, title, data, callback and recipients are positional; filters, exclusions
            /// and the recipient cap default to null and reach the Facebook call unchanged.
            /// </summary>
            public Settings(string message, string title, string data, FacebookDelegate<IAppRequestResult> callback, IEnumerable<string> to, 
                IEnumerable<object> filters = null, IEnumerable<string> excludeIds = null, Nullable<int> maxRecipients = null)
            {
                To = to;
                Filters = filters;
                ExcludeIds = excludeIds;
                MaxRecipients = maxRecipients;
                Message = message;
                Title = title;
                Data = data;
                Callback = callback;
            }
        }
    }
}
