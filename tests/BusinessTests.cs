/*
 * These tests call UID02803CM directly against the database that Fixture resets before each test.
 * They check adding, changing, deleting, browsing, lookup, defaults and search over sormitm lines,
 * and the exceptions each call leaves behind. Writes are committed before Exec reads them back,
 * because Exec opens its own connection and would not see uncommitted rows. Users U1, U2 and U3
 * give full rights, ACCESS only, and no rights.
 */
using System.Linq;
using Ixlelin.Framework;
using Ixlelin.Framework.Util;
using Ixlelin.UserPanel;
using Xunit;

public class BusinessTests : Fixture
{
    /// <summary>
    /// Joins each exception as Name:Logistic with commas, so an empty string means none were raised
    /// and the order of the checks shows, as in "SO_DMI:DataMiss,MITEM_NAME01:DataMiss".
    /// </summary>
    private static string Errors(UID02803CE entity)
    {
        return string.Join(",", entity.Exceptions.Select(e => e.Name + ":" + e.Logistic));
    }

    /// <summary>
    /// data is read in pairs, key then value, into args.Data, so LOOKUP passes LOOKUP_COLUMN_NAME
    /// and its text. The entity gives the order and the current line that browsing starts from.
    /// </summary>
    private UID02803CE Retrieve(string code, string soDmi = "", string soNo = "SO0001", string user = "U1", params string[] data)
    {
        XEventArgs args = new XEventArgs { UDEF_CODE = code };
        for (int i = 0; i < data.Length; i += 2) args.Data[data[i]] = data[i + 1];
        return Logic(user).Retrieves(args, new UID02803CE { SO_NO = soNo, SO_DMI = soDmi });
    }

    [Fact]
    public void AddNewNumbersStampsAndSavesTheLine()
    {
        UID02803CM logic = Logic();
        UID02803CE added = logic.AddNew(new UID02803CE { SO_NO = "SO0001", SO_DMI = "X", MITEM_NAME01 = "Freight", MITEM_AMT = 12.50m });
        logic.Trans.Commit();

        Assert.Equal("", Errors(added));
        // The SO_DMI of "X" passed in is replaced by a 15-digit running number, and the second
        // AddNew below goes on to 000000000000002.
        Assert.Equal("000000000000001", added.SO_DMI);
        Assert.Equal("Verified", added.DATA_STATUS_CODE);
        Assert.Equal("U1", added.UZADD_USER);
        Assert.NotEqual("", added.UZADD_DATE);
        Assert.Equal("A", added.USECURITY_CODE1);
        // The stored security code A and right 7 come from U1's zz_data_permission row.
        Assert.Equal("SO0001|Freight|12.50|U1|A|7", Exec("SELECT concat_ws('|', so_no, mitem_name01, mitem_amt, zadd_user, zsecurity_code1, zsecurity_right) "
            + "FROM sormitm WHERE so_dmi = '000000000000001' AND zadd_date IS NOT NULL"));
        Assert.Equal("000000000000002", Logic().AddNew(new UID02803CE { MITEM_NAME01 = "Other", MITEM_AMT = 1 }).SO_DMI);
    }

    [Fact]
    public void AddNewRefusesMissingDataAndUsersWithoutTheRight()
    {
        UID02803CM logic = Logic();
        // An unset MITEM_AMT, still zero, counts as missing just as an empty name does.
        Assert.Equal("MITEM_NAME01:DataMiss", Errors(logic.AddNew(new UID02803CE { SO_NO = "SO0001", MITEM_AMT = 5 })));
        Assert.Equal("MITEM_AMT:DataMiss", Errors(logic.AddNew(new UID02803CE { SO_NO = "SO0001", MITEM_NAME01 = "Freight" })));
        Assert.Equal("UID02803C:NotAddnewRight", Errors(Logic("U2").AddNew(new UID02803CE { MITEM_NAME01 = "Freight", MITEM_AMT = 5 })));
        logic.Trans.Commit();
        // Five rows are the fixture's own lines, so none of the three refused adds wrote a row or
        // anything to zz_hdkey.
        Assert.Equal(5L, Exec("SELECT count(*) FROM sormitm"));
        Assert.Equal(0L, Exec("SELECT count(*) FROM zz_hdkey"));
    }

    [Fact]
    public void UpdateChangesTheLineByItsKey()
    {
        UID02803CM logic = Logic();
        UID02803CE updated = logic.Update(new UID02803CE { SO_NO = "SO0001", SO_DMI = "D002", MITEM_NAME01 = "Cover", MITEM_AMT = 25 });
        logic.Trans.Commit();

        Assert.Equal("", Errors(updated));
        Assert.Equal("U1", updated.UZCHG_USER);
        Assert.Equal("Cover|25.00|U1", Exec("SELECT concat_ws('|', mitem_name01, mitem_amt, zchg_user) FROM sormitm WHERE so_dmi = 'D002' AND zchg_date IS NOT NULL"));
        Assert.Equal("SO_DMI:DataNotFd", Errors(logic.Update(new UID02803CE { SO_DMI = "D999", MITEM_NAME01 = "Cover", MITEM_AMT = 1 })));
        // D004 carries security code B, which U1 does not hold.
        Assert.Equal("SO_DMI:DataNotFd", Errors(logic.Update(new UID02803CE { SO_DMI = "D004", MITEM_NAME01 = "Cover", MITEM_AMT = 1 })));
        // Both missing keys are reported, SO_DMI first, while the given MITEM_AMT of 1 raises
        // nothing.
        Assert.Equal("SO_DMI:DataMiss,MITEM_NAME01:DataMiss", Errors(logic.Update(new UID02803CE { MITEM_AMT = 1 })));
        // U2 holds ACCESS only, so the right check fails although every field is filled.
        Assert.Equal("UID02803C:NotUpdateRight", Errors(Logic("U2").Update(new UID02803CE { SO_DMI = "D002", MITEM_NAME01 = "Cover", MITEM_AMT = 1 })));
    }

    [Fact]
    public void DeleteRemovesTheLineByItsKey()
    {
        UID02803CM logic = Logic();
        Assert.Equal("", Errors(logic.Delete(new UID02803CE { SO_DMI = "D002" })));
        logic.Trans.Commit();

        Assert.Equal(0L, Exec("SELECT count(*) FROM sormitm WHERE so_dmi = 'D002'"));
        Assert.Equal("SO_DMI:DataNotFd", Errors(logic.Delete(new UID02803CE { SO_DMI = "D999" })));
        // D004 exists but carries code B, so it is reported as not found, like D999.
        Assert.Equal("SO_DMI:DataNotFd", Errors(logic.Delete(new UID02803CE { SO_DMI = "D004" })));
        Assert.Equal("SO_DMI:DataMiss", Errors(logic.Delete(new UID02803CE())));
        // U2 lacks DELETE.
        Assert.Equal("UID02803C:NotDeleteRight", Errors(Logic("U2").Delete(new UID02803CE { SO_DMI = "D001" })));
    }

    [Fact]
    public void RetrievesBrowseTheLinesOfOneOrder()
    {
        // Browsing stays within SO0001 and follows ascending SO_DMI while no ZZOrderByAsc setting
        // exists.
        Assert.Equal("D001", Retrieve("FIRST").SO_DMI);
        // D004 is the order's last line, but its security code keeps it out of U1's reach.
        Assert.Equal("D003", Retrieve("LAST").SO_DMI);
        Assert.Equal("D003", Retrieve("NEXT", "D002").SO_DMI);
        Assert.Equal("D001", Retrieve("PREV", "D002").SO_DMI);
        // CANCEL returns the order's first line, not the line passed in.
        Assert.Equal("D001", Retrieve("CANCEL", "D003").SO_DMI);
        // An empty code rereads the given line, and XConvert formats the amount 20 as 20.00.
        UID02803CE line = Retrieve("", "D002");
        Assert.Equal("SO0001|D002|Insurance|20.00|A|Verified", string.Join("|", line.SO_NO, line.SO_DMI, line.MITEM_NAME01,
            new XConvert().ToString(line.MITEM_AMT), line.USECURITY_CODE1, line.DATA_STATUS_CODE));
    }

    [Fact]
    public void DescendingOrderSettingTurnsBrowsingAround()
    {
        // ZZOrderByAsc set to NO reverses the order: FIRST gives D003, because D004 is out of
        // reach, and NEXT moves to lower keys.
        Exec("INSERT INTO zz_setting VALUES ('ZZOrderByAsc', 'NO')");
        Assert.Equal("D003", Retrieve("FIRST").SO_DMI);
        Assert.Equal("D001", Retrieve("NEXT", "D002").SO_DMI);
        Assert.Equal("D003", Retrieve("PREV", "D002").SO_DMI);
    }

    [Fact]
    public void RetrievesReportTheEndsAndTheMissingRight()
    {
        Assert.Equal("SO_DMI:DataEOF", Errors(Retrieve("NEXT", "D003")));
        Assert.Equal("SO_DMI:DataBOF", Errors(Retrieve("PREV", "D001")));
        // An order with no lines gives DataBlank for both FIRST and LAST.
        Assert.Equal("SO_DMI:DataBlank", Errors(Retrieve("FIRST", soNo: "SO0009")));
        Assert.Equal("SO_DMI:DataBlank", Errors(Retrieve("LAST", soNo: "SO0009")));
        Assert.Equal("UID02803C:NotAccessRight", Errors(Retrieve("FIRST", user: "U3")));
        // CANCEL on an empty order raises nothing and still leaves the status Verified.
        UID02803CE cancelled = Retrieve("CANCEL", soNo: "SO0009");
        Assert.Equal("|Verified", Errors(cancelled) + "|" + cancelled.DATA_STATUS_CODE);
    }

    [Fact]
    public void LookupFindsTextInOneColumnOrInAnyOfThem()
    {
        // The match ignores case: "pack" finds Packing.
        Assert.Equal("D003", Retrieve("LOOKUP", data: new[] { "LOOKUP_COLUMN_NAME", "SORMITM.MITEM_NAME01", "LOOKUP_DATA", "pack" }).SO_DMI);
        // A leading semicolon and a list of columns searches all of them. "BOX" matches Box in
        // MITEM_NAME02, and "d002" matches the key itself.
        string any = ";SORMITM.SO_NO;SORMITM.SO_DMI;SORMITM.MITEM_NAME01;SORMITM.MITEM_NAME02";
        Assert.Equal("D003", Retrieve("LOOKUP", data: new[] { "LOOKUP_COLUMN_NAME", any, "LOOKUP_DATA", "BOX" }).SO_DMI);
        Assert.Equal("D002", Retrieve("LOOKUP", data: new[] { "LOOKUP_COLUMN_NAME", any, "LOOKUP_DATA", "d002" }).SO_DMI);
        // Freight is also line D005, of another order.
        Assert.Equal("D001", Retrieve("LOOKUP", soNo: "SO0001", data: new[] { "LOOKUP_COLUMN_NAME", any, "LOOKUP_DATA", "Freight" }).SO_DMI);
        UID02803CE secret = Retrieve("LOOKUP", data: new[] { "LOOKUP_COLUMN_NAME", any, "LOOKUP_DATA", "Secret" });
        // D004 matches "Secret" but has code B, so no exception is raised and the status is
        // Unproven instead of a line.
        Assert.Equal("|Unproven", Errors(secret) + "|" + secret.DATA_STATUS_CODE);
    }

    [Fact]
    public void DefaultFillsOnlyEmptyFields()
    {
        Exec("INSERT INTO zz_default VALUES ('UID02803C', 'MITEM_NAME01', 'Charge'), ('UID02803C', 'MITEM_NAME02', 'Fragile'), ('UID02803C', 'MITEM_AMT', '5.25')");
        // MITEM_NAME01 keeps Freight, while the empty MITEM_NAME02 and the zero amount take their
        // zz_default values.
        UID02803CE line = Logic().Default(new UID02803CE { MITEM_NAME01 = "Freight" });
        Assert.Equal("Freight|Fragile|5.25", line.MITEM_NAME01 + "|" + line.MITEM_NAME02 + "|" + new XConvert().ToString(line.MITEM_AMT));
        Assert.Equal(7m, Logic().Default(new UID02803CE { MITEM_NAME01 = "Freight", MITEM_AMT = 7 }).MITEM_AMT);
    }

    [Fact]
    public void SearchGivesTheMatchingRowsWithTheirKeys()
    {
        // T1 and V1 pair a column with its text. Search is not limited to one order, so "freight"
        // finds D001 and SO0002's D005.
        XEventArgs args = new XEventArgs { Top = 5 };
        args.Data["T1"] = "SORMITM.MITEM_NAME01";
        args.Data["V1"] = "freight";
        UID02803CE found = Logic().Search(args, new UID02803CE());

        Assert.Equal(new[] { "D001", "D005" }, found.Wxf.Rows.Select(r => (string)r["SO_DMI"]));
        // Each row's PK_DATA is the Base64 of COLUMN=value for its key column.
        Assert.Equal(new[] { ZZGeneral.Base64Encoder("SO_DMI=D001"), ZZGeneral.Base64Encoder("SO_DMI=D005") }, found.Wxf.Rows.Select(r => (string)r["PK_DATA"]));
        Assert.Equal("UID02803C:NotAccessRight", Errors(Logic("U3").Search(args, new UID02803CE())));

        // This adds F10 to F29, which makes 22 Freight lines in all. With Top at 20 the search
        // returns 21 rows, one more than Top.
        Exec("INSERT INTO sormitm (so_no, so_dmi, mitem_name01, zsecurity_code1) SELECT 'SO0003', 'F' || i, 'Freight', 'A' FROM generate_series(10, 29) i");
        args.Top = 20;
        Assert.Equal(21, Logic().Search(args, new UID02803CE()).Wxf.Rows.Count);
    }
}
