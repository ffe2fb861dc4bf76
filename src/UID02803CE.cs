/*
 * Holds one SORMITM row as a business entity: the five attribute-mapped properties carry the table
 * columns, and the unmapped members carry per-request state for the UI action. That state is the
 * exception list, the status codes, a Wxf instance, six security codes, a security right and
 * add/change audit strings. The UI action treats an empty Exceptions list as success and only
 * adopts a retrieved entity whose DATA_STATUS_CODE is "Verified". PK_DATA derives a Base64 key
 * from SO_DMI, and the UI's PICKUP path reads an SO_DMI entry back out of Base64-decoded event
 * options.
 */
using System.Collections.Generic;
using Dot.StreamObject;
using Ixlelin.Framework.Business;
using Ixlelin.Framework.Util;

namespace Ixlelin.UserPanel
{
    public class UID02803CE:EntityObject
    {
		/// <summary>
		/// The five mapped properties default to "" or 0, so a new entity never yields null for
		/// them unless a caller assigns null.
		/// </summary>
		[AttributeMapping(TableName="SORMITM", ColumnName="SO_NO")]
		public string SO_NO
		{
			get { return _SO_NO; }
			set { _SO_NO = value; }
		}
		private string _SO_NO="";
		[AttributeMapping(TableName="SORMITM", ColumnName="SO_DMI")]
		public string SO_DMI
		{
			get { return _SO_DMI; }
			set { _SO_DMI = value; }
		}
		private string _SO_DMI="";
		[AttributeMapping(TableName="SORMITM", ColumnName="MITEM_NAME01")]
		public string MITEM_NAME01
		{
			get { return _MITEM_NAME01; }
			set { _MITEM_NAME01 = value; }
		}
		private string _MITEM_NAME01="";
		[AttributeMapping(TableName="SORMITM", ColumnName="MITEM_NAME02")]
		public string MITEM_NAME02
		{
			get { return _MITEM_NAME02; }
			set { _MITEM_NAME02 = value; }
		}
		private string _MITEM_NAME02="";
		[AttributeMapping(TableName="SORMITM", ColumnName="MITEM_AMT")]
		public decimal MITEM_AMT
		{
			get { return _MITEM_AMT; }
			set { _MITEM_AMT = value; }
		}
		private decimal _MITEM_AMT=0;
		/// <summary>
		/// This is a public field initialized to an empty list; callers read Count == 0 as "no
		/// errors" and hand the same list to the view.
		/// </summary>
		public List<LogisticException> Exceptions = new List<LogisticException>();
		public string DATA_ATVT_CODE
		{
			get { return _DATA_ATVT_CODE; }
			set { _DATA_ATVT_CODE = value; }
		}
		private string _DATA_ATVT_CODE="";
		public string DATA_STATUS_CODE
		{
			get { return _DATA_STATUS_CODE; }
			set { _DATA_STATUS_CODE = value; }
		}
		/// <summary>
		/// Starts as "Unproven"; the UI keeps its current entity after a retrieve unless this has
		/// become "Verified".
		/// </summary>
		private string _DATA_STATUS_CODE="Unproven";
		public string ATVT_CODE
		{
			get { return _ATVT_CODE; }
			set { _ATVT_CODE = value; }
		}
		private string _ATVT_CODE="";
		public string P_DATA
		{
			get { return _P_DATA; }
			set { _P_DATA = value; }
		}
		private string _P_DATA="";
		public Wxf Wxf
		{
			get { return _Wxf; }
			set { _Wxf = value; }
		}
		private Wxf _Wxf = new Wxf();
		public string PK_DATA
		{
			// Recomputed on every read, with no setter. For example, SO_DMI "A1" yields the Base64
			// encoding of "SO_DMI=A1", and an empty SO_DMI yields the encoding of "SO_DMI=".
			get { return ZZGeneral.Base64Encoder("SO_DMI="+SO_DMI); }
		}
		public string USECURITY_CODE1
		{
			get { return _USECURITY_CODE1; }
			set { _USECURITY_CODE1 = value; }
		}
		private string _USECURITY_CODE1="";
		public string USECURITY_CODE2
		{
			get { return _USECURITY_CODE2; }
			set { _USECURITY_CODE2 = value; }
		}
		private string _USECURITY_CODE2="";
		public string USECURITY_CODE3
		{
			get { return _USECURITY_CODE3; }
			set { _USECURITY_CODE3 = value; }
		}
		private string _USECURITY_CODE3="";
		public string USECURITY_CODE4
		{
			get { return _USECURITY_CODE4; }
			set { _USECURITY_CODE4 = value; }
		}
		private string _USECURITY_CODE4="";
		public string USECURITY_CODE5
		{
			get { return _USECURITY_CODE5; }
			set { _USECURITY_CODE5 = value; }
		}
		private string _USECURITY_CODE5="";
		public string USECURITY_CODE6
		{
			get { return _USECURITY_CODE6; }
			set { _USECURITY_CODE6 = value; }
		}
		private string _USECURITY_CODE6="";
		public int USECURITY_RIGHT
		{
			get { return _USECURITY_RIGHT; }
			set { _USECURITY_RIGHT = value; }
		}
		/// <summary>
		/// Defaults to 50 unless a caller sets it.
		/// </summary>
		private int _USECURITY_RIGHT=50;
		public string UZADD_DATE
		{
			get { return _UZADD_DATE; }
			set { _UZADD_DATE = value; }
		}
		private string _UZADD_DATE="";
		public string UZADD_USER
		{
			get { return _UZADD_USER; }
			set { _UZADD_USER = value; }
		}
		private string _UZADD_USER="";
		public string UZCHG_DATE
		{
			get { return _UZCHG_DATE; }
			set { _UZCHG_DATE = value; }
		}
		private string _UZCHG_DATE="";
		public string UZCHG_USER
		{
			get { return _UZCHG_USER; }
			set { _UZCHG_USER = value; }
		}
		private string _UZCHG_USER="";
    }
}
