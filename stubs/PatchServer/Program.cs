// Stand-in for the game's patch and login server, which is not part of this project.
// Serves the files of a folder over HTTP and answers patches/login.php from its users.txt.
// Usage: PatchServer.exe [port] [folder]   (defaults: 8080, stubs/www)
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;

namespace PatchServer
{
    class Program
    {
        static void Main(string[] args)
        {
            string port = args.Length > 0 ? args[0] : "8080";
            string root = Path.GetFullPath(args.Length > 1 ? args[1] : Path.Combine("stubs", "www"));
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            Console.WriteLine("Serving " + root + " on http://127.0.0.1:" + port + "/");
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                string path = context.Request.Url.AbsolutePath;
                Console.WriteLine(context.Request.HttpMethod + " " + path);
                byte[] body;
                if (path == "/patches/login.php")
                {
                    body = Encoding.UTF8.GetBytes(Login(root, context.Request.QueryString["username"], context.Request.QueryString["password"]));
                }
                else
                {
                    if (path.EndsWith("/"))
                        path += "index.html";
                    string file = Path.Combine(root, Uri.UnescapeDataString(path).TrimStart('/'));
                    if (!File.Exists(file))
                    {
                        context.Response.StatusCode = 404;
                        context.Response.Close();
                        continue;
                    }
                    body = File.ReadAllBytes(file);
                }
                context.Response.ContentLength64 = body.Length;
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }

        // users.txt holds one "name password" a line.
        static string Login(string root, string username, string password)
        {
            if (string.IsNullOrEmpty(username) || string.IsNullOrEmpty(password))
                return "Please enter your user name and password.";
            bool known = File.ReadAllLines(Path.Combine(root, "users.txt"))
                .Any(line => line.Trim() == username + " " + password);
            return known ? "success#" + Guid.NewGuid().ToString("N") : "Wrong user name or password.";
        }
    }
}
