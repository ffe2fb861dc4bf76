/*
 * Each test opens the tab, then feeds the HTML it gets back into Post with an event name and field
 * name/value pairs, so each event acts on the line the previous response showed. Tests check the
 * outcome through shown field values, list rows and direct queries. Some tests first seed setting
 * tables through Exec.
 */
using Ixlelin.Framework.Util;
using Xunit;

public class PageTests : Fixture
{
    /// <summary>
    /// The line's name field; most tests identify which line is shown by this field's value.
    /// </summary>
    private const string Name = "Txt_SORMITM_MITEM_NAME01";

    [Fact]
    public void OpeningTheTabShowsTheOrdersFirstLineListAndToolbar()
    {
        // Seeding this row makes the page render a Txt_CDF_REMARK input labelled Remark.
        Exec("INSERT INTO zz_cdf (uid_code, cdf_code, cdf_name01, ordinal) VALUES ('UID02803C', 'REMARK', 'Remark', 104500)");
        string html = Open();

        Assert.Equal("D001|Freight|SO0001", Field(html, "Txt_SORMITM_SO_DMI") + "|" + Field(html, Name) + "|" + Field(html, "Txt_SORMITM_SO_NO"));
        Assert.Equal(new[] { "D001", "D002", "D003", "D004" }, ListRows(html));
        Assert.Contains("name=\"ZZEventArgs\" value=\"NEXT\"", html);
        Assert.Contains("name=\"Txt_CDF_REMARK\"", html);
        Assert.Contains(">Remark<", html);
        Assert.Contains("lbl_USECURITY_CODE1", html);
        // Opening with block LB2 drops the lbl_USECURITY_CODE1 label that the default open
        // renders.
        Assert.DoesNotContain("lbl_USECURITY_CODE1", Open(block: "LB2"));
        // A lnk_ key in the query string opens line D003 directly instead of the first line.
        Assert.Equal("Packing", Field(Open("&lnk_SORMITM_SO_DMI=D003"), Name));
    }

    [Fact]
    public void BrowsingMovesFromTheLineShown()
    {
        string second = Post(Open(), "NEXT");
        Assert.Equal("Insurance", Field(second, Name));
        Assert.Equal("Freight", Field(Post(second, "PREV"), Name));
        string last = Post(second, "LAST");
        Assert.Equal("Packing", Field(last, Name));
        Assert.Equal("Freight", Field(Post(last, "FIRST"), Name));
        // NEXT past the last line reports DataEOF but keeps D003 on screen.
        string end = Post(last, "NEXT");
        Assert.Contains("SO_DMI: DataEOF", end);
        Assert.Equal("D003", Field(end, "Txt_SORMITM_SO_DMI"));
    }

    [Fact]
    public void LookupShowsTheFirstMatchAndFiltersTheListUntilTheTabComesBack()
    {
        string found = Post(Open(), "LOOKUP", "Txt_Quick_Search", "box");
        Assert.Equal("Packing", Field(found, Name));
        Assert.Equal(new[] { "D003" }, ListRows(found));

        // Sending an empty search on ACTIVETAB does not clear the earlier lookup: the box filter
        // and its text come back.
        string back = Post(found, "ACTIVETAB", "Txt_Quick_Search", "", "Txt_SORMITM_SO_DMI", "");
        Assert.Equal("box", Field(back, "Txt_Quick_Search"));
        Assert.Equal(new[] { "D003" }, ListRows(back));

        // A lookup with an empty quick field still lets a later search, after the tab returns,
        // find Packing.
        string blank = Post(Open(), "LOOKUP", "Txt_Quick_Field", "", "Txt_Quick_Search", "d002");
        string again = Post(Post(blank, "ACTIVETAB", "Txt_Quick_Search", "", "Txt_SORMITM_SO_DMI", ""), "LOOKUP", "Txt_Quick_Search", "pack");
        Assert.Equal("Packing", Field(again, Name));
    }

    [Fact]
    public void PickingARowOpensThatLine()
    {
        string html = Open();
        // The row link carries the key Base64-encoded and then URL-encoded, while the PICKUP post
        // sends only the Base64 form.
        Assert.Contains("ZZEventOpts=" + System.Web.HttpUtility.UrlEncode(ZZGeneral.Base64Encoder("SO_DMI=D003")), html);
        Assert.Equal("Packing", Field(Post(html, "PICKUP", "ZZEventOpts", ZZGeneral.Base64Encoder("SO_DMI=D003")), Name));
    }

    [Fact]
    public void AddingSavesTheLineWithItsNumber()
    {
        string added = Post(Open(), "ADDNEW", Name, "Handling", "Txt_SORMITM_MITEM_AMT", "7.5");
        // The new key is a fifteen-digit zero-padded number, so it sorts ahead of D001 in the
        // list.
        Assert.Equal("000000000000001", Field(added, "Txt_SORMITM_SO_DMI"));
        Assert.Equal(new[] { "000000000000001", "D001", "D002", "D003", "D004" }, ListRows(added));
        // The so_no is taken from the open order, and the amount 7.5 is stored as 7.50.
        Assert.Equal("SO0001|7.50", Exec("SELECT so_no || '|' || mitem_amt FROM sormitm WHERE mitem_name01 = 'Handling'"));

        // An empty name is rejected with DataMiss, and a 31-character name with an error keyed by
        // the page's uid.
        Assert.Contains("MITEM_NAME01: DataMiss", Post(Open(), "ADDNEW", Name, ""));
        Assert.Contains("<li>UID02803C: ", Post(Open(), "ADDNEW", Name, new string('X', 31), "Txt_SORMITM_MITEM_AMT", "1"));
        Assert.Equal(6L, Exec("SELECT count(*) FROM sormitm"));
    }

    [Fact]
    public void UpdatingAndDeletingWorkOnTheLineShown()
    {
        string updated = Post(Open(), "UPDATE", Name, "Sea freight");
        Assert.Equal("Sea freight", Exec("SELECT mitem_name01 FROM sormitm WHERE so_dmi = 'D001'"));

        // Deleting D001 moves the page to the next line, Insurance.
        string next = Post(updated, "DELETE");
        Assert.Equal(0L, Exec("SELECT count(*) FROM sormitm WHERE so_dmi = 'D001'"));
        Assert.Equal("Insurance", Field(next, Name));
    }

    [Fact]
    public void DefaultFillsEmptyFieldsAndAUserActionKeepsTheLine()
    {
        Exec("INSERT INTO zz_default VALUES ('UID02803C', 'MITEM_NAME02', 'Fragile')");
        string html = Open("&lnk_SORMITM_SO_DMI=D002");
        Assert.Equal("Fragile", Field(Post(html, "DEFAULT"), "Txt_SORMITM_MITEM_NAME02"));

        // A user action keeps D002 shown and renders an empty exceptions list.
        string acted = Post(html, "PRINT;P1");
        Assert.Equal("D002|Insurance", Field(acted, "Txt_SORMITM_SO_DMI") + "|" + Field(acted, Name));
        Assert.Contains("<ul class=\"exceptions\"></ul>", acted);
    }
}
