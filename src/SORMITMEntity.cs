/*
 * Holds one SORMITM row as a plain property bag: every property is an unchecked get/set over a
 * private field, and an AttributeMapping on each ties it to the SORMITM column of the same name.
 * The class adds nothing to what EntityObject gives, so loading, saving and validation are left to
 * the code that reads these mappings. A new instance starts with every string empty, MITEM_AMT and
 * ZSECURITY_RIGHT at zero, and both dates at DateTime.MinValue.
 */
using System;
using Dot.StreamObject;

namespace Ixlelin.Entity
{
    /// <summary>
    /// One row of table SORMITM, the extra charge lines of a sales order, as the business layer
    /// reads and writes it.
    /// </summary>
    public class SORMITMEntity:EntityObject
    {
		/// <summary>
		/// Each ColumnName below is spelled exactly as its property and every TableName is SORMITM;
		/// a column added later should keep that match, with a public get/set property and a
		/// backing field of its own like the others.
		/// </summary>
		[AttributeMapping(TableName="SORMITM", ColumnName="SO_NO")]
		public string SO_NO
		{
			get { return _SO_NO; }
			set { _SO_NO = value; }
		}
		/// <summary>
		/// Starting at "" rather than null means a fresh entity reads as empty text; the setter
		/// stores whatever it is given, null included, so a null assigned later is returned as
		/// null.
		/// </summary>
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
		/// <summary>
		/// Zero is also what a decimal field holds without an initializer, so an amount that was
		/// never set cannot be told apart from a real amount of 0.
		/// </summary>
		private decimal _MITEM_AMT=0;
		[AttributeMapping(TableName="SORMITM", ColumnName="ZADD_DATE")]
		public DateTime ZADD_DATE
		{
			get { return _ZADD_DATE; }
			set { _ZADD_DATE = value; }
		}
		/// <summary>
		/// DateTime.MinValue equals default(DateTime), so the initializer only makes explicit that
		/// a date never assigned reads back as DateTime.MinValue; ZCHG_DATE below starts the same
		/// way.
		/// </summary>
		private DateTime _ZADD_DATE=DateTime.MinValue;
		[AttributeMapping(TableName="SORMITM", ColumnName="ZADD_USER")]
		public string ZADD_USER
		{
			get { return _ZADD_USER; }
			set { _ZADD_USER = value; }
		}
		private string _ZADD_USER="";
		[AttributeMapping(TableName="SORMITM", ColumnName="ZCHG_DATE")]
		public DateTime ZCHG_DATE
		{
			get { return _ZCHG_DATE; }
			set { _ZCHG_DATE = value; }
		}
		private DateTime _ZCHG_DATE=DateTime.MinValue;
		[AttributeMapping(TableName="SORMITM", ColumnName="ZCHG_USER")]
		public string ZCHG_USER
		{
			get { return _ZCHG_USER; }
			set { _ZCHG_USER = value; }
		}
		private string _ZCHG_USER="";
		[AttributeMapping(TableName="SORMITM", ColumnName="ZSECURITY_CODE1")]
		public string ZSECURITY_CODE1
		{
			get { return _ZSECURITY_CODE1; }
			set { _ZSECURITY_CODE1 = value; }
		}
		private string _ZSECURITY_CODE1="";
		[AttributeMapping(TableName="SORMITM", ColumnName="ZSECURITY_CODE2")]
		public string ZSECURITY_CODE2
		{
			get { return _ZSECURITY_CODE2; }
			set { _ZSECURITY_CODE2 = value; }
		}
		private string _ZSECURITY_CODE2="";
		[AttributeMapping(TableName="SORMITM", ColumnName="ZSECURITY_CODE3")]
		public string ZSECURITY_CODE3
		{
			get { return _ZSECURITY_CODE3; }
			set { _ZSECURITY_CODE3 = value; }
		}
		private string _ZSECURITY_CODE3="";
		[AttributeMapping(TableName="SORMITM", ColumnName="ZSECURITY_CODE4")]
		public string ZSECURITY_CODE4
		{
			get { return _ZSECURITY_CODE4; }
			set { _ZSECURITY_CODE4 = value; }
		}
		private string _ZSECURITY_CODE4="";
		[AttributeMapping(TableName="SORMITM", ColumnName="ZSECURITY_CODE5")]
		public string ZSECURITY_CODE5
		{
			get { return _ZSECURITY_CODE5; }
			set { _ZSECURITY_CODE5 = value; }
		}
		private string _ZSECURITY_CODE5="";
		[AttributeMapping(TableName="SORMITM", ColumnName="ZSECURITY_CODE6")]
		public string ZSECURITY_CODE6
		{
			get { return _ZSECURITY_CODE6; }
			set { _ZSECURITY_CODE6 = value; }
		}
		private string _ZSECURITY_CODE6="";
		[AttributeMapping(TableName="SORMITM", ColumnName="ZSECURITY_RIGHT")]
		public int ZSECURITY_RIGHT
		{
			get { return _ZSECURITY_RIGHT; }
			set { _ZSECURITY_RIGHT = value; }
		}
		/// <summary>
		/// Starts at 0 like the amount above, so an unset value and a stored 0 look the same to a
		/// reader of this property.
		/// </summary>
		private int _ZSECURITY_RIGHT=0;
    }
}
