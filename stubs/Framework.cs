// Stand-in for the framework's general helpers (Ixlelin.Framework, Ixlelin.Framework.Util),
// written for this screen only. See ../shared/FRAMEWORK.md and README.md.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Hosting;
using Dot.StreamObject;

namespace Ixlelin.Framework
{
    /// <summary>Named text values; a missing name reads as "".</summary>
    public class VContexts : Dictionary<string, string>
    {
        public VContexts() : base(StringComparer.OrdinalIgnoreCase) { }

        public new string this[string name]
        {
            get { string value; return name != null && TryGetValue(name, out value) ? value ?? "" : ""; }
            set { base[name] = value ?? ""; }
        }
        public string getValue(string name) { return this[name]; }
        public int getInteger(string name)
        {
            int value;
            return int.TryParse(this[name], NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : 0;
        }
        public bool getBoolean(string name)
        {
            string value = this[name].Trim().ToUpperInvariant();
            return value == "YES" || value == "TRUE";
        }
    }

    public class XEventArgs
    {
        public int Top { get; set; }
        public VContexts Data { get; } = new VContexts();
        public string UDEF_CODE { get; set; } = "";
        public string Events { get; set; } = "";
        public string STATUS_CODE { get; set; } = "";
        public string Sender { get; set; } = "";
    }

    public static class ZZTrace
    {
        public static bool IXLELIN_DEBUG_LOG;

        public static void Debug(string file, string message)
        {
            if (IXLELIN_DEBUG_LOG) Console.Error.WriteLine("DEBUG " + file + " " + message);
        }
        public static void Error(string file, object error) { Console.Error.WriteLine("ERROR " + file + " " + error); }
    }

    /// <summary>The signed-in sessions, by live block.</summary>
    public class XLiveManagement
    {
        private static readonly XLiveManagement _Instance = new XLiveManagement();
        public static XLiveManagement getInstance() { return _Instance; }

        public string DbName { get; set; } = "";

        public VContexts this[string block]
        {
            get
            {
                return new StreamContext(DbName).Query("SELECT logon_id, logon_lang FROM zz_live_block WHERE live_block = @p0", block)
                    .FirstOrDefault() ?? new VContexts();
            }
        }
    }

    /// <summary>Splits "name=value" parts; with DecodeBase64 each part is Base64-decoded first.</summary>
    public class Spliter : VContexts
    {
        private readonly string _Text;
        public Spliter(string text) { _Text = text ?? ""; }

        public char Separator { get; set; } = '|';
        public char Separatorb { get; set; } = '=';
        public bool DecodeBase64 { get; set; }

        public void Split()
        {
            foreach (string part in _Text.Split(Separator).Where(p => p != ""))
            {
                string pair = DecodeBase64 ? Encoding.UTF8.GetString(Convert.FromBase64String(part)) : part;
                int at = pair.IndexOf(Separatorb);
                if (at >= 0) this[pair.Substring(0, at)] = pair.Substring(at + 1);
            }
        }
    }
}

namespace Ixlelin.Framework.Util
{
    public static class ZZGeneral
    {
        // Outside a web host Mono's System.Web leaves ConfigurationManager empty, so there the
        // application's config file (App.config for tests) is read directly.
        private static readonly Lazy<Configuration> _File = new Lazy<Configuration>(() => ConfigurationManager.OpenMappedExeConfiguration(
            new ExeConfigurationFileMap { ExeConfigFilename = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile }, ConfigurationUserLevel.None));

        public static string DbName()
        {
            return (HostingEnvironment.IsHosted ? ConfigurationManager.AppSettings["DbName"] : _File.Value.AppSettings.Settings["DbName"]?.Value) ?? "";
        }

        internal static string ConnectionString(string name)
        {
            return (HostingEnvironment.IsHosted ? ConfigurationManager.ConnectionStrings[name] : _File.Value.ConnectionStrings.ConnectionStrings[name]).ConnectionString;
        }

        public static string Base64Encoder(string text) { return Convert.ToBase64String(Encoding.UTF8.GetBytes(text ?? "")); }

        /// <summary>A field of the current request, else "".</summary>
        public static string XRequest(string name) { return Field(HttpContext.Current, name); }

        internal static string Field(HttpContext context, string name)
        {
            return context == null ? "" : context.Request.QueryString[name] ?? context.Request.Form[name] ?? "";
        }
    }

    public class XConvert
    {
        public string ZZLiveBlock { get; set; } = "";
        public StreamContext Trans { get; set; }

        public string ToString(string value) { return value ?? ""; }
        public string ToString(decimal value) { return value.ToString(CultureInfo.InvariantCulture); }
        public decimal ToDecimal(string value)
        {
            decimal result;
            return decimal.TryParse(value, NumberStyles.Number, CultureInfo.InvariantCulture, out result) ? result : 0;
        }
        public string ToDateTimeString(DateTime value)
        {
            return value == DateTime.MinValue ? "" : value.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture);
        }
    }
}
