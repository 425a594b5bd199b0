/*
 * Runs the reply task end to end: the static constructor starts the comment service on port 5081
 * and aims the HTTP client there through STUBS_HTTP_BASE; each case resets the shared settings and
 * recorded comments, runs the task, awaits its deferral and compares what the service recorded.
 */
using BackgroundTaskComponent;
using System;
using System.Threading.Tasks;
using Windows.ApplicationModel.Background;
using Windows.Storage;
using Windows.UI.Notifications;
using Xunit;

public class CommentReplyTaskTests
{
    static CommentReplyTaskTests()
    {
        Environment.SetEnvironmentVariable("STUBS_HTTP_BASE", "http://localhost:5081/");
        _ = CommentService.RunAsync("http://localhost:5081/");
    }

    // Only a reply with both ids, a text and both credentials is sent; the task completes either way.
    [Theory]
    [InlineData("postid=5&commentid=7", "Nice post", "42", "pw", "post 5, reply to 7, by 42 from Desktop: Nice post")]
    [InlineData("postid=5", "Nice post", "42", "pw", null)]
    [InlineData("postid=5&commentid=7", "", "42", "pw", null)]
    [InlineData("postid=5&commentid=7", "Nice post", null, "pw", null)]
    [InlineData("postid=5&commentid=7", "Nice post", "42", null, null)]
    public async Task ReplyReachesTheService(string argument, string message, string userId, string password, string sent)
    {
        var values = ApplicationData.Current.LocalSettings.Values;
        values.Clear();
        if (userId != null) values["UserID"] = userId;
        if (password != null) values["UserPassword"] = password;
        CommentService.Comments.Clear();
        var details = new ToastNotificationActionTriggerDetail(argument, new() { ["message"] = message });
        // WaitAsync turns a deferral that is never completed into a failure after ten seconds
        // instead of a hang.
        await new BackgroundTaskInstance(details).RunAsync(new CommentReplyTask()).WaitAsync(TimeSpan.FromSeconds(10));
        // In the first case the device part is Desktop, which is Windows.Desktop with Windows.
        // removed.
        Assert.Equal(sent == null ? new string[0] : new[] { sent }, CommentService.Comments);
    }
}
