using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.UI;
using Dot.StreamObject;
using Ixlelin.Framework.Util;
using Ixlelin.UserPanel;
using Npgsql;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Resets the database before each test: user U1 holds every right and security code A, U2 holds
/// ACCESS only, U3 nothing. Order SO0001 has lines D001 to D003 (code A) and D004 (code B);
/// order SO0002 has D005.
/// </summary>
public abstract class Fixture : IDisposable
{
    private readonly List<StreamContext> _Contexts = new List<StreamContext>();

    protected Fixture()
    {
        Exec(@"TRUNCATE sormitm, zz_live_block, zz_docs_permission, zz_data_permission, zz_setting, zz_default, zz_cdf, zz_caption, zz_hdkey;
            INSERT INTO zz_live_block VALUES ('LB1', 'U1', 'en'), ('LB2', 'U2', 'en');
            INSERT INTO zz_docs_permission VALUES ('UID02803C', 'U1', 'ACCESS'), ('UID02803C', 'U1', 'ADDNEW'), ('UID02803C', 'U1', 'UPDATE'),
                ('UID02803C', 'U1', 'DELETE'), ('UID02803C', 'U1', 'SECURITY_CODE'), ('UID02803C', 'U2', 'ACCESS');
            INSERT INTO zz_data_permission (logon_id, table_name, security_code1, security_right) VALUES ('U1', 'SORMITM', 'A', 7);
            INSERT INTO sormitm (so_no, so_dmi, mitem_name01, mitem_name02, mitem_amt, zsecurity_code1) VALUES
                ('SO0001', 'D001', 'Freight', 'Air', 10, 'A'), ('SO0001', 'D002', 'Insurance', '', 20, 'A'),
                ('SO0001', 'D003', 'Packing', 'Box', 30, 'A'), ('SO0001', 'D004', 'Secret', '', 40, 'B'),
                ('SO0002', 'D005', 'Freight', '', 50, 'A')");
    }

    public void Dispose()
    {
        foreach (StreamContext context in _Contexts) context.Close();
        HttpContext.Current = null;
    }

    protected static object Exec(string sql, params object[] values)
    {
        using (NpgsqlConnection connection = new NpgsqlConnection(ZZGeneral.ConnectionString(ZZGeneral.DbName())))
        {
            connection.Open();
            NpgsqlCommand command = new NpgsqlCommand(sql, connection);
            for (int i = 0; i < values.Length; i++) command.Parameters.AddWithValue("p" + i, values[i]);
            return command.ExecuteScalar();
        }
    }

    /// <summary>The business layer as UID02803CUI.Process sets it up.</summary>
    protected UID02803CM Logic(string user = "U1")
    {
        UID02803CM logic = new UID02803CM();
        logic.Trans = new StreamContext(ZZGeneral.DbName());
        logic.Trans.Writeable = true;
        _Contexts.Add(logic.Trans);
        logic.ZZLiveBlock = "LB1";
        logic.ZZLOGON_ID = user;
        logic.Initialize();
        return logic;
    }

    /// <summary>One request to the page as the host makes it; the fields travel in the query string.</summary>
    protected static string Page(string query)
    {
        StringWriter output = new StringWriter();
        HttpContext.Current = new HttpContext(new HttpRequest("UID02803C.ashx", "http://localhost/UID02803C.ashx", query), new HttpResponse(output));
        UID02803CUI page = new UID02803CUI();
        page.OnInit(HttpContext.Current);
        page.Process();
        page.Render(new HtmlTextWriter(output));
        return output.ToString();
    }

    protected static string Open(string more = "", string block = "LB1")
    {
        return Page("ZZLiveBlock=" + block + "&PNL.UID02803A.XSO_NO=SO0001" + more);
    }

    /// <summary>Posts the form of a page back with one of its buttons, as a browser does.</summary>
    protected static string Post(string html, string button, params string[] fields)
    {
        Dictionary<string, string> form = Regex.Matches(html, "<input [^>]*name=\"([^\"]*)\" value=\"([^\"]*)\"").Cast<Match>()
            .ToDictionary(m => HttpUtility.HtmlDecode(m.Groups[1].Value), m => HttpUtility.HtmlDecode(m.Groups[2].Value));
        form["ZZEventArgs"] = button;
        for (int i = 0; i < fields.Length; i += 2) form[fields[i]] = fields[i + 1];
        return Page(string.Join("&", form.Select(f => HttpUtility.UrlEncode(f.Key) + "=" + HttpUtility.UrlEncode(f.Value))));
    }

    protected static string Field(string html, string name)
    {
        return HttpUtility.HtmlDecode(Regex.Match(html, "name=\"" + Regex.Escape(name) + "\" value=\"([^\"]*)\"").Groups[1].Value);
    }

    /// <summary>The SO_DMI of each row of the list, in order.</summary>
    protected static string[] ListRows(string html)
    {
        return Regex.Matches(html, "</button></td><td>[^<]*</td><td>([^<]*)</td>").Cast<Match>().Select(m => m.Groups[1].Value).ToArray();
    }
}
