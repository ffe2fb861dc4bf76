<%@ WebHandler Language="C#" Class="UID02803CHost" %>
// The web host's part, which is not here: for each request it creates the page action of screen
// UID02803C and calls OnInit, Process and Render, as the framework's host does.
using System.Web;
using System.Web.UI;
using Ixlelin.UserPanel;

public class UID02803CHost : IHttpHandler
{
    public bool IsReusable { get { return false; } }

    public void ProcessRequest(HttpContext context)
    {
        context.Response.ContentType = "text/html";
        context.Response.Charset = "utf-8";
        UID02803CUI page = new UID02803CUI();
        page.OnInit(context);
        page.Process();
        page.Render(new HtmlTextWriter(context.Response.Output));
    }
}
