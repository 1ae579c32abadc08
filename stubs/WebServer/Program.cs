// Stand-in for the web application's server that the program logs in to, uploads to and
// downloads from. A small HTTP server on 127.0.0.1 and the port given at its start, replying in
// the program's format (a JSON list whose string values are URL-encoded, by WebTools):
//   POST /login     form username=..&password=.. checked against users.txt of the store folder
//                   (lines user=password); a right one starts a session (cookie SESSIONID)
//   POST /upload    the posted file (multipart form), in a session: stored in files/, answered
//                   with its upload_id and upload_path
//   GET  /download?id=..   a stored file
// Start: mono WebServer.exe PORT STORE_FOLDER
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Web;
using DorsaVo.BaseCom.Model;
using DorsaVo.BaseCom.Util;

namespace WebServer
{
    /// <summary>
    /// Serves the program's login, upload and download requests one at a time, looping on the
    /// listener until it stops; any exception from a handler becomes a reply with flag 0 and the
    /// exception's message. Login looks for the exact line username=password in users.txt, then
    /// adds a new GUID to the in-memory session set (locked around each use) and returns it as the
    /// SESSIONID cookie. Upload accepts only a known cookie, stores the first part of the multipart
    /// body as files/ID under a new GUID, and answers with that ID and its /download path. Download
    /// returns files/ID, looked up by the ID's file name, or 404.
    /// </summary>
    public class Program
    {
        private readonly string store;
        private readonly HashSet<string> sessions = new HashSet<string>();

        public Program(string store)
        {
            this.store = store;
            Directory.CreateDirectory(Path.Combine(store, "files"));
        }

        public static void Main(string[] args)
        {
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + int.Parse(args[0]) + "/");
            listener.Start();
            Console.WriteLine("listening on http://127.0.0.1:" + args[0] + "/, store " + args[1]);
            new Program(args[1]).Serve(listener);
        }

        public void Serve(HttpListener listener)
        {
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                try
                {
                    ctx = listener.GetContext();
                }
                catch (HttpListenerException)
                {
                    return;
                }
                try
                {
                    Handle(ctx);
                }
                catch (Exception ex)
                {
                    Reply(ctx, "0", ex.Message, null);
                }
            }
        }

        private void Handle(HttpListenerContext ctx)
        {
            string path = ctx.Request.Url.AbsolutePath;
            if (path == "/login")
                Login(ctx);
            else if (path == "/upload")
                Upload(ctx);
            else if (path == "/download")
                Download(ctx);
            else
            {
                ctx.Response.StatusCode = 404;
                ctx.Response.Close();
            }
        }

        private void Login(HttpListenerContext ctx)
        {
            var form = HttpUtility.ParseQueryString(new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd());
            string users = Path.Combine(store, "users.txt");
            bool right = File.Exists(users) && Array.IndexOf(File.ReadAllLines(users), form["username"] + "=" + form["password"]) >= 0;
            if (!right)
            {
                Reply(ctx, "0", "用户名或密码错误", null);
                return;
            }
            string session = Guid.NewGuid().ToString("N");
            lock (sessions)
                sessions.Add(session);
            ctx.Response.AppendCookie(new Cookie("SESSIONID", session, "/"));
            Reply(ctx, "1", "登录成功", null);
        }

        private void Upload(HttpListenerContext ctx)
        {
            Cookie cookie = ctx.Request.Cookies["SESSIONID"];
            bool inSession;
            lock (sessions)
                inSession = cookie != null && sessions.Contains(cookie.Value);
            if (!inSession)
            {
                Reply(ctx, "0", "未登录", null);
                return;
            }
            MemoryStream body = new MemoryStream();
            ctx.Request.InputStream.CopyTo(body);
            byte[] file = FirstFilePart(body.ToArray(), ctx.Request.ContentType);
            string id = Guid.NewGuid().ToString("N");
            File.WriteAllBytes(Path.Combine(store, "files", id), file);
            BaseDataModel data = new BaseDataModel();
            data.SetColumnValue("upload_id", id);
            data.SetColumnValue("upload_path", "/download?id=" + id);
            Reply(ctx, "1", "上传成功", data);
        }

        private void Download(HttpListenerContext ctx)
        {
            string fn = Path.Combine(store, "files", Path.GetFileName(ctx.Request.QueryString["id"] ?? ""));
            if (!File.Exists(fn))
            {
                ctx.Response.StatusCode = 404;
                ctx.Response.Close();
                return;
            }
            byte[] bytes = File.ReadAllBytes(fn);
            ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
            ctx.Response.Close();
        }

        /// <summary>The content of the first part of a multipart/form-data body.</summary>
        private static byte[] FirstFilePart(byte[] body, string contentType)
        {
            string boundary = "--" + contentType.Substring(contentType.IndexOf("boundary=") + 9).Trim('"');
            int start = IndexOf(body, Encoding.ASCII.GetBytes("\r\n\r\n"), IndexOf(body, Encoding.ASCII.GetBytes(boundary), 0)) + 4;
            int end = IndexOf(body, Encoding.ASCII.GetBytes("\r\n" + boundary), start);
            byte[] file = new byte[end - start];
            Array.Copy(body, start, file, 0, file.Length);
            return file;
        }

        private static int IndexOf(byte[] data, byte[] what, int from)
        {
            for (int i = from; i <= data.Length - what.Length; i++)
            {
                int j = 0;
                while (j < what.Length && data[i + j] == what[j])
                    j++;
                if (j == what.Length)
                    return i;
            }
            throw new InvalidDataException("not a multipart form");
        }

        private static void Reply(HttpListenerContext ctx, string flag, string msg, BaseDataModel data)
        {
            data = data ?? new BaseDataModel();
            data.SetColumnValue("flag", flag);
            data.SetColumnValue("msg", msg);
            byte[] reply = Encoding.UTF8.GetBytes(WebTools.ConvertToJsonStr(data));
            ctx.Response.ContentType = "application/json; charset=utf-8";
            ctx.Response.OutputStream.Write(reply, 0, reply.Length);
            ctx.Response.Close();
        }
    }
}
