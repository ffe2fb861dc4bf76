/*
 * Builds and renders a web screen for one SORMITM record: a form of fixed and custom fields, a
 * lookup bar, toolbars and a 15-row list panel. OnInit reads the request status, finds the
 * database, the live session block, the logon user and the language, and opens one StreamContext
 * that every helper shares. It then builds the panels, lookup options, form controls and list
 * panel and registers each with oWindow, then calls oWindow.OnInit. setValue copies control text
 * into the entity and getValue copies entity values back into the controls and the shared panels.
 * Render needs OnInit first, since it uses Trans, the window and the list panel; it builds the
 * button sets, filters the list and writes the window.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using Dot.StreamObject;
using Ixlelin.Framework;
using Ixlelin.Framework.UI;
using Ixlelin.Framework.Business;
using Ixlelin.Framework.Util;

namespace Ixlelin.UserPanel
{
	/// <summary>
	/// Screen
	/// UID	:UID02803C
	/// </summary>
	public class UID02803CV
	{
	#region WebSilverlight

		//Main Table : SORMITM
		private global::Ixlelin.Framework.UI.WebTextBox objSORMITM_SO_NO = new global::Ixlelin.Framework.UI.WebTextBox();
		/// <summary>
		/// Registered with status HIDDEN in OnInit; on a first request setValue may take its value
		/// from the request instead of from this control.
		/// </summary>
		private global::Ixlelin.Framework.UI.WebTextBox objSORMITM_SO_DMI = new global::Ixlelin.Framework.UI.WebTextBox();
		private global::Ixlelin.Framework.UI.WebTextBox objSORMITM_MITEM_NAME01 = new global::Ixlelin.Framework.UI.WebTextBox();
		private global::Ixlelin.Framework.UI.WebTextBox objSORMITM_MITEM_NAME02 = new global::Ixlelin.Framework.UI.WebTextBox();
		/// <summary>
		/// setValue reads this box through ToDecimal, and OnInit sets a length of 18 with 2 decimal
		/// places.
		/// </summary>
		private global::Ixlelin.Framework.UI.WebFloatBox objSORMITM_MITEM_AMT = new global::Ixlelin.Framework.UI.WebFloatBox();
		/// <summary>
		/// The security and audit captions below are written only by getValue and read back by
		/// nothing. They join the form only when the SECURITY_CODE access check in OnInit passes.
		/// </summary>
		private global::Ixlelin.Framework.UI.WebCaption objSORMITM_USECURITY_CODE1 = new global::Ixlelin.Framework.UI.WebCaption();
		private global::Ixlelin.Framework.UI.WebCaption objSORMITM_USECURITY_CODE2 = new global::Ixlelin.Framework.UI.WebCaption();
		private global::Ixlelin.Framework.UI.WebCaption objSORMITM_USECURITY_CODE3 = new global::Ixlelin.Framework.UI.WebCaption();
		private global::Ixlelin.Framework.UI.WebCaption objSORMITM_USECURITY_CODE4 = new global::Ixlelin.Framework.UI.WebCaption();
		private global::Ixlelin.Framework.UI.WebCaption objSORMITM_USECURITY_CODE5 = new global::Ixlelin.Framework.UI.WebCaption();
		private global::Ixlelin.Framework.UI.WebCaption objSORMITM_USECURITY_CODE6 = new global::Ixlelin.Framework.UI.WebCaption();
		private global::Ixlelin.Framework.UI.WebCaption objSORMITM_UZADD_DATE = new global::Ixlelin.Framework.UI.WebCaption();
		private global::Ixlelin.Framework.UI.WebCaption objSORMITM_UZADD_USER = new global::Ixlelin.Framework.UI.WebCaption();
		private global::Ixlelin.Framework.UI.WebCaption objSORMITM_UZCHG_DATE = new global::Ixlelin.Framework.UI.WebCaption();
		private global::Ixlelin.Framework.UI.WebCaption objSORMITM_UZCHG_USER = new global::Ixlelin.Framework.UI.WebCaption();
		private global::Ixlelin.Framework.UI.WebCaption objSORMITM_USECURITY_RIGHT = new global::Ixlelin.Framework.UI.WebCaption();
		private global::Ixlelin.Framework.UI.WebCaption objSORMITM_USTAGE_CODE = new global::Ixlelin.Framework.UI.WebCaption();
		/// <summary>
		/// Set up in OnInit as a hidden box with Index 102002, so it sits just after SO_NO
		/// (102000). setValue and getValue never touch it.
		/// </summary>
		private global::Ixlelin.Framework.UI.WebHideBox objDATA_VFS_UXDIR_CODE = new global::Ixlelin.Framework.UI.WebHideBox();
		/// <summary>
		/// OnInit gives this caption the fixed text "UID02803C" and adds it to the form even when
		/// the access check fails.
		/// </summary>
		private global::Ixlelin.Framework.UI.WebCaption objSORMITM_XUID_CODE = new global::Ixlelin.Framework.UI.WebCaption();

		//Optional Fields
		private List<global::Ixlelin.Framework.Business.AComponent> _ZZCDFElect = new List<global::Ixlelin.Framework.Business.AComponent>();
		/// <summary>
		/// Copies the user's input from the form controls into the entity. Only SO_NO, SO_DMI, the
		/// two names and the amount travel this way, while the security and audit values do not.
		/// </summary>
		public void setValue()
		{
			_UID02803CEntity.SO_NO = _Convert.ToString(objSORMITM_SO_NO.Text);
			_UID02803CEntity.SO_DMI = _Convert.ToString(objSORMITM_SO_DMI.Text);
			// กรณีที่เป็น IsPostBack แล้ว Not _STATUS_DATA ให้เอากลับไปค่าเดิม 
			if (_STATUS_DATA["IsPostBack"] == "")
			{
				// An empty IsPostBack status marks a first request. There a non-empty
				// lnk_SORMITM_SO_DMI request value replaces what the hidden control held. On a
				// postback the control's own value stands.
				if (ZZGeneral.XRequest("lnk_SORMITM_SO_DMI") != "") { _UID02803CEntity.SO_DMI = ZZGeneral.XRequest("lnk_SORMITM_SO_DMI"); }
			}
			_UID02803CEntity.MITEM_NAME01 = _Convert.ToString(objSORMITM_MITEM_NAME01.Text);
			_UID02803CEntity.MITEM_NAME02 = _Convert.ToString(objSORMITM_MITEM_NAME02.Text);
			// The amount is the only field converted to a number; the others pass through
			// _Convert.ToString.
			_UID02803CEntity.MITEM_AMT = _Convert.ToDecimal(objSORMITM_MITEM_AMT.Text);
		}
		/// <summary>
		/// Reverse of setValue. It fills the controls from the entity and also stores SO_DMI in the
		/// shared panels under UID02803C/XSO_DMI. Because OnInit replaces objWebPanels with the
		/// dbTab panels, that panel value reaches the window only when getValue runs after OnInit.
		/// </summary>
		public void getValue()
		{
			objWebPanels["UID02803C", "XSO_DMI"] = _Convert.ToString(_UID02803CEntity.SO_DMI);
			objSORMITM_SO_NO.Text = _Convert.ToString(_UID02803CEntity.SO_NO);
			objSORMITM_SO_DMI.Text = _Convert.ToString(_UID02803CEntity.SO_DMI);
			objSORMITM_MITEM_NAME01.Text = _Convert.ToString(_UID02803CEntity.MITEM_NAME01);
			objSORMITM_MITEM_NAME02.Text = _Convert.ToString(_UID02803CEntity.MITEM_NAME02);
			objSORMITM_MITEM_AMT.Text = _Convert.ToString(_UID02803CEntity.MITEM_AMT);
			// The security and audit values are assigned as they stand, without _Convert.
			objSORMITM_USECURITY_CODE1.Text = _UID02803CEntity.USECURITY_CODE1;
			objSORMITM_USECURITY_CODE2.Text = _UID02803CEntity.USECURITY_CODE2;
			objSORMITM_USECURITY_CODE3.Text = _UID02803CEntity.USECURITY_CODE3;
			objSORMITM_USECURITY_CODE4.Text = _UID02803CEntity.USECURITY_CODE4;
			objSORMITM_USECURITY_CODE5.Text = _UID02803CEntity.USECURITY_CODE5;
			objSORMITM_USECURITY_CODE6.Text = _UID02803CEntity.USECURITY_CODE6;
			objSORMITM_USECURITY_RIGHT.Text = _UID02803CEntity.USECURITY_RIGHT.ToString();
			objSORMITM_UZADD_DATE.Text = _UID02803CEntity.UZADD_DATE;
			objSORMITM_UZADD_USER.Text = _UID02803CEntity.UZADD_USER;
			objSORMITM_UZCHG_DATE.Text = _UID02803CEntity.UZCHG_DATE;
			objSORMITM_UZCHG_USER.Text = _UID02803CEntity.UZCHG_USER;
		}
	#endregion

	#region Define
		/// <summary>
		/// Tag passed to ZZTrace so this screen's trace lines can be told apart.
		/// </summary>
		private const string ZFILE_NAME = "UID02803CV";

		//IXLELIN_EDITION { ONE / MIN / ENT }
		private const string IXLELIN_EDITION = "MIN";
		/// <summary>
		/// Null until OnInit builds it and hands it to oWindow.
		/// </summary>
		private XForm oXForm;
		private string _ATVT_CODE = "";
		/// <summary>
		/// Key used for captions, panels, permissions, options and buttons. OnInit sets it again to
		/// the same value.
		/// </summary>
		private string UID_CODE = "UID02803C";
		private string _DbName = "";
		/// <summary>
		/// Only the DATA_STATUS_CODE property exposes this. Render takes its data status from the
		/// entity instead.
		/// </summary>
		private string _DATA_STATUS_CODE = "NONE";
		private ZZCaptions _Captions = new ZZCaptions();

		private string _LOGON_LANG = "";	// รหัสภาษา

		/// <summary>
		/// Names the session block in XLiveManagement from which OnInit reads the logon ID and the
		/// fallback language.
		/// </summary>
		private string _ZZLiveBlock = "";	//Live Blocks
		private string _ZZEventOpts = "";	//Option
		private string _ZZVIEW_STATUS_CODE = "";
		private string _ZZVIEW_STAGEU_CODE = "";
		private string _ZZEventStatus = "";
		private string _ZZEventStage = "";
		private string _ZZEventArgs = "";
		/// <summary>
		/// Filled from the live block in OnInit and used for the SECURITY_CODE access check.
		/// </summary>
		private string _ZZLOGON_ID = "";	//Login User

		/// <summary>
		/// OnInit replaces this initial instance with the panels built by dbTab, and getValue and
		/// Render then use those.
		/// </summary>
		private WebPanels objWebPanels = new WebPanels();
		private XEventArgs objXEventArgs = new XEventArgs();
		/// <summary>
		/// Decides whether the security and audit captions join the form.
		/// </summary>
		private ZZDocsPermission _DocsPermission = new ZZDocsPermission();

		/// <summary>
		/// Request-level key/value status. OnInit loads it from the HttpContext and overrides two
		/// keys, and Render writes the view status and stage back before giving it to oWindow.
		/// </summary>
		private XStatus _STATUS_DATA = new XStatus();
		/// <summary>
		/// Its Text is the search value, exposed as ZZLookup.
		/// </summary>
		private WebLookup _WebLookup = new WebLookup();
		/// <summary>
		/// Its Text is the chosen search column, exposed as ZZWebOption.
		/// </summary>
		private WebOption _WebOption = new WebOption();
		private Window oWindow = new Window();

		/// <summary>
		/// Render replaces this with the toolbar's buttons before adding them to the window.
		/// </summary>
		private WebBTNS objWebBTNS = new WebBTNS();
		/// <summary>
		/// List panel for the records. OnInit configures it and Render adds its filters and
		/// processes it.
		/// </summary>
		private WebCellsPanel _WebCellsPanel = new WebCellsPanel();

		//General DataMart
		public List<LogisticException> Exceptions = new List<LogisticException>();
		/// <summary>
		/// Record shared by setValue, getValue and Render. The Entity property can swap it.
		/// </summary>
		private UID02803CE _UID02803CEntity = new UID02803CE();
		/// <summary>
		/// OnInit gives it the live block and the shared Trans.
		/// </summary>
		private XConvert _Convert = new XConvert();
		/// <summary>
		/// Null until OnInit, and Render passes it to every helper it builds.
		/// </summary>
		private StreamContext Trans;
	#endregion

	#region Constructor

	#endregion

	#region Implements Function
		//--------------------------- XSLT Interface
		public	void OnInit(System.Web.HttpContext objHttpContext)
		{
			// The steps below run in a fixed order: status, session and language first, then the
			// shared Trans and captions, then panels, lookup, form controls, dependencies and the
			// list panel, and oWindow.OnInit last.
			this.UID_CODE = "UID02803C";	

			// DbName must be set before the StreamContext is created below. Every helper
			// receives that same Trans.
			this.DbName = ZZGeneral.DbName();

			//SET General XStatus Parameter
			this._STATUS_DATA.OnInit(objHttpContext);

			//OverRide _STATUS_DATA Arguments

			_STATUS_DATA["ZZXUID_CODE"] = this.UID_CODE;
			// The list panel below is given the same query code.
			_STATUS_DATA["ZZUSQL_CODE"] = "QID02803C";

			// Status values are copied into properties here. Render later uses the view status,
			// stage and event arguments.
			this.ZZEventOpts = _STATUS_DATA["ZZEventOpts"];
			this.ZZLiveBlock = _STATUS_DATA["ZZLiveBlock"];
			this.LOGON_LANG = _STATUS_DATA["LOGON_LANG"];
			this.ZZEventStatus = _STATUS_DATA["ZZEventStatus"];
			this.ZZEventStage = _STATUS_DATA["ZZEventStage"];
			this.ZZEventArgs = _STATUS_DATA["ZZEventArgs"];
			this.ZZVIEW_STATUS_CODE = _STATUS_DATA["ZZVIEW_STATUS_CODE"];
			this.ZZVIEW_STAGEU_CODE = _STATUS_DATA["ZZVIEW_STAGEU_CODE"];
			// Created only after DbName is known, and every later helper gets this one instance.
			Trans = new StreamContext(DbName);
			ZZTrace.Debug(ZFILE_NAME, "...123456...---"+this.ZZLiveBlock);
			XLiveManagement ZZLive = XLiveManagement.getInstance();
			ZZLive.DbName = DbName;
			// The logon ID comes from the session block named by ZZLiveBlock, not from the request
			// status.
			ZZLOGON_ID = ZZLive[ZZLiveBlock].getValue("LOGON_ID");

			// The request's language wins. The session's language is used only when the status
			// gave none.
			if (this.LOGON_LANG == "")
			{
				this.LOGON_LANG = ZZLive[ZZLiveBlock].getValue("LOGON_LANG");
			}

			_Convert.ZZLiveBlock = this.ZZLiveBlock;
			_Convert.Trans = Trans;

			// A fresh captions object replaces the field's initial one. It gets the database name
			// before LoadCaption runs, and every Caption call below depends on that load.
			_Captions = new ZZCaptions();
			_Captions.DbName = DbName;

			_DocsPermission.Trans = Trans;

			// * Create Panel
			dbTab _dbTab = new global::Ixlelin.Framework.UI.dbTab();
			// dbTab builds the screen's panels from the UID code through the shared Trans, and
			// those panels become objWebPanels.
			_dbTab.UID_CODE = this.UID_CODE;
			_dbTab.Trans = Trans;
			_dbTab.Create();
			//----
			objWebPanels = _dbTab.Panels;
			// The window receives the panels before the lookup, form and list panel are added.
			oWindow.AddPanels(objWebPanels);
			oWindow.Trans = Trans;
			oWindow.ZZLiveBlock = ZZLiveBlock;
			oWindow.LOGON_LANG = LOGON_LANG;

			// * Create Setting 
			ZZSetting ZzSetting = new ZZSetting();
			// Setting reader used once below, for ZZLOOKUP_ANY_COLUMN.
			ZzSetting.Trans = Trans;
			//--
			_Captions.LoadCaption();	//กำหนดค่า Captions เป็นภาษาที่ถูกต้อง

			// Start in VIEW. When the any-column setting is on, the status and stage change to
			// HIDDEN.
			_WebOption.Name = "Txt_Quick_Field";
			_WebOption.STATUS_CODE = "VIEW";
			_WebOption.VIEW_STATUS_CODE = "VIEW";

			// The default "YES" turns the option on when no setting is stored. It then becomes the
			// first entry in the column list.
			bool ZZLOOKUP_ANY_COLUMN = ZzSetting.getBoolean("ZZLOOKUP_ANY_COLUMN", "YES");
			if (ZZLOOKUP_ANY_COLUMN)
			{
				_WebOption.Add("ZZLOOKUP_ANY_COLUMN", _Captions.Caption(UID_CODE, "lbl_ZZLOOKUP_ANY_COLUMN"));
				_WebOption.STATUS_CODE = "HIDDEN";
				_WebOption.VIEW_STAGEU_CODE = "HIDDEN";
			}
			// Option values use the table.column form, and Render passes the chosen value straight
			// into the list filter.
			_WebOption.Add("SORMITM.SO_NO", _Captions.Caption(UID_CODE, "lbl_SO_NO"));
			_WebOption.Add("SORMITM.SO_DMI", _Captions.Caption(UID_CODE, "lbl_SO_DMI"));
			_WebOption.Add("SORMITM.MITEM_NAME01", _Captions.Caption(UID_CODE, "lbl_MITEM_NAME01"));
			_WebOption.Add("SORMITM.MITEM_NAME02", _Captions.Caption(UID_CODE, "lbl_MITEM_NAME02"));

			// The lookup runs its own query code, separate from the list panel's query.
			_WebLookup.UGET_CODE = "QDD02803C";
			_WebLookup.Trans = Trans;
			_WebLookup.DbName = DbName;

			_WebLookup.XWebOption = _WebOption;
			// The lookup carries the option list, so the column choice and the search text travel
			// together.
			oWindow.AddLookUp(_WebLookup);
			

			// Create Option
			XOption ZZOption = new XOption();
			ZZOption.UID_CODE = this.UID_CODE;
			ZZOption.Trans = Trans;

			// Create Depend
			XDepend ZZDepends = new XDepend();
			// Filled later by Process, just before the form goes to the window.
			ZZDepends.UID_CODE = this.UID_CODE;
			ZZDepends.Trans = Trans;

			// create ZZCDF
			ZZCDF ZzCDF = new ZZCDF();
			// Processed after the fixed controls are added, and its rows produce the custom field
			// controls.
			ZzCDF.UID_CODE = this.UID_CODE;
			ZzCDF.Trans = Trans;
		
			// * Create MainTable Object
			this.oXForm = new XForm();
			// Form for the main table. Controls are placed by Index: fixed fields use 102000 to
			// 106000, and custom fields take their ORDINAL.
			oXForm.UID_CODE = UID_CODE;
			oXForm.DbName = DbName;
			//SORMITM_SO_NO
			this.objSORMITM_SO_NO.Name = "Txt_SORMITM_SO_NO";
			// SO_NO has an empty STATUS_CODE, while the editable fields below list ADDNEW,UPDATE.
			this.objSORMITM_SO_NO.OnBlurEvents = "";
			this.objSORMITM_SO_NO.Length = 12;
			this.objSORMITM_SO_NO.Height = 0;
			this.objSORMITM_SO_NO.Decimal_Point = 0;
			this.objSORMITM_SO_NO.STATUS_CODE = "";
			this.objSORMITM_SO_NO.Compulsory = false;
			this.objSORMITM_SO_NO.Caption = _Captions.Caption(UID_CODE, "lbl_SO_NO");
			this.objSORMITM_SO_NO.COLSPAN = 1;
			this.objSORMITM_SO_NO.ROWSPAN = 1;
			this.objSORMITM_SO_NO.Index = 102000;
			this.objSORMITM_SO_NO.NEW_LINE = true;
			this.objSORMITM_SO_NO.NEW_CELL = true;
			this.objSORMITM_SO_NO.LINE_REVEAL = false;
			oXForm.AddObject(objSORMITM_SO_NO);

			//SORMITM_SO_DMI
			this.objSORMITM_SO_DMI.Name = "Txt_SORMITM_SO_DMI";
			this.objSORMITM_SO_DMI.OnBlurEvents = "";
			this.objSORMITM_SO_DMI.Length = 15;
			this.objSORMITM_SO_DMI.Height = 0;
			this.objSORMITM_SO_DMI.Decimal_Point = 0;
			// Kept hidden on the form while still carrying SO_DMI between requests for setValue.
			this.objSORMITM_SO_DMI.STATUS_CODE = "HIDDEN";
			this.objSORMITM_SO_DMI.Compulsory = false;
			this.objSORMITM_SO_DMI.Caption = _Captions.Caption(UID_CODE, "lbl_SO_DMI");
			this.objSORMITM_SO_DMI.COLSPAN = 1;
			this.objSORMITM_SO_DMI.ROWSPAN = 1;
			this.objSORMITM_SO_DMI.Index = 103000;
			this.objSORMITM_SO_DMI.NEW_LINE = true;
			this.objSORMITM_SO_DMI.NEW_CELL = true;
			this.objSORMITM_SO_DMI.LINE_REVEAL = false;
			oXForm.AddObject(objSORMITM_SO_DMI);

			//SORMITM_MITEM_NAME01
			this.objSORMITM_MITEM_NAME01.Name = "Txt_SORMITM_MITEM_NAME01";
			this.objSORMITM_MITEM_NAME01.OnBlurEvents = "";
			this.objSORMITM_MITEM_NAME01.Length = 30;
			this.objSORMITM_MITEM_NAME01.Height = 0;
			this.objSORMITM_MITEM_NAME01.Decimal_Point = 0;
			this.objSORMITM_MITEM_NAME01.STATUS_CODE = "ADDNEW,UPDATE";
			// The first name is compulsory and the second is not.
			this.objSORMITM_MITEM_NAME01.Compulsory = true;
			this.objSORMITM_MITEM_NAME01.Caption = _Captions.Caption(UID_CODE, "lbl_MITEM_NAME01");
			this.objSORMITM_MITEM_NAME01.COLSPAN = 1;
			this.objSORMITM_MITEM_NAME01.ROWSPAN = 1;
			this.objSORMITM_MITEM_NAME01.Index = 104000;
			this.objSORMITM_MITEM_NAME01.NEW_LINE = true;
			this.objSORMITM_MITEM_NAME01.NEW_CELL = true;
			this.objSORMITM_MITEM_NAME01.LINE_REVEAL = false;
			oXForm.AddObject(objSORMITM_MITEM_NAME01);

			//SORMITM_MITEM_NAME02
			this.objSORMITM_MITEM_NAME02.Name = "Txt_SORMITM_MITEM_NAME02";
			this.objSORMITM_MITEM_NAME02.OnBlurEvents = "";
			this.objSORMITM_MITEM_NAME02.Length = 30;
			this.objSORMITM_MITEM_NAME02.Height = 0;
			this.objSORMITM_MITEM_NAME02.Decimal_Point = 0;
			this.objSORMITM_MITEM_NAME02.STATUS_CODE = "ADDNEW,UPDATE";
			this.objSORMITM_MITEM_NAME02.Compulsory = false;
			this.objSORMITM_MITEM_NAME02.Caption = _Captions.Caption(UID_CODE, "lbl_MITEM_NAME02");
			this.objSORMITM_MITEM_NAME02.COLSPAN = 1;
			this.objSORMITM_MITEM_NAME02.ROWSPAN = 1;
			this.objSORMITM_MITEM_NAME02.Index = 105000;
			this.objSORMITM_MITEM_NAME02.NEW_LINE = true;
			this.objSORMITM_MITEM_NAME02.NEW_CELL = true;
			this.objSORMITM_MITEM_NAME02.LINE_REVEAL = false;
			oXForm.AddObject(objSORMITM_MITEM_NAME02);

			//SORMITM_MITEM_AMT
			this.objSORMITM_MITEM_AMT.Name = "Txt_SORMITM_MITEM_AMT";
			this.objSORMITM_MITEM_AMT.OnBlurEvents = "";
			this.objSORMITM_MITEM_AMT.Length = 18;
			this.objSORMITM_MITEM_AMT.Height = 0;
			// Two decimal places for the amount, which setValue reads with ToDecimal.
			this.objSORMITM_MITEM_AMT.Decimal_Point = 2;
			this.objSORMITM_MITEM_AMT.STATUS_CODE = "ADDNEW,UPDATE";
			this.objSORMITM_MITEM_AMT.Compulsory = true;
			this.objSORMITM_MITEM_AMT.Caption = _Captions.Caption(UID_CODE, "lbl_MITEM_AMT");
			this.objSORMITM_MITEM_AMT.COLSPAN = 1;
			this.objSORMITM_MITEM_AMT.ROWSPAN = 1;
			this.objSORMITM_MITEM_AMT.Index = 106000;
			this.objSORMITM_MITEM_AMT.NEW_LINE = true;
			this.objSORMITM_MITEM_AMT.NEW_CELL = true;
			this.objSORMITM_MITEM_AMT.LINE_REVEAL = false;
			oXForm.AddObject(objSORMITM_MITEM_AMT);

			//Create ZZCDF
			ZzCDF.Process();
			AComponent objCDF;
			// One control per custom field row, chosen by CDF_TP_CODE: D gives a date box, L a
			// check box, N a float box and any other code a text box. A row with "N" and
			// DECIMAL_POINT 2 thus becomes a float box with 2 decimals.
			foreach (VContexts objCDFATTR in ZzCDF.ZZCDFS)
			{
				if (objCDFATTR.getValue("CDF_TP_CODE") == "D") { objCDF = new WebDateBox(); }
				else if (objCDFATTR.getValue("CDF_TP_CODE") == "L") { objCDF = new WebCheckBox(); }
				else if (objCDFATTR.getValue("CDF_TP_CODE") == "N") { objCDF = new WebFloatBox(); }
				else { objCDF = new WebTextBox(); }
				objCDF.Name = "Txt_CDF_" + objCDFATTR.getValue("CDF_CODE");
				objCDF.Length = objCDFATTR.getInteger("CDF_LENGTH");
				objCDF.Height = 1;
				objCDF.Decimal_Point = objCDFATTR.getInteger("DECIMAL_POINT");
				objCDF.STATUS_CODE = objCDFATTR.getValue("STATUS_CODE");
				// A nullable column gives an optional field, and a non-nullable column gives a
				// compulsory one.
				objCDF.Compulsory = !objCDFATTR.getBoolean("COLUMN_NULLABLE");
				// A non-empty LABEL_ID is looked up as a translated caption. Otherwise the row's
				// own CDF_NAME01 text is shown.
				if (objCDFATTR.getValue("LABEL_ID") != "") { objCDF.Caption = _Captions.Caption(UID_CODE, objCDFATTR.getValue("LABEL_ID")); }
				else { objCDF.Caption = objCDFATTR.getValue("CDF_NAME01"); }
				objCDF.COLSPAN = 1;
				objCDF.ROWSPAN = 1;
				// ORDINAL decides where the custom field falls among the fixed fields' indexes.
				objCDF.Index = objCDFATTR.getInteger("ORDINAL");
				objCDF.NEW_LINE = true;
				objCDF.NEW_CELL = true;
				objCDF.LINE_REVEAL = false;
				this._ZZCDFElect.Add(objCDF);
				oXForm.AddObject(objCDF);
			}
			//-------- Access RIGHT & Security
			if (_DocsPermission.AccessRight(UID_CODE, ZZLOGON_ID, "SECURITY_CODE") == true)
			{
				//Main Table

				//SORMITM_USECURITY_CODE1
				this.objSORMITM_USECURITY_CODE1.NEW_LINE = true;
				// The security and audit captions go in through AuthObject, not AddObject.
				// NEW_LINE starts a new line on odd codes so that the captions pair up two per
				// line.
				this.objSORMITM_USECURITY_CODE1.Name = "Txt_SORMITM_USECURITY_CODE1";
				this.objSORMITM_USECURITY_CODE1.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE1");
				oXForm.AuthObject(objSORMITM_USECURITY_CODE1);

				//SORMITM_USECURITY_CODE2
				this.objSORMITM_USECURITY_CODE2.Name = "Txt_SORMITM_USECURITY_CODE2";
				this.objSORMITM_USECURITY_CODE2.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE2");
				oXForm.AuthObject(objSORMITM_USECURITY_CODE2);

				//SORMITM_USECURITY_CODE3
				this.objSORMITM_USECURITY_CODE3.NEW_LINE = true;
				this.objSORMITM_USECURITY_CODE3.Name = "Txt_SORMITM_USECURITY_CODE3";
				this.objSORMITM_USECURITY_CODE3.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE3");
				oXForm.AuthObject(objSORMITM_USECURITY_CODE3);

				//SORMITM_USECURITY_CODE4
				this.objSORMITM_USECURITY_CODE4.Name = "Txt_SORMITM_USECURITY_CODE4";
				this.objSORMITM_USECURITY_CODE4.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE4");
				oXForm.AuthObject(objSORMITM_USECURITY_CODE4);

				//SORMITM_USECURITY_CODE5
				this.objSORMITM_USECURITY_CODE5.NEW_LINE = true;
				this.objSORMITM_USECURITY_CODE5.Name = "Txt_SORMITM_USECURITY_CODE5";
				this.objSORMITM_USECURITY_CODE5.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE5");
				oXForm.AuthObject(objSORMITM_USECURITY_CODE5);

				//SORMITM_USECURITY_CODE6
				this.objSORMITM_USECURITY_CODE6.Name = "Txt_SORMITM_USECURITY_CODE6";
				this.objSORMITM_USECURITY_CODE6.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE6");
				oXForm.AuthObject(objSORMITM_USECURITY_CODE6);

				//SORMITM_USECURITY_RIGHT
				this.objSORMITM_USECURITY_RIGHT.NEW_LINE = true;
				this.objSORMITM_USECURITY_RIGHT.Name = "Txt_SORMITM_USECURITY_RIGHT";
				this.objSORMITM_USECURITY_RIGHT.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_RIGHT");
				oXForm.AuthObject(objSORMITM_USECURITY_RIGHT);

				//SORMITM_USTAGE_CODE
				this.objSORMITM_USTAGE_CODE.NEW_LINE = false;
				// NEW_LINE false keeps the stage caption on the same line as the security right.
				this.objSORMITM_USTAGE_CODE.Name = "Txt_SORMITM_USTAGE_CODE";
				this.objSORMITM_USTAGE_CODE.Caption = _Captions.Caption(UID_CODE, "lbl_USTAGE_CODE");
				oXForm.AuthObject(objSORMITM_USTAGE_CODE);

				//SORMITM_UZADD_DATE
				this.objSORMITM_UZADD_DATE.NEW_LINE = true;
				this.objSORMITM_UZADD_DATE.Name = "Txt_SORMITM_UZADD_DATE";
				this.objSORMITM_UZADD_DATE.Caption = _Captions.Caption(UID_CODE, "lbl_UZADD_DATE");
				oXForm.AuthObject(objSORMITM_UZADD_DATE);

				//SORMITM_UZADD_USER
				this.objSORMITM_UZADD_USER.Name = "Txt_SORMITM_UZADD_USER";
				this.objSORMITM_UZADD_USER.Caption = _Captions.Caption(UID_CODE, "lbl_UZADD_USER");
				oXForm.AuthObject(objSORMITM_UZADD_USER);

				//SORMITM_UZCHG_DATE
				this.objSORMITM_UZCHG_DATE.NEW_LINE = true;
				this.objSORMITM_UZCHG_DATE.Name = "Txt_SORMITM_UZCHG_DATE";
				this.objSORMITM_UZCHG_DATE.Caption = _Captions.Caption(UID_CODE, "lbl_UZCHG_DATE");
				oXForm.AuthObject(objSORMITM_UZCHG_DATE);

				//SORMITM_UZCHG_USER
				this.objSORMITM_UZCHG_USER.Name = "Txt_SORMITM_UZCHG_USER";
				this.objSORMITM_UZCHG_USER.Caption = _Captions.Caption(UID_CODE, "lbl_UZCHG_USER");
				oXForm.AuthObject(objSORMITM_UZCHG_USER);

			}

			//Access for WebForm General

			//-----

			objDATA_VFS_UXDIR_CODE.Name = "Txt_DATA_VFS_UXDIR_CODE";
			// The hidden box joins the form whatever the access check returned.
			objDATA_VFS_UXDIR_CODE.Caption = _Captions.Caption(UID_CODE, "lbl_UXDIR_CODE");
			objDATA_VFS_UXDIR_CODE.NEW_CELL = true;
			objDATA_VFS_UXDIR_CODE.NEW_LINE = true;
			objDATA_VFS_UXDIR_CODE.Index = 102002;
			objDATA_VFS_UXDIR_CODE.STATUS_CODE = "HIDDEN";
			oXForm.AddObject(objDATA_VFS_UXDIR_CODE);

			//-- รหัสเล่มระบบ
			objSORMITM_XUID_CODE.NEW_LINE = true;
			objSORMITM_XUID_CODE.Name = "Txt_SORMITM_XUID_CODE";
			objSORMITM_XUID_CODE.Caption = _Captions.Caption(UID_CODE, "lbl_XUID_CODE");
			// The form always shows this screen's own UID code.
			objSORMITM_XUID_CODE.Text = "UID02803C";
			// Added through AuthObject but outside the access check, so it is present for every
			// user.
			oXForm.AuthObject(objSORMITM_XUID_CODE);

			// Dependencies are processed and attached only after all controls are on the form.
			ZZDepends.Process();
			oXForm.AddXDepend(ZZDepends.Depends);

			// The finished form goes to the window after every control and dependency has been
			// added.
			oWindow.AddWebForm(oXForm);

			// * Create Exam Cells Web Services
			_WebCellsPanel.ZZMUKI_EDITION = IXLELIN_EDITION;
			_WebCellsPanel.Name = "Wxf";
			_WebCellsPanel.UID_CODE = UID_CODE;
			// This query code matches the ZZUSQL_CODE placed in the status data above. The list
			// and the status must name the same query.
			_WebCellsPanel.USQL_CODE = "QID02803C";
			_WebCellsPanel.STATUS_CODE = "VIEW";
			_WebCellsPanel.IsRender = true;
			_WebCellsPanel.DbName = DbName;
			// The list shows 15 rows per page.
			_WebCellsPanel.PageSize = 15;
			// OnInit runs before WxfLook_Up is set and before the panel joins the window.
			_WebCellsPanel.OnInit(objHttpContext);

			_WebCellsPanel.WxfLook_Up = true;
			if (_WebCellsPanel.USQL_CODE != "")
			{
				oWindow.AddWxfPanel(_WebCellsPanel);
			}

			// The window's OnInit comes last, once panels, lookup, form and list panel are all
			// registered.
			oWindow.DbName = DbName;

			oWindow.OnInit(objHttpContext);

		}
		/// <summary>
		/// Needs OnInit first. It sets view values, builds the toolbar and two button sets, applies
		/// the list filters, processes the list and writes the whole window.
		/// </summary>
		public	void Render(System.Web.UI.HtmlTextWriter objTextWriter)
		{
			//-- โหลดตัวดาต้าจริง
			objWebPanels.setValue("UID02803C", "view_status", _WebCellsPanel.VIEW_STATUS);
			// The stage goes into the shared panels, while view_status comes from the list panel.
			objWebPanels["UID02803C", "stage"] = ZZVIEW_STAGEU_CODE;

			//-- ToolBar
			dbToolbar Toolbar = new global::Ixlelin.Framework.UI.dbToolbar();
			// The toolbar's button state follows the entity's data status, not this class's
			// DATA_STATUS_CODE.
			Toolbar.BTNS_CODE = "BASIC;";
			Toolbar.UID_CODE = UID_CODE;
			Toolbar.Trans = this.Trans;
			Toolbar.DATA_STATUS_CODE = _UID02803CEntity.DATA_STATUS_CODE;
			Toolbar.Process();
			// Only the basic toolbar's buttons reach the window through AddToolBar.
			objWebBTNS = Toolbar.XWebBTNS;

			//-- FUNS
			ZZBTNS FUNS = new ZZBTNS();
			// The function and print button sets are processed with the same Trans and data
			// status. Print buttons also get the view stage.
			FUNS.BTNS_CODE = "UID02803C_FUNS;Basic_VFS";
			FUNS.UID_CODE = this.UID_CODE;
			FUNS.BTN_CLASS_CODE = "FUNS";
			FUNS.Trans = this.Trans;
			FUNS.DATA_STATUS_CODE = _UID02803CEntity.DATA_STATUS_CODE;
			FUNS.Process();
			if (FUNS.BTNS != null)
			{
			}

			//-- PRINT
			ZZBTNS ZZBTNS = new ZZBTNS();
			ZZBTNS.BTNS_CODE = "ADVANCE;UID02803C";
			ZZBTNS.UID_CODE = this.UID_CODE;
			ZZBTNS.BTN_CLASS_CODE = "PRINT";
			ZZBTNS.VIEW_STAGEU_CODE = this.ZZVIEW_STAGEU_CODE;
			ZZBTNS.Trans = this.Trans;
			ZZBTNS.DATA_STATUS_CODE = _UID02803CEntity.DATA_STATUS_CODE;
			ZZBTNS.Process();
			if (ZZBTNS.BTNS != null)
			{
			}

			//-- Add Toolbar New Construct
			oWindow.AddToolBar(objWebBTNS);

			// Shows the current stage in its caption and writes the view status and stage back
			// into the status data passed on with the window.
			objSORMITM_USTAGE_CODE.Text = ZZVIEW_STAGEU_CODE;
			_STATUS_DATA["ZZVIEW_STATUS_CODE"] = ZZVIEW_STATUS_CODE;
			_STATUS_DATA["ZZVIEW_STAGEU_CODE"] = ZZVIEW_STAGEU_CODE;
			oWindow.VIEW_STATUS_CODE = ZZVIEW_STATUS_CODE;
			oWindow.VIEW_STAGEU_CODE = ZZVIEW_STAGEU_CODE;

			_WebCellsPanel.Trans = this.Trans;
			_WebCellsPanel.VIEW_STATUS_CODE = ZZVIEW_STATUS_CODE;
			_WebCellsPanel.VIEW_STAGEU_CODE = ZZVIEW_STAGEU_CODE;
			_WebCellsPanel.ZZEventArgs = ZZEventArgs;
			// Tells the list which record is current, using the entity's key.
			_WebCellsPanel.Pointer_Value = _UID02803CEntity.PK_DATA;
			if (_WebCellsPanel.USQL_CODE != "")
			{
				// The list is limited to rows whose SO_NO equals the XSO_NO value stored in the
				// shared panels under UID02803A.
				_WebCellsPanel.AddSimpleWhereClause("SORMITM", "SO_NO", objWebPanels["UID02803A", "XSO_NO"]);

				// A search filter is added only when both a column choice and search text are
				// present.
				if (_WebOption.Text != "" && _WebLookup.Text != "")
				{
					string _WebOption_Field = "";

					// Builds
					// ";SORMITM.SO_NO;SORMITM.SO_DMI;SORMITM.MITEM_NAME01;SORMITM.MITEM_NAME02",
					// with a leading semicolon.
					_WebOption_Field = _WebOption_Field + ";SORMITM.SO_NO";
					_WebOption_Field = _WebOption_Field + ";SORMITM.SO_DMI";
					_WebOption_Field = _WebOption_Field + ";SORMITM.MITEM_NAME01";
					_WebOption_Field = _WebOption_Field + ";SORMITM.MITEM_NAME02";
                    ZZTrace.Error(ZFILE_NAME, "lookup_xxxxxx" + _WebOption.Text);
					// A choice that holds ";" is taken as a field list for an any-column search.
					// "ZZLOOKUP_ANY_COLUMN" searches the four fields built above. Any other value,
					// such as "SORMITM.SO_NO", filters that one column.
					if (_WebOption.Text.IndexOf(";") >= 0)
					{	_WebCellsPanel.AddXWhereClause("ZZLOOKUP_ANY_COLUMN", _WebOption.Text, _WebLookup.Text);	}
					else if (_WebOption.Text == "ZZLOOKUP_ANY_COLUMN")
					{	_WebCellsPanel.AddXWhereClause("ZZLOOKUP_ANY_COLUMN", _WebOption_Field, _WebLookup.Text); 	}
					else
					{	_WebCellsPanel.AddXWhereClause("", _WebOption.Text, _WebLookup.Text);	}
				}
			}

			//panel Exam Render
			_WebCellsPanel.Process();

			// The window gets the status data updated above, so the view status and stage carry to
			// the next request.
			oWindow.WindowsStatus = _STATUS_DATA;
			oWindow.UID_CODE = "UID02803C";
			oWindow.Template = "";

			oWindow.Trans = this.Trans;
			oWindow.Exceptions = this.Exceptions;

			// Writes the panels, lookup, form, toolbar and list into the writer.
			oWindow.Render(objTextWriter);

		}
	#endregion	//--------------------------- XSLT Interface

	#region Define
		/// <summary>
		/// Swapping the entity changes what getValue shows, what setValue fills and the data status
		/// and key that Render uses.
		/// </summary>
		public UID02803CE Entity
		{
			get { return _UID02803CEntity; }
			set { _UID02803CEntity = value; }
		}
		/// <summary>
		/// Search text, and Render filters the list only when this and ZZWebOption are both
		/// non-empty.
		/// </summary>
		public string ZZLookup
		{
			get { return _WebLookup.Text; }
			set { _WebLookup.Text = value; }
		}
		/// <summary>
		/// Chosen search column: a single table.column, a ";" list, or ZZLOOKUP_ANY_COLUMN.
		/// </summary>
		public string ZZWebOption
		{
			get { return _WebOption.Text; }
			set { _WebOption.Text = value; }
		}
		/// <summary>
		/// The panels that getValue writes to and Render reads the SO_NO filter from.
		/// </summary>
		public global::Ixlelin.Framework.UI.WebPanels ZZPanels
		{	get{ return objWebPanels;} set { objWebPanels = value;}
		}
		
		
			//--ZZPage
		public string DbName
		{	get{ return _DbName;} set { _DbName = value;}
		}
		
		/// <summary>
		/// Set by OnInit from the status data and used to pick the session block.
		/// </summary>
		public string ZZLiveBlock
		{	get{ return _ZZLiveBlock;} set { _ZZLiveBlock = value;}
		}
		
		public string ZZLOGON_ID
		{	get{ return _ZZLOGON_ID;} set { _ZZLOGON_ID = value;}
		}
		
		public string ZZEventOpts
		{	get{ return _ZZEventOpts;} set { _ZZEventOpts = value;}
		}
		
		/// <summary>
		/// Filled in OnInit, then passed by Render to the window, the list panel and the status
		/// data.
		/// </summary>
		public string ZZVIEW_STATUS_CODE
		{	get{ return _ZZVIEW_STATUS_CODE;} set { _ZZVIEW_STATUS_CODE = value;}
		}
		
		/// <summary>
		/// Also shown in the stage caption and given to the print buttons.
		/// </summary>
		public string ZZVIEW_STAGEU_CODE
		{	get{ return _ZZVIEW_STAGEU_CODE;} set { _ZZVIEW_STAGEU_CODE = value;}
		}
		
		public string ZZEventStatus
		{	get{ return _ZZEventStatus;} set { _ZZEventStatus = value;}
		}
		
		public string ZZEventStage
		{	get{ return _ZZEventStage;} set { _ZZEventStage = value;}
		}
		/// <summary>
		/// Passed to the list panel in Render.
		/// </summary>
		public string ZZEventArgs
		{	get{ return _ZZEventArgs;} set { _ZZEventArgs = value;}
		}
		//-- Default
		public string LOGON_LANG
		{	get{ return _LOGON_LANG;} set { _LOGON_LANG = value;}
		}
		//Manage
		public string ATVT_CODE
		{	get{ return _ATVT_CODE;} set { _ATVT_CODE = value;}
		}
		
		/// <summary>
		/// Not set or read by OnInit or Render, which take their data status from the entity.
		/// </summary>
		public string DATA_STATUS_CODE
		{	get{ return _DATA_STATUS_CODE;} set { _DATA_STATUS_CODE = value;}
		}
		
	#endregion
	}
}
