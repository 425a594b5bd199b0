// Stand-in for the comment service: stores and prints each comment with a user, pid and text.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using System.Web;

public static class CommentService
{
    public static readonly List<string> Comments = new();

    public static Task Main(string[] args) => RunAsync(args.Length > 0 ? args[0] : "http://localhost:5080/");

    public static async Task RunAsync(string prefix)
    {
        var listener = new HttpListener();
        listener.Prefixes.Add(prefix);
        listener.Start();
        while (true)
        {
            var context = await listener.GetContextAsync();
            var form = HttpUtility.ParseQueryString(await new StreamReader(context.Request.InputStream).ReadToEndAsync());
            var user = form["auth_code"]?.Split("::")[0];
            var code = 0;
            if (!string.IsNullOrEmpty(user) && !string.IsNullOrEmpty(form["pid"]) && !string.IsNullOrEmpty(form["comment"]))
            {
                var comment = $"post {form["pid"]}, reply to {form["parent_cid"]}, by {user} from {form["device"]}: {form["comment"]}";
                Comments.Add(comment);
                Console.WriteLine(comment);
                code = 1;
            }
            context.Response.Close(Encoding.UTF8.GetBytes($"{{\"code\":{code}}}"), false);
        }
    }
}
