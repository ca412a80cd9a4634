/*
 * Wraps Unity WWW requests as callbacks. Each request creates a WWW object and starts a coroutine
 * on the injected Root. The coroutine waits for the download, passes the WWW to the callback and
 * then disposes it. GetTexture builds on Get and hands back DefaultUserImage when the URL is empty
 * or the download reports an error.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using com.telrania.zonk.king.service.restservice;
using UnityEngine;

namespace com.telrania.dice.legends.service.restservice {
    public class RestService : IRestService {
        [Inject]
        public ICoroutineManager Root { get; set; }

        [Inject(ApplicationContext.Variable.DefaultUserImage)]
        public Texture2D DefaultUserImage { get; set; }

        public void Get(string url, Action<WWW> complete) {
            var www = new WWW(url);
            Root.StartCoroutine(WaitLoadingComplete(www, complete));
        }

        public void Get(string url, Dictionary<string, string> parameters, Action<WWW> complete) {
            string requestUri = url + "?";
            // Appends escaped key=value& pairs after "?". For example, {"a": "b c"} turns url into
            // url?a=b%20c& with the trailing "&" kept, and an empty dictionary leaves url?.
            requestUri = parameters.Aggregate(requestUri, (current, arg) => current + string.Format("{0}={1}&", Uri.EscapeDataString(arg.Key), Uri.EscapeDataString(arg.Value)));
            var www = new WWW(requestUri);
            Root.StartCoroutine(WaitLoadingComplete(www, complete));
        }

        public void Post(string url, Dictionary<string, string> post, Action<WWW> complete) {
            if (post == null) {
                // A null form is rejected, because a WWW built with a form is sent as a POST.
                throw new ArgumentNullException("post", "Use get request for this task");
            }

            var form = new WWWForm();
            foreach (var keyValue in post) {
                form.AddField(keyValue.Key, keyValue.Value);
            }

            var www = new WWW(url, form);
            Root.StartCoroutine(WaitLoadingComplete(www, complete));
        }

        public void GetTexture(string url, Action<Texture2D> complete){
            if (string.IsNullOrEmpty(url)) {
                // With no URL, the callback runs synchronously with the default image and no
                // request is made.
                complete(DefaultUserImage);
                return;
            }

            Get(url, www => LoadTextureComplete(www, complete));
        }

        private void LoadTextureComplete(WWW www, Action<Texture2D> complete){
            // An empty error string means success; on failure the caller still gets a texture, the
            // default one.
            if (string.IsNullOrEmpty(www.error)) {
                complete(www.texture);
            } else {
                complete(DefaultUserImage);
                Debug.LogErrorFormat("Error loading Image: {0}", www.url);
            }
        }

        /// <summary>
        /// The callback runs before Dispose, so it must read what it needs from www (as
        /// LoadTextureComplete reads texture) before returning.
        /// </summary>
        private static IEnumerator WaitLoadingComplete(WWW www, Action<WWW> complete) {
            yield return www;
            complete(www);
            www.Dispose();
        }
    }
}
