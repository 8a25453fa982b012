// Stand-in for two outside servers the business layer calls, used only by the tests and the
// example (the real ones cannot be reached here): the FCM push send endpoint and the Facebook
// Graph profile endpoint. One HttpListener on 127.0.0.1 records every push it receives and answers
// profile requests for the access tokens registered with it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Web.Script.Serialization;

namespace OutsideServicesStandIn
{
    public class PushMessage
    {
        public string Authorization { get; set; }
        public string To { get; set; }
        public string Title { get; set; }
        public string Body { get; set; }
    }

    public class OutsideServicesServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly Dictionary<string, Dictionary<string, string>> profiles = new Dictionary<string, Dictionary<string, string>>();
        private readonly List<PushMessage> pushes = new List<PushMessage>();
        private readonly JavaScriptSerializer json = new JavaScriptSerializer();

        /// <param name="prefix">For example "http://127.0.0.1:5599/".</param>
        public OutsideServicesServer(string prefix)
        {
            listener.Prefixes.Add(prefix);
            listener.Start();
            listener.BeginGetContext(OnRequest, null);
        }

        /// <summary>The pushes received so far, oldest first.</summary>
        public List<PushMessage> Pushes
        {
            get { lock (pushes) return new List<PushMessage>(pushes); }
        }

        /// <summary>Makes the profile endpoint answer for this access token.</summary>
        public void RegisterProfile(string accessToken, string id, string name, string email, string birthday)
        {
            lock (profiles)
            {
                profiles[accessToken] = new Dictionary<string, string> { { "id", id }, { "name", name }, { "email", email }, { "birthday", birthday } };
            }
        }

        private void OnRequest(IAsyncResult ar)
        {
            HttpListenerContext context;
            try
            {
                context = listener.EndGetContext(ar);
                listener.BeginGetContext(OnRequest, null);
            }
            catch (Exception)
            {
                return; // stopped
            }
            try
            {
                Handle(context);
            }
            finally
            {
                context.Response.Close();
            }
        }

        private void Handle(HttpListenerContext context)
        {
            var request = context.Request;
            // Every POST, at any path, is recorded and answered as one delivered push. The
            // Authorization header is stored but never checked, and no target is refused, whereas
            // FCM rejects a missing or wrong server key with 401.
            if (request.HttpMethod == "POST")
            {
                string body = new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd();
                var message = json.Deserialize<Dictionary<string, object>>(body);
                var notification = message.ContainsKey("notification") ? (Dictionary<string, object>)message["notification"] : new Dictionary<string, object>();
                lock (pushes)
                {
                    pushes.Add(new PushMessage
                    {
                        Authorization = request.Headers["Authorization"],
                        To = message.ContainsKey("to") ? (string)message["to"] : null,
                        Title = notification.ContainsKey("title") ? (string)notification["title"] : null,
                        Body = notification.ContainsKey("body") ? (string)notification["body"] : null
                    });
                }
                Write(context, 200, new { multicast_id = DateTime.Now.Ticks, success = 1, failure = 0, results = new[] { new { message_id = Guid.NewGuid().ToString() } } });
                return;
            }

            // Any request that is not a POST, at any path, is answered as a profile lookup, while
            // the Graph API answers each path with its own object.
            Dictionary<string, string> profile = null;
            string token = request.QueryString["access_token"];
            lock (profiles)
            {
                if (token != null && profiles.ContainsKey(token)) profile = profiles[token];
            }
            if (profile == null)
            {
                Write(context, 400, new { error = new { message = "Invalid OAuth access token.", type = "OAuthException", code = 190 } });
                return;
            }
            var answer = new Dictionary<string, string> { { "id", profile["id"] } };
            foreach (var field in (request.QueryString["fields"] ?? "").Split(','))
            {
                if (profile.ContainsKey(field) && profile[field] != null) answer[field] = profile[field];
            }
            Write(context, 200, answer);
        }

        private void Write(HttpListenerContext context, int status, object answer)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(json.Serialize(answer));
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/json";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
        }

        public void Dispose()
        {
            listener.Close();
        }
    }
}
