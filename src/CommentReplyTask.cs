/*
 * Runs when a toast notification action fires: it pulls the post and comment ids from the toast's
 * argument query string, reads the typed reply and stored credentials, and posts the reply as a
 * form to the comment service. Run holds the deferral, HandleReply checks the input and
 * credentials, and SendComment builds and sends the request. Any missing piece ends the work with
 * nothing sent.
 */
using Microsoft.QueryStringDotNET;
using System;
using System.Threading.Tasks;
using Windows.ApplicationModel.Background;
using Windows.UI.Notifications;

namespace BackgroundTaskComponent
{
    public sealed class CommentReplyTask : IBackgroundTask
    {
        public async void Run(IBackgroundTaskInstance taskInstance)
        {
            // The deferral keeps the task alive across the awaits; completing it in finally
            // releases the task even if the reply throws.
            var deferral = taskInstance.GetDeferral();
            try
            {
                if (taskInstance.TriggerDetails is ToastNotificationActionTriggerDetail details)
                {
                    var args = QueryString.Parse(details.Argument);
                    // Both ids must be non-empty; a toast without them is ignored.
                    if (!string.IsNullOrEmpty(args["commentid"]) && !string.IsNullOrEmpty(args["postid"]))
                        await HandleReply(details, args);
                }
            }
            finally { deferral.Complete(); }

        }

        private async Task HandleReply(ToastNotificationActionTriggerDetail details, QueryString args)
        {
            var postid = args["postid"];
            var replyto = args["commentid"];
            // "message" is the id of the toast's text input; its value is cast to string.
            var textInput = (string)details.UserInput["message"];
            if (!string.IsNullOrEmpty(textInput))
            {
                string userid = string.Empty;
                // Both UserID and UserPassword must be stored; if either is absent the method
                // returns without sending.
                if (WPseven.UserSettings.Contains("UserID"))
                    userid = WPseven.UserSettings.GetValue("UserID").ToString();
                else return;
                string userpass = string.Empty;
                if (WPseven.UserSettings.Contains("UserPassword"))
                    userpass = WPseven.UserSettings.GetValue("UserPassword").ToString();
                else return;


                await SendComment(postid, textInput, replyto, userid, userpass);
            }
        }
        private async Task SendComment(string pid, string text, string replyto, string userid, string userpass)
        {
            if (!string.IsNullOrEmpty(text))
            {
                try
                {
                    var url = new Uri("https://comments.example/client/main/add_comment.php");
                    using var filter = new Windows.Web.Http.Filters.HttpBaseProtocolFilter();
                    // Reading MostRecent and writing NoCache stop the HTTP cache from answering or
                    // storing this request.
                    filter.CacheControl.ReadBehavior = Windows.Web.Http.Filters.HttpCacheReadBehavior.MostRecent;
                    filter.CacheControl.WriteBehavior = Windows.Web.Http.Filters.HttpCacheWriteBehavior.NoCache;
                    using var http = new Windows.Web.Http.HttpClient(filter);
                    var requestValues = new System.Collections.Generic.Dictionary<string, string>();
                    // auth_code joins id and password with "::", so "42" and "pw" give "42::pw".
                    requestValues.Add("auth_code", userid + "::" + userpass);
                    requestValues.Add("pid", pid);
                    requestValues.Add("comment", text);
                    // parent_cid is sent only when a parent id exists, which makes the comment a
                    // reply.
                    if (!string.IsNullOrEmpty(replyto))
                        requestValues.Add("parent_cid", replyto);
                    requestValues.Add("device", WPseven.DeviceTypeHelper.GetDeviceTypeString());
                    using var result = await http.PostAsync(url, new Windows.Web.Http.HttpFormUrlEncodedContent(requestValues));
                    // Only a 200 or 304 response has its body parsed as a CommentResponse JSON
                    // object.
                    if (result.StatusCode == Windows.Web.Http.HttpStatusCode.Ok || result.StatusCode == Windows.Web.Http.HttpStatusCode.NotModified)
                    {
                        WPseven.Data.CommentResponse commentResponse =
                            Newtonsoft.Json.JsonConvert.DeserializeObject<WPseven.Data.CommentResponse>(result.Content.ToString());
                        var code = commentResponse.code;
                    }

                }
                catch { }
            }
        }

    }
}
