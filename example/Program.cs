// Does the host's part: stores the credentials, builds the toast's detail and fires the task.
// Arguments: <toast argument> <reply> [<user id> <password>]
using BackgroundTaskComponent;
using Windows.ApplicationModel.Background;
using Windows.Storage;
using Windows.UI.Notifications;

if (args.Length > 3)
{
    ApplicationData.Current.LocalSettings.Values["UserID"] = args[2];
    ApplicationData.Current.LocalSettings.Values["UserPassword"] = args[3];
}
var details = new ToastNotificationActionTriggerDetail(args[0], new() { ["message"] = args[1] });
await new BackgroundTaskInstance(details).RunAsync(new CommentReplyTask());
