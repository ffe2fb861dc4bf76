/*
 * Drives panel UID02803C by connecting the view (_UID02803CV), the model (_UID02803CM) and a
 * shared StreamContext. OnInit must run first because it loads the request into the view and
 * copies DbName, which Process needs to open a writable context. Process hands that context to the
 * model, then calls base.Process, and the On* handlers run their model call on the shared context.
 * On success a handler commits, where it does so, and stores the resulting entity and event status
 * in the view. Each handler always publishes the result's exceptions, and any thrown error rolls
 * the context back before it is closed; Render then pulls values from the view and writes them
 * out.
 */
using System;
using System.Web.UI;
using Dot.StreamObject;
using Ixlelin.Framework;
using Ixlelin.Framework.UI;
using Ixlelin.Framework.Business;
using Ixlelin.Framework.Util;

namespace Ixlelin.UserPanel
{
	public class UID02803CUI:BaseAction
{
    private const string ZFILE_NAME = "UID02803CC";
    private const string IXLELIN_EDITION = "MIN";
    /// <summary>
    /// Shared by OnRetrieve and OnUserDef within one instance, so fields set by one call stay set
    /// for the next.
    /// </summary>
    private XEventArgs _XEventArgs = new XEventArgs();
    private UID02803CM _UID02803CM = new UID02803CM();
    private WebLookup objWebLookup = new WebLookup();
    private WebOption objWebOption = new WebOption();
    private WebCellsPanel oWebWxfPanel = new WebCellsPanel();
    private ZZCaptions _Captions = new ZZCaptions();
    private UID02803CV _UID02803CV = new UID02803CV();
    public UID02803CUI(){}
    /// <summary>
    /// The branch chosen by cDefined_Code decides how the search key is formed; any other code,
    /// such as "NEXT" from OnDelete, skips every branch and retrieves by the order number alone.
    /// </summary>
    public override void OnRetrieve(string cDefined_Code)
    {
        _XEventArgs.UDEF_CODE = cDefined_Code;
        UID02803CE objEntity = _UID02803CV.Entity;
        if (cDefined_Code == "LOOKUP")
        {
            // An empty option falls back to searching SO_DMI. The panel "column" slot then stays
            // empty, so a restore takes this branch again.
            if (_UID02803CV.ZZWebOption != "")
            {
                // The "any column" choice searches a semicolon-prefixed list,
                // ";SORMITM.SO_NO;SORMITM.SO_DMI;SORMITM.MITEM_NAME01;SORMITM.MITEM_NAME02", which
                // leaves MITEM_AMT out.
                if (_UID02803CV.ZZWebOption != "ZZLOOKUP_ANY_COLUMN")
                {
                    // Saving the lookup text and column into the panel store lets the ACTIVETAB
                    // branch restore the same search later.
                    _XEventArgs.Data["LOOKUP_DATA"] = _UID02803CV.ZZLookup;
                    _XEventArgs.Data["LOOKUP_COLUMN_NAME"] = _UID02803CV.ZZWebOption;
                    _UID02803CV.ZZPanels["UID02803C", "lookup"] = _UID02803CV.ZZLookup;
                    _UID02803CV.ZZPanels["UID02803C", "column"] = _UID02803CV.ZZWebOption;
                }
                else
                {
                    string cColumnName;
                    cColumnName = "";
                    cColumnName += ";SORMITM.SO_NO";
                    cColumnName += ";SORMITM.SO_DMI";
                    cColumnName += ";SORMITM.MITEM_NAME01";
                    cColumnName += ";SORMITM.MITEM_NAME02";
                    _XEventArgs.Data["LOOKUP_DATA"] = _UID02803CV.ZZLookup;
                    _XEventArgs.Data["LOOKUP_COLUMN_NAME"] = cColumnName;
                    _UID02803CV.ZZPanels["UID02803C", "lookup"] = _UID02803CV.ZZLookup;
                    // The marker is stored instead of the built list, so a restore re-enters this
                    // branch and rebuilds the list.
                    _UID02803CV.ZZPanels["UID02803C", "column"] = "ZZLOOKUP_ANY_COLUMN";
                }
            }
            else
            {
                _XEventArgs.Data["LOOKUP_DATA"] = _UID02803CV.ZZLookup;
                _XEventArgs.Data["LOOKUP_COLUMN_NAME"] = "SO_DMI";
                _UID02803CV.ZZPanels["UID02803C", "lookup"] = _UID02803CV.ZZLookup;
                _UID02803CV.ZZPanels["UID02803C", "column"] = "";
            }
        }else if (cDefined_Code == "PICKUP"){
            // Splits the event options into pairs on '|' and each pair into key and value on '=',
            // with Base64 decoding enabled. This is the form PK_DATA produces, and only the SO_DMI
            // entry is used.
            Spliter objSpliter = new Spliter(_UID02803CV.ZZEventOpts);
            objSpliter.Separator = '|';
            objSpliter.Separatorb = '=';
            objSpliter.DecodeBase64=true;
            objSpliter.Split();
            objEntity.SO_DMI = objSpliter["SO_DMI"];
        }else if (cDefined_Code == "ACTIVETAB"){ 
            // Restores the lookup text, column, stage and view status that this panel saved
            // earlier.
            _UID02803CV.ZZLookup = _UID02803CV.ZZPanels["UID02803C", "lookup"];
            _UID02803CV.ZZWebOption = _UID02803CV.ZZPanels["UID02803C", "column"];
            _UID02803CV.ZZEventStage = _UID02803CV.ZZPanels["UID02803C", "stage"];
            oWebWxfPanel.VIEW_STATUS = _UID02803CV.ZZPanels.getVContexts("UID02803C", "view_status");
            objEntity.SO_NO = _UID02803CV.ZZPanels["UID02803A", "XSO_NO"];
        }
        // Runs for every code, after the branches, so each retrieval is scoped to the XSO_NO value
        // held for panel UID02803A.
        objEntity.SO_NO = _UID02803CV.ZZPanels["UID02803A", "XSO_NO"];
        ZZTrace.Debug(ZFILE_NAME, "...123456...DATA_STATUS_CODE1 ");
        // The model receives both the event args, carrying UDEF_CODE and any lookup data and
        // column, and the keyed entity.
        UID02803CE objRetrieveEntity = _UID02803CM.Retrieves(_XEventArgs, objEntity);
        ZZTrace.Debug(ZFILE_NAME, "...123456...DATA_STATUS_CODE2 " + objRetrieveEntity.DATA_STATUS_CODE);
        foreach (LogisticException e in objRetrieveEntity.Exceptions)
        {
            ZZTrace.Debug(ZFILE_NAME, "...123456...Exceptions " + e.Name + " - " + e.Logistic + " - " + e.Refx);
        }
        ZZTrace.Debug(ZFILE_NAME, "...123456...Count " + objRetrieveEntity.Exceptions.Count);
        ZZTrace.Debug(ZFILE_NAME, objRetrieveEntity.SO_DMI);
        // Both branches apply the same rule. A result that is not "Verified" leaves the view's
        // entity and status untouched, but its exceptions are still published below.
        if(cDefined_Code == "LOOKUP"){
            if(objRetrieveEntity.DATA_STATUS_CODE == "Verified"){
                _UID02803CV.Entity = objRetrieveEntity;
                _UID02803CV.ZZVIEW_STATUS_CODE = _UID02803CV.ZZEventStatus;
                _UID02803CV.ZZVIEW_STAGEU_CODE = _UID02803CV.ZZEventStage;
            }
        }
        else{
            if (objRetrieveEntity.DATA_STATUS_CODE == "Verified")
            {
                _UID02803CV.Entity = objRetrieveEntity;
                _UID02803CV.ZZVIEW_STATUS_CODE=_UID02803CV.ZZEventStatus;
                _UID02803CV.ZZVIEW_STAGEU_CODE = _UID02803CV.ZZEventStage;
            }
        }
        // Replaces the view's list on every path, so exceptions from an earlier call are not shown
        // again.
        _UID02803CV.Exceptions = objRetrieveEntity.Exceptions;
    }
    public override void OnDefault()
    {
        UID02803CE objDefaultEntity = _UID02803CM.Default(_UID02803CV.Entity);
        // Success means an empty exception list. Only then is the work committed and the result
        // shown; otherwise the view keeps its previous entity and Process closes the context
        // without a commit.
        if (objDefaultEntity.Exceptions.Count == 0)
        {
            Trans.Commit();
            _UID02803CV.Entity = objDefaultEntity;
            _UID02803CV.ZZVIEW_STATUS_CODE = _UID02803CV.ZZEventStatus;
            _UID02803CV.ZZVIEW_STAGEU_CODE = _UID02803CV.ZZEventStage;
        }
        _UID02803CV.Exceptions = objDefaultEntity.Exceptions;
    }
    public override void OnUpdate()
    {
        UID02803CE objUpdateEntity = _UID02803CM.Update( _UID02803CV.Entity );
        ZZTrace.Debug(ZFILE_NAME, "...123456...DATA_STATUS_CODE2 " + objUpdateEntity.DATA_STATUS_CODE);
        foreach (LogisticException e in objUpdateEntity.Exceptions)
        {
            ZZTrace.Debug(ZFILE_NAME, "...123456...Exceptions " + e.Name + " - " + e.Logistic + " - " + e.Refx);
        }
        ZZTrace.Debug(ZFILE_NAME, "...123456...Count " + objUpdateEntity.Exceptions.Count);

        if( objUpdateEntity.Exceptions.Count == 0 )
        {
            Trans.Commit();
            _UID02803CV.Entity = objUpdateEntity;
            _UID02803CV.ZZVIEW_STATUS_CODE=_UID02803CV.ZZEventStatus;
            _UID02803CV.ZZVIEW_STAGEU_CODE = _UID02803CV.ZZEventStage;
        }
        _UID02803CV.Exceptions = objUpdateEntity.Exceptions;
    }
    public override void OnAddNew()
    {
        UID02803CE objAddNewEntity = _UID02803CM.AddNew( _UID02803CV.Entity );
        ZZTrace.Debug(ZFILE_NAME, "...123456...DATA_STATUS_CODE2 " + objAddNewEntity.DATA_STATUS_CODE);
        foreach (LogisticException e in objAddNewEntity.Exceptions)
        {
            ZZTrace.Debug(ZFILE_NAME, "...123456...Exceptions " + e.Name + " - " + e.Logistic + " - " + e.Refx);
        }
        ZZTrace.Debug(ZFILE_NAME, "...123456...Count " + objAddNewEntity.Exceptions.Count);

        if( objAddNewEntity.Exceptions.Count == 0 )
        {
            Trans.Commit();
            _UID02803CV.Entity = objAddNewEntity;
            _UID02803CV.ZZVIEW_STATUS_CODE=_UID02803CV.ZZEventStatus;
            _UID02803CV.ZZVIEW_STAGEU_CODE = _UID02803CV.ZZEventStage;
        }
        _UID02803CV.Exceptions = objAddNewEntity.Exceptions;
    }
    public override void OnDelete()
    {
        // After a committed delete, OnRetrieve("NEXT") reloads by the UID02803A order number and
        // may replace the view's entity. Its exception list is then overwritten by the delete's
        // empty one.
        UID02803CE objDeleteEntity = _UID02803CM.Delete( _UID02803CV.Entity );
        if( objDeleteEntity.Exceptions.Count == 0 )
        {
            Trans.Commit();
            OnRetrieve("NEXT");
            _UID02803CV.ZZVIEW_STATUS_CODE=_UID02803CV.ZZEventStatus;
            _UID02803CV.ZZVIEW_STAGEU_CODE = _UID02803CV.ZZEventStage;
        }
        _UID02803CV.Exceptions = objDeleteEntity.Exceptions;
    }

    /// <summary>
    /// Fills the shared args with the action, the defined code, the current view status and this
    /// panel as sender. Unlike the add, update, default and delete handlers, this one does not call
    /// Trans.Commit.
    /// </summary>
    public override void OnUserDef( string cAction_Code, string cDefined_Code )
    {
        _XEventArgs.UDEF_CODE = cDefined_Code;
        _XEventArgs.Events = cAction_Code;
        _XEventArgs.STATUS_CODE = _UID02803CV.ZZVIEW_STATUS_CODE;
        _XEventArgs.Sender = "UID02803C";
        UID02803CE objUserDefineEntity = _UID02803CM.UserDefine( _XEventArgs, _UID02803CV.Entity );
        if (objUserDefineEntity.Exceptions.Count == 0)
        {
            _UID02803CV.Entity = objUserDefineEntity;
            _UID02803CV.ZZVIEW_STATUS_CODE=_UID02803CV.ZZEventStatus;
            _UID02803CV.ZZVIEW_STAGEU_CODE = _UID02803CV.ZZEventStage;
            ZZTrace.Debug(ZFILE_NAME, cAction_Code+","+cDefined_Code );
        }
        _UID02803CV.Exceptions = objUserDefineEntity.Exceptions;
    }

    public override void Process()
    {
        try
        {
            // The context must exist before base.Process because the handlers commit on Trans and
            // the model is given the same instance.
            Trans = new StreamContext( DbName );
            Trans.Writeable = true;
            _UID02803CM.Trans = Trans;
            // The model receives the view's ZZLiveBlock before Initialize runs.
            _UID02803CM.ZZLiveBlock = _UID02803CV.ZZLiveBlock;
            _UID02803CM.Initialize();
            base.Process();
            ZZTrace.Debug(ZFILE_NAME, "Process");
        }
        catch( LogisticException ex ) 
        {
            // A LogisticException is shown as is; any other exception is wrapped below with this
            // panel's name and its message.
            _UID02803CV.Exceptions.Add( ex );
            ZZTrace.Error(ZFILE_NAME, ex );
            try
            {
											
                // A failing rollback is only logged here, and in the general handler below it is
                // ignored, so the original error stays the one reported.
                Trans.RollBack();
            }
            catch( Exception eex ) 
            {
                ZZTrace.Error(ZFILE_NAME, eex );
            }
        }
        catch( Exception ex ) 
        {
            _UID02803CV.Exceptions.Add( new LogisticException( "UID02803C", ex.Message, "" ) );
            ZZTrace.Error(ZFILE_NAME, ex );
            try
            {
                Trans.RollBack();
            }
            catch( Exception ) 
            {
            }
        }
        finally
        {
            // Runs on every path, including after a commit, so the context is always closed once
            // it was created.
            if (Trans != null) Trans.Close();
            ZZTrace.Debug( ZFILE_NAME, "Finally");
        }
    }
    
    /// <summary>
    /// The view must read the HttpContext before DbName, ZZEventArgs, view status and logon id are
    /// copied from it; setValue runs last.
    /// </summary>
    public override void OnInit( System.Web.HttpContext objHttpContext )
    {
        _UID02803CV.OnInit( objHttpContext );
        DbName = _UID02803CV.DbName;
        ZZEventArgs = _UID02803CV.ZZEventArgs;
        ZZVIEW_STATUS_CODE = _UID02803CV.ZZVIEW_STATUS_CODE;
        _UID02803CM.ZZLOGON_ID = _UID02803CV.ZZLOGON_ID;
        _UID02803CV.setValue();
        
    }

    public override void Render( System.Web.UI.HtmlTextWriter objTextWriter )
    {
        // getValue runs before the view renders.
        _UID02803CV.getValue();
        _UID02803CV.Render( objTextWriter );
    }
}
}
