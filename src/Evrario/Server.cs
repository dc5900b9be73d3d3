/*
 * QueueRequest appends each call to a queue, schedules any disk-cached answer, and sends at once
 * when a player id is saved; otherwise it starts one auth POST and holds the calls unsent. Send
 * fills the call's status, text and failure, possibly on a pool thread, and sets done last. Update
 * delivers a finished auth first, then all scheduled cached answers, then finished calls from the
 * head of the queue, stopping at the first unfinished one. Deliver parses, logs, caches successful
 * answers and calls the error or success callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using Core.Utils;
using Evrario.Utils;
using LanneVik;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Evrario
{
    // Sends requests over HTTP to the base URL of the ServerSettings asset. Answers are collected on the HTTP
    // thread and handed out in Update: cached answers first, then server answers in the order they were queued.
    public class Server : MonoSingleton<Server>
    {
        /// <summary>
        /// One client serves all requests; after 10 seconds a request is cancelled, and Send's
        /// catch records that as the failure.
        /// </summary>
        private static readonly HttpClient s_http = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        /// <summary>
        /// Written by Send and read by Update; done is volatile and set after the other fields, so
        /// once Update sees it true their values are in place.
        /// </summary>
        private class Call
        {
            public Request request;
            public Action<Hashtable> error;
            public Action<ResponseObjectHandler> success;
            /// <summary>
            /// Set once Send has run for the call, or when a failed auth gives it up; HandleAuth
            /// sends only calls that are still unsent.
            /// </summary>
            public bool sent;
            public int status;
            public string text;
            public string failure;
            public volatile bool done;
        }

        private readonly List<Call> m_calls = new List<Call>();
        private readonly List<Action> m_cached = new List<Action>();
        private bool m_playerLoaded;
        private bool m_authenticated;
        /// <summary>
        /// Kept out of m_calls, so the auth answer is delivered as soon as it is done, not behind
        /// the calls waiting on it.
        /// </summary>
        private Call m_auth;

        protected override void Init()
        {
            RegisterServerObjects();
        }

        protected override void Start()
        {
            base.Start();
            QueueRequest(new Request { endpoint = "version" }, null, null, HandleVersion, null, 0);
        }

        public virtual void RegisterServerObjects()
        {
            ServerObjectFactory.RegisterType<GameSettings>("game");
        }

        protected virtual bool IsProjectVersion()
        {
            return false;
        }

        protected virtual void NewAuthPlayer()
        {
            Debug.Log("[Server] authenticating a new player");
        }

        protected virtual void ProcessUpdateAvailable()
        {
            Debug.Log("[Server] this client version is below the lowest one allowed");
        }

        public void QueueRequest(Request request, string requestGroupId, Action<Hashtable> errorCallback, Action<ResponseObjectHandler> successCallback, Action<ResponseObjectHandler> cacheCallback, int cacheTimeOut)
        {
            // The cached text is read now but handed over in Update, before any server answer is
            // delivered, including this request's own.
            if (request.cacheToDisk && cacheCallback != null && File.Exists(CachePath(request)))
            {
                string cached = File.ReadAllText(CachePath(request));
                m_cached.Add(() => cacheCallback(new ResponseObjectHandler(cached)));
            }
            Call call = new Call { request = request, error = errorCallback, success = successCallback };
            m_calls.Add(call);
            if (!m_playerLoaded)
            {
                m_playerLoaded = true;
                AuthDetails.playerId = SaveDataManager.GetString(EvrarioSaveDataManager.PLAYER_ID);
                m_authenticated = !string.IsNullOrEmpty(AuthDetails.playerId);
            }
            if (m_authenticated)
            {
                Send(call);
            }
            else if (m_auth == null)
            {
                // requests wait for the new player's id; a failed authentication is tried again by the next request
                NewAuthPlayer();
                m_auth = new Call { request = new Request { method = "POST", endpoint = "auth" }, error = HandleAuthFailed, success = HandleAuth };
                m_auth.request.requestData.args["gameId"] = AuthDetails.authGameId;
                Send(m_auth);
            }
        }

        protected override void Update()
        {
            base.Update();
            // Auth is delivered before the queue, so after a failure the calls that
            // HandleAuthFailed marks done reach their error callbacks in this same Update.
            if (m_auth != null && m_auth.done)
            {
                Call auth = m_auth;
                m_auth = null;
                Deliver(auth);
            }
            while (m_cached.Count > 0)
            {
                Action deliver = m_cached[0];
                m_cached.RemoveAt(0);
                deliver();
            }
            // Delivery keeps queue order: with A slow and B done, B waits until A is done, and
            // then both go out in the same Update.
            while (m_calls.Count > 0 && m_calls[0].done)
            {
                Call call = m_calls[0];
                m_calls.RemoveAt(0);
                Deliver(call);
            }
        }

        private static string CachePath(Request request)
        {
            // E.g. endpoint shop/items is cached as shop_items.json in a cache folder under
            // persistentDataPath.
            return Path.Combine(Application.persistentDataPath, "cache", request.endpoint.Replace('/', '_') + ".json");
        }

        private async void Send(Call call)
        {
            call.sent = true;
            Request request = call.request;
            Hashtable args = request.requestData.args;
            try
            {
                string url = Resources.Load<ServerSettings>("ServerSettings").baseURL + request.endpoint;
                if (Application.internetReachability == NetworkReachability.NotReachable)
                {
                    throw new HttpRequestException("no internet connection");
                }
                HttpRequestMessage message;
                if (request.method == "POST")
                {
                    message = new HttpRequestMessage(HttpMethod.Post, url) { Content = new StringContent(JsonConvert.SerializeObject(args), Encoding.UTF8, "application/json") };
                }
                else
                {
                    // Keys and values are URL-escaped, e.g. args {q: "a b"} gives ?q=a%20b; the
                    // key order follows the Hashtable and is not fixed.
                    string query = string.Join("&", args.Keys.Cast<object>().Select(k => Uri.EscapeDataString(k.ToString()) + "=" + Uri.EscapeDataString(Convert.ToString(args[k]))));
                    message = new HttpRequestMessage(HttpMethod.Get, query.Length > 0 ? url + "?" + query : url);
                }
                message.Headers.Add("X-Player-Id", AuthDetails.playerId ?? string.Empty);
                // Code after this await may run on a pool thread, so from here on only the call's
                // fields are written; the Unity calls above run before it.
                using (HttpResponseMessage response = await s_http.SendAsync(message).ConfigureAwait(false))
                {
                    call.status = (int)response.StatusCode;
                    call.text = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                }
                if (call.status < 200 || call.status > 299)
                {
                    call.failure = "HTTP " + call.status;
                }
            }
            catch (Exception e)
            {
                call.failure = e.Message;
            }
            call.done = true;
        }

        private void Deliver(Call call)
        {
            ResponseObjectHandler handler = null;
            // Parsing happens here on the main thread; a JSON error turns a 2xx answer into a
            // failure carrying the parser message.
            if (call.failure == null)
            {
                try
                {
                    handler = new ResponseObjectHandler(call.text);
                }
                catch (JsonException e)
                {
                    call.failure = e.Message;
                }
            }
            Debug.Log("[Server] " + call.request.method + " " + call.request.endpoint + ": " + (call.failure ?? "ok"));
            if (call.failure != null)
            {
                if (call.error != null)
                {
                    // The status is 0 when no response arrived.
                    call.error(new Hashtable { { "error", call.failure }, { "status", call.status } });
                }
                return;
            }
            // The cache file is written only for parsed successes, and before the success callback
            // runs.
            if (call.request.cacheToDisk)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(CachePath(call.request)));
                File.WriteAllText(CachePath(call.request), call.text);
            }
            if (call.success != null)
            {
                call.success(handler);
            }
        }

        private void HandleAuth(ResponseObjectHandler handler)
        {
            Player player = handler.GetHitFromIndex<Player>(0);
            AuthDetails.playerId = player.id;
            SaveDataManager.SetString(EvrarioSaveDataManager.PLAYER_ID, player.id);
            SaveDataManager.Instance.Save();
            m_authenticated = true;
            foreach (Call call in m_calls.Where(c => !c.sent).ToList())
            {
                Send(call);
            }
            EvrarioEvents.SendNewPlayer(player);
        }

        private void HandleAuthFailed(Hashtable error)
        {
            // Each waiting call is failed and marked done, so Update hands it to its error
            // callback.
            foreach (Call call in m_calls.Where(c => !c.sent))
            {
                call.failure = "not authenticated";
                call.sent = call.done = true;
            }
        }

        private void HandleVersion(ResponseObjectHandler handler)
        {
            // Version needs at least major and minor parts; e.g. a lowest of 1.4 against app 1.3.2
            // gives 1.4 > 1.3.2, so ProcessUpdateAvailable runs.
            string lowest = (string)handler.GetHelperObject<JObject>()["lowestClientVersion"];
            if (IsProjectVersion() && new Version(lowest) > new Version(Application.version))
            {
                ProcessUpdateAvailable();
            }
        }
    }
}
