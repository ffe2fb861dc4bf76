// Stand-in for the framework's page machinery (Ixlelin.Framework.UI), written for this screen
// only: each request posts one plain HTML form back to the page, with no script. See
// ../shared/FRAMEWORK.md and README.md.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using Dot.StreamObject;
using Ixlelin.Framework.Business;
using Ixlelin.Framework.Util;

namespace Ixlelin.Framework.UI
{
    /// <summary>
    /// Reads each request's fields into the screen's parts and writes them back as one form, so the
    /// next post carries the same state. Window.OnInit fills form components, the lookup text and
    /// its option, and WebPanels from any field named PNL.uid.name. BaseAction.Process then picks a
    /// handler from ZZEventArgs, and Window.Render writes status and panel values as hidden inputs.
    /// ZZEventArgs and ZZEventOpts are left out of those inputs, so each post's event comes only
    /// from the pressed button or the list's PICKUP link. The list shows only the rows built by the
    /// last WebCellsPanel.Process.
    /// </summary>
    public class WebTextBox : AComponent { }
    public class WebFloatBox : AComponent { }
    public class WebDateBox : AComponent { }
    public class WebCheckBox : AComponent { }
    public class WebHideBox : AComponent { }
    /// <summary>Display only: shown as text, never posted.</summary>
    public class WebCaption : AComponent { }

    public class WebBTNS : List<string> { }

    /// <summary>The page action that the host calls: OnInit, Process, Render.</summary>
    public abstract class BaseAction
    {
        public StreamContext Trans { get; set; }
        public string DbName { get; set; } = "";
        public string ZZEventArgs { get; set; } = "";
        public string ZZVIEW_STATUS_CODE { get; set; } = "";

        public abstract void OnInit(HttpContext context);
        public abstract void Render(HtmlTextWriter writer);
        public abstract void OnRetrieve(string code);
        public abstract void OnAddNew();
        public abstract void OnUpdate();
        public abstract void OnDelete();
        public abstract void OnDefault();
        public abstract void OnUserDef(string action, string code);

        public virtual void Process()
        {
            string[] parts = ZZEventArgs.Split(new[] { ';' }, 2);
            if (ZZEventArgs == "ADDNEW") OnAddNew();
            else if (ZZEventArgs == "UPDATE") OnUpdate();
            else if (ZZEventArgs == "DELETE") OnDelete();
            else if (ZZEventArgs == "DEFAULT") OnDefault();
            else if (parts.Length == 2) OnUserDef(parts[0], parts[1]);
            else OnRetrieve(ZZEventArgs);
        }
    }

    /// <summary>The status fields that every request carries.</summary>
    public class XStatus : VContexts
    {
        internal static readonly string[] Fields = { "ZZLiveBlock", "LOGON_LANG", "ZZEventArgs", "ZZEventOpts", "ZZEventStatus",
            "ZZEventStage", "ZZVIEW_STATUS_CODE", "ZZVIEW_STAGEU_CODE", "IsPostBack" };

        public void OnInit(HttpContext context)
        {
            foreach (string field in Fields) this[field] = ZZGeneral.Field(context, field);
        }
    }

    /// <summary>The values that the tabs of a screen share, by tab and name.</summary>
    public class WebPanels
    {
        internal readonly SortedDictionary<string, VContexts> Panels = new SortedDictionary<string, VContexts>();

        private VContexts Panel(string uid)
        {
            if (!Panels.ContainsKey(uid)) Panels[uid] = new VContexts();
            return Panels[uid];
        }
        public string this[string uid, string name]
        {
            get { return Panel(uid)[name]; }
            set { Panel(uid)[name] = value; }
        }
        public VContexts getVContexts(string uid, string name)
        {
            VContexts values = new VContexts();
            foreach (KeyValuePair<string, string> kv in Panel(uid).Where(kv => kv.Key.StartsWith(name + ".", StringComparison.OrdinalIgnoreCase)))
                values[kv.Key.Substring(name.Length + 1)] = kv.Value;
            return values;
        }
        public void setValue(string uid, string name, VContexts values)
        {
            foreach (KeyValuePair<string, string> kv in values) Panel(uid)[name + "." + kv.Key] = kv.Value;
        }
    }

    public class dbTab
    {
        public string UID_CODE { get; set; } = "";
        public StreamContext Trans { get; set; }
        public WebPanels Panels { get; private set; }
        public void Create() { Panels = new WebPanels(); }
    }

    public class XOption
    {
        public string UID_CODE { get; set; } = "";
        public StreamContext Trans { get; set; }
    }

    public class XDepend
    {
        public string UID_CODE { get; set; } = "";
        public StreamContext Trans { get; set; }
        public List<VContexts> Depends { get; } = new List<VContexts>();
        public void Process() { }
    }

    public class ZZBTNS
    {
        public string BTNS_CODE { get; set; } = "";
        public string UID_CODE { get; set; } = "";
        public string BTN_CLASS_CODE { get; set; } = "";
        public string VIEW_STAGEU_CODE { get; set; } = "";
        public string DATA_STATUS_CODE { get; set; } = "";
        public StreamContext Trans { get; set; }
        public WebBTNS BTNS { get; private set; }
        public void Process() { }
    }

    public class dbToolbar
    {
        public string BTNS_CODE { get; set; } = "";
        public string UID_CODE { get; set; } = "";
        public string DATA_STATUS_CODE { get; set; } = "";
        public StreamContext Trans { get; set; }
        public WebBTNS XWebBTNS { get; } = new WebBTNS();

        public void Process()
        {
            if (BTNS_CODE.Split(';').Contains("BASIC"))
                XWebBTNS.AddRange(new[] { "FIRST", "PREV", "NEXT", "LAST", "ADDNEW", "UPDATE", "DELETE", "DEFAULT", "CANCEL" });
        }
    }

    public class XForm
    {
        internal readonly List<AComponent> Objects = new List<AComponent>();
        internal readonly List<AComponent> AuthObjects = new List<AComponent>();
        public string UID_CODE { get; set; } = "";
        public string DbName { get; set; } = "";
        public void AddObject(AComponent component) { Objects.Add(component); }
        public void AuthObject(AComponent component) { AuthObjects.Add(component); }
        public void AddXDepend(List<VContexts> depends) { }
    }

    /// <summary>The choice of lookup column.</summary>
    public class WebOption : AComponent
    {
        internal readonly List<KeyValuePair<string, string>> Items = new List<KeyValuePair<string, string>>();
        public string VIEW_STATUS_CODE { get; set; } = "";
        public string VIEW_STAGEU_CODE { get; set; } = "";
        public void Add(string value, string caption) { Items.Add(new KeyValuePair<string, string>(value, caption)); }
    }

    /// <summary>The quick lookup text.</summary>
    public class WebLookup : AComponent
    {
        public WebLookup() { Name = "Txt_Quick_Search"; }
        public string UGET_CODE { get; set; } = "";
        public string DbName { get; set; } = "";
        public StreamContext Trans { get; set; }
        public WebOption XWebOption { get; set; } = new WebOption();
    }

    /// <summary>The list: the first PageSize rows of its query, each a pick that posts PICKUP with its key.</summary>
    public class WebCellsPanel : AComponent
    {
        private readonly List<Action<ZZQLite>> _Clauses = new List<Action<ZZQLite>>();
        private Wxf _Wxf = new Wxf();

        public string ZZMUKI_EDITION { get; set; } = "";
        public string UID_CODE { get; set; } = "";
        public string USQL_CODE { get; set; } = "";
        public string DbName { get; set; } = "";
        public string VIEW_STATUS_CODE { get; set; } = "";
        public string VIEW_STAGEU_CODE { get; set; } = "";
        public string ZZEventArgs { get; set; } = "";
        public string Pointer_Value { get; set; } = "";
        public bool IsRender { get; set; }
        public bool WxfLook_Up { get; set; }
        public int PageSize { get; set; }
        public VContexts VIEW_STATUS { get; set; } = new VContexts();
        public StreamContext Trans { get; set; }

        public void OnInit(HttpContext context) { }
        public void AddSimpleWhereClause(string table, string column, string value) { _Clauses.Add(q => q.AddEquals(table + "." + column, value)); }
        public void AddXWhereClause(string mode, string columns, string text) { _Clauses.Add(q => q.AddXWhereClause(mode, columns, text)); }

        public void Process()
        {
            ZZSQLStatement statement = new ZZSQLStatement { Trans = Trans, UID_CODE = UID_CODE, Restrict = PageSize };
            statement.Process(USQL_CODE);
            ZZQLite query = statement.oZZQLite;
            foreach (Action<ZZQLite> clause in _Clauses) clause(query);
            query.Make();
            Dot.StreamObject.Shared.QueryRows rows = new Dot.StreamObject.Shared.QueryRows(Trans) { CommandText = query.SQLStatement, Top = PageSize };
            rows.Open();
            _Wxf = new Wxf();
            _Wxf.XDeclareStart();
            foreach (AttributeMapping column in query.AttributeMappings) _Wxf.XDeclare(column);
            ZZCOLUMN key = new ZZCOLUMN { Trans = Trans };
            for (; !rows.EOF; rows.MoveNext())
            {
                _Wxf.AddNew();
                List<string> pk = new List<string>();
                for (int i = 0; i < query.AttributeMappings.Count; i++)
                {
                    AttributeMapping column = query.AttributeMappings[i];
                    _Wxf[column.Name] = rows[i];
                    key.getDefault(column.TableName, column.ColumnName);
                    if (key.PK_COLUMN_BIT) pk.Add(ZZGeneral.Base64Encoder(column.ColumnName + "=" + rows[i]));
                }
                _Wxf.PK_DATA = string.Join("|", pk);
                _Wxf.Update();
            }
            rows.Close();
        }

        internal void Render(HtmlTextWriter w)
        {
            w.Write("<table class=\"list\" border=\"1\"><tr><th></th>");
            foreach (string column in _Wxf.Columns) w.Write("<th>" + Window.Html(column) + "</th>");
            w.Write("</tr>");
            foreach (Dictionary<string, object> row in _Wxf.Rows)
            {
                string pk = (string)row["PK_DATA"];
                w.Write(pk == Pointer_Value ? "<tr class=\"current\" style=\"font-weight:bold\">" : "<tr>");
                w.Write("<td><button type=\"submit\" formaction=\"?ZZEventArgs=PICKUP&amp;ZZEventOpts=" + Window.Html(HttpUtility.UrlEncode(pk)) + "\">"
                    + (pk == Pointer_Value ? "&#9654;" : "pick") + "</button></td>");
                foreach (string column in _Wxf.Columns) w.Write("<td>" + Window.Html(Convert.ToString(row[column], System.Globalization.CultureInfo.InvariantCulture)) + "</td>");
                w.Write("</tr>");
            }
            w.Write("</table>");
        }
    }

    /// <summary>Carries a request's fields into the screen's components and writes them back as one HTML form.</summary>
    public class Window
    {
        private WebPanels _Panels = new WebPanels();
        private WebLookup _Lookup;
        private XForm _Form = new XForm();
        private WebCellsPanel _List;
        private WebBTNS _Buttons = new WebBTNS();
        private string _Path = "";

        public StreamContext Trans { get; set; }
        public string ZZLiveBlock { get; set; } = "";
        public string LOGON_LANG { get; set; } = "";
        public string DbName { get; set; } = "";
        public string UID_CODE { get; set; } = "";
        public string Template { get; set; } = "";
        public string VIEW_STATUS_CODE { get; set; } = "";
        public string VIEW_STAGEU_CODE { get; set; } = "";
        public XStatus WindowsStatus { get; set; } = new XStatus();
        public List<LogisticException> Exceptions { get; set; } = new List<LogisticException>();

        public void AddPanels(WebPanels panels) { _Panels = panels; }
        public void AddLookUp(WebLookup lookup) { _Lookup = lookup; }
        public void AddWebForm(XForm form) { _Form = form; }
        public void AddWxfPanel(WebCellsPanel list) { _List = list; }
        public void AddToolBar(WebBTNS buttons) { _Buttons = buttons; }

        internal static string Html(string text) { return HttpUtility.HtmlEncode(text ?? ""); }

        private static void Hidden(HtmlTextWriter w, string name, string value)
        {
            w.Write("<input type=\"hidden\" name=\"" + Html(name) + "\" value=\"" + Html(value) + "\">");
        }

        public void OnInit(HttpContext context)
        {
            _Path = context.Request.Path;
            foreach (AComponent component in _Form.Objects.Where(c => !(c is WebCaption))) component.Text = ZZGeneral.Field(context, component.Name);
            if (_Lookup != null)
            {
                _Lookup.Text = ZZGeneral.Field(context, _Lookup.Name);
                _Lookup.XWebOption.Text = ZZGeneral.Field(context, _Lookup.XWebOption.Name);
            }
            foreach (string field in context.Request.QueryString.AllKeys.Concat(context.Request.Form.AllKeys))
            {
                string[] parts = (field ?? "").Split(new[] { '.' }, 3);
                if (parts.Length == 3 && parts[0] == "PNL") _Panels[parts[1], parts[2]] = ZZGeneral.Field(context, field);
            }
        }

        public void Render(HtmlTextWriter w)
        {
            w.Write("<!DOCTYPE html><html><head><meta charset=\"utf-8\"><title>" + Html(UID_CODE) + "</title></head><body>");
            w.Write("<form method=\"post\" action=\"" + Html(_Path) + "\">");
            WindowsStatus["IsPostBack"] = "Y";
            foreach (KeyValuePair<string, string> kv in WindowsStatus.Where(kv => kv.Key != "ZZEventArgs" && kv.Key != "ZZEventOpts")) Hidden(w, kv.Key, kv.Value);
            foreach (KeyValuePair<string, VContexts> panel in _Panels.Panels)
                foreach (KeyValuePair<string, string> kv in panel.Value) Hidden(w, "PNL." + panel.Key + "." + kv.Key, kv.Value);
            List<AComponent> components = _Form.Objects.OrderBy(c => c.Index).Concat(_Form.AuthObjects).ToList();
            foreach (AComponent c in components.Where(c => c.STATUS_CODE == "HIDDEN")) Hidden(w, c.Name, c.Text);
            w.Write("<table class=\"form\">");
            foreach (AComponent c in components.Where(c => c.STATUS_CODE != "HIDDEN"))
            {
                if (c is WebCaption) w.Write("<tr><th>" + Html(c.Caption) + "</th><td id=\"" + Html(c.Name) + "\">" + Html(c.Text) + "</td></tr>");
                else w.Write("<tr><th><label for=\"" + Html(c.Name) + "\">" + Html(c.Caption) + "</label></th><td><input id=\"" + Html(c.Name) + "\" name=\"" + Html(c.Name)
                    + "\" value=\"" + Html(c.Text) + "\"" + (c.STATUS_CODE == "" ? " readonly" : "") + "></td></tr>");
            }
            w.Write("</table><ul class=\"exceptions\">");
            foreach (LogisticException e in Exceptions) w.Write("<li>" + Html(e.Name + ": " + e.Logistic + " " + e.Refx) + "</li>");
            w.Write("</ul><p class=\"toolbar\">");
            foreach (string button in _Buttons) w.Write("<button type=\"submit\" name=\"ZZEventArgs\" value=\"" + Html(button) + "\">" + Html(button) + "</button> ");
            w.Write("</p>");
            if (_Lookup != null)
            {
                WebOption option = _Lookup.XWebOption;
                w.Write("<p class=\"lookup\"><input name=\"" + Html(_Lookup.Name) + "\" value=\"" + Html(_Lookup.Text) + "\"> ");
                if (option.STATUS_CODE == "HIDDEN") Hidden(w, option.Name, option.Text != "" ? option.Text : option.Items.Select(i => i.Key).FirstOrDefault());
                else
                {
                    w.Write("<select name=\"" + Html(option.Name) + "\">");
                    foreach (KeyValuePair<string, string> item in option.Items)
                        w.Write("<option value=\"" + Html(item.Key) + "\"" + (item.Key == option.Text ? " selected" : "") + ">" + Html(item.Value) + "</option>");
                    w.Write("</select>");
                }
                w.Write(" <button type=\"submit\" name=\"ZZEventArgs\" value=\"LOOKUP\">LOOKUP</button></p>");
            }
            if (_List != null) _List.Render(w);
            w.Write("</form></body></html>");
        }
    }
}
