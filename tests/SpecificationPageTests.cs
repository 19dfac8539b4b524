/*
 * Each test resets the specdb tables through Site.Reset, signs in, and then posts back the fields
 * the page would send. It checks the alert text, the grid's row names and the rows written to
 * tbSpecification and tbAuditData.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Xunit;

// Each test drives the running site (start.sh) as a browser does, one job each.
public class SpecificationPageTests
{
    [Fact]
    public void SignInGateThenList()
    {
        Site.Reset();
        var site = new Site();
        site.Get("frmSpecification.aspx");
        // A visitor who has not signed in is redirected to the login page.
        Assert.EndsWith("/frmLogin.aspx", site.Address);

        site = Site.SignedIn();
        Assert.EndsWith("/frmSpecification.aspx", site.Address);
        Assert.Contains("No Records Found.", site.Html);

        Site.Reset("Beta", "Alpha");
        site.Get("frmSpecification.aspx");
        // Rows come in insertion order, Beta then Alpha, so the grid is not sorted until a header
        // is clicked.
        Assert.Equal(new[] { "Beta", "Alpha" }, site.Names);
        Assert.DoesNotContain("No Records Found.", site.Html);
    }

    [Fact]
    public void AddStoresAuditsAndRefusesATakenName()
    {
        Site.Reset();
        var site = Site.SignedIn("7");
        site.Post(("txtSpecNm", "Alpha"), ("txtSpecDesc", "first"), ("btnSaveSpec", "Save"));
        Assert.Equal("New Record Saved Successfully.", site.Alert);
        Assert.Equal(new[] { "Alpha" }, site.Names);
        string id = Site.Sql("SELECT SpecID FROM tbSpecification WHERE SpecNm = 'Alpha' AND SpecDescription = 'first'");
        var audit = Site.Sql("SELECT UserId, ActionCategory, RecordId, TableName, ActionComment, Status, ActionTime FROM tbAuditData").Split('\t');
        // The first six columns are compared: user 7, category 1, the new row's SpecID, the table
        // name, comment 1 and status Received.
        Assert.Equal(new[] { "7", "1", id, "tbSpecification", "1", "Received" }, audit.Take(6));
        // The audit time tells the hour of the day.
        var time = DateTime.ParseExact(audit[6], "MM/dd/yy HH:mm", CultureInfo.InvariantCulture);
        // A difference of up to two minutes either way passes. The stored string is the failure
        // message, so a wrong time shows up in the output.
        Assert.True(Math.Abs((DateTime.Now - time).TotalMinutes) < 2, audit[6]);

        // The same name with a different description is refused, and the count stays at one.
        site.Post(("txtSpecNm", "Alpha"), ("txtSpecDesc", "second"), ("btnSaveSpec", "Save"));
        Assert.Equal("Record Already Exists.", site.Alert);
        Assert.Equal("1", Site.Sql("SELECT COUNT(*) FROM tbSpecification"));
    }

    [Fact]
    public void ViewFillsThePopupAndUpdateStoresOrRefusesATakenName()
    {
        Site.Reset("Alpha", "Beta");
        var site = Site.SignedIn();
        // Posting the link's control name as __EVENTTARGET is what a click on that link sends.
        site.Post(("__EVENTTARGET", site.LinkOf("Alpha")));
        Assert.Matches("value=\"Alpha\" name=\"txtUpdateSpecNm\"", site.Html);
        Assert.Matches(@"txtUpdateSpecDesc"">\s*about Alpha", site.Html);
        // This pattern ties the popup panel's id to the display line two lines below it in the
        // popup script. That line renders empty only after Show has been called.
        Assert.Matches(@"pnlUSpecification'[^\n]*\n[^\n]*\npopup\.style\.display = '';", site.Html);

        site.Post(("txtUpdateSpecNm", "Gamma"), ("txtUpdateSpecDesc", "changed"), ("btnUpdate", "Update"));
        Assert.Equal("Record Updated Successfully.", site.Alert);
        Assert.Equal(new[] { "Gamma", "Beta" }, site.Names);
        // A single row means the edit alone was audited, with 2 in both columns.
        Assert.Equal("2\t2", Site.Sql("SELECT ActionCategory, ActionComment FROM tbAuditData"));

        // The popup is opened on the renamed row, and then a name already held by another row is
        // tried.
        site.Post(("__EVENTTARGET", site.LinkOf("Gamma")));
        site.Post(("txtUpdateSpecNm", "Beta"), ("txtUpdateSpecDesc", "changed"), ("btnUpdate", "Update"));
        Assert.Equal("Record Already Exists.", site.Alert);
        Assert.Equal("1", Site.Sql("SELECT COUNT(*) FROM tbSpecification WHERE SpecNm = 'Beta'"));
    }

    [Fact]
    public void DeleteRemovesCheckedRowsButKeepsOneStillReferredTo()
    {
        Site.Reset("Alpha", "Beta", "Gamma", "Delta");
        // The foreign key makes a delete of Gamma fail in the database, as if another table still
        // used it.
        Site.Sql("CREATE TABLE tbSpecRef (SpecID INT, FOREIGN KEY (SpecID) REFERENCES tbSpecification (SpecID));"
            + "INSERT INTO tbSpecRef SELECT SpecID FROM tbSpecification WHERE SpecNm = 'Gamma'");
        var site = Site.SignedIn();
        site.Post((site.CheckBoxOf("Alpha"), "on"), (site.CheckBoxOf("Beta"), "on"), ("btnDeleteSpec", "Delete"));
        Assert.Equal("Record Deleted Successfully.", site.Alert);
        Assert.Equal(new[] { "Gamma", "Delta" }, site.Names);
        // Two audit rows show that each deleted row is audited separately, with 3 and 3.
        Assert.Equal("3\t3\n3\t3", Site.Sql("SELECT ActionCategory, ActionComment FROM tbAuditData"));

        site.Post((site.CheckBoxOf("Gamma"), "on"), ("btnDeleteSpec", "Delete"));
        Assert.Equal("Cannot Delete Gamma Because It is in used", site.Alert);
        Assert.Equal(new[] { "Gamma", "Delta" }, site.Names);

        // A database error on a row is no success.
        Site.Sql("CREATE TRIGGER tbSpecificationKeep BEFORE DELETE ON tbSpecification FOR EACH ROW SIGNAL SQLSTATE '45000'");
        site.Post((site.CheckBoxOf("Delta"), "on"), ("btnDeleteSpec", "Delete"));
        // The row the trigger blocks is reported with the same message as a row that is still
        // referred to.
        Assert.Equal("Cannot Delete Delta Because It is in used", site.Alert);
        Assert.Equal(new[] { "Gamma", "Delta" }, site.Names);
    }

    [Fact]
    public void HeaderClickSortsAndClickingAgainReverses()
    {
        Site.Reset("Beta", "Alpha", "Gamma");
        var site = Site.SignedIn();
        site.Post(("__EVENTTARGET", "gdvSpecificationList"), ("__EVENTARGUMENT", "Sort$SpecNm"));
        // The first click on the header sorts in descending order.
        Assert.Equal(new[] { "Gamma", "Beta", "Alpha" }, site.Names);
        site.Post(("__EVENTTARGET", "gdvSpecificationList"), ("__EVENTARGUMENT", "Sort$SpecNm"));
        Assert.Equal(new[] { "Alpha", "Beta", "Gamma" }, site.Names);
    }

    [Fact]
    public void PagerShowsTheNextPage()
    {
        // The :00 format pads to two digits, so text order matches number order: N01 to N12.
        Site.Reset(Enumerable.Range(1, 12).Select(i => $"N{i:00}").ToArray());
        var site = Site.SignedIn();
        // Twelve rows fill a first page of ten, which leaves N11 and N12 for page 2.
        Assert.Equal(10, site.Names.Count);
        site.Post(("__EVENTTARGET", "gdvSpecificationList"), ("__EVENTARGUMENT", "Page$2"));
        Assert.Equal(new[] { "N11", "N12" }, site.Names);

        // A sorted grid stays sorted from page to page, and the next click on its header reverses it.
        site.Post(("__EVENTTARGET", "gdvSpecificationList"), ("__EVENTARGUMENT", "Sort$SpecNm"));
        // The sort was clicked on page 2, and coming back to page 1 shows the ten highest names in
        // descending order.
        site.Post(("__EVENTTARGET", "gdvSpecificationList"), ("__EVENTARGUMENT", "Page$1"));
        Assert.Equal(new[] { "N12", "N11", "N10", "N09", "N08", "N07", "N06", "N05", "N04", "N03" }, site.Names);
        site.Post(("__EVENTTARGET", "gdvSpecificationList"), ("__EVENTARGUMENT", "Sort$SpecNm"));
        // A second click sorts in ascending order, so N01 comes first.
        Assert.Equal("N01", site.Names[0]);
    }

    [Fact]
    public void HeaderBoxFollowsTheRowBoxesInTheBrowser()
    {
        Site.Reset("Alpha", "Beta");
        var site = Site.SignedIn();
        string page = Path.Combine(Path.GetTempPath(), "specification-boxes.html");
        // The base tag sends the page's relative script and resource links to the running site.
        // The added script checks the header box after all rows are ticked, after one row is
        // unticked, and after two clicks on the header itself.
        File.WriteAllText(page, site.Html.Replace("<head>", $"<head><base href=\"{Site.Url}\">").Replace("</body>", @"<script>
var rows = document.querySelectorAll('input[name$=""$Chk""]'), header = document.querySelector('input[name$=""$ChkAll""]'), seen = [];
rows.forEach(function (b) { b.click(); }); seen.push(header.checked);
rows[0].click(); seen.push(header.checked);
header.click(); seen.push(rows[0].checked && rows[1].checked);
header.click(); seen.push(rows[0].checked || rows[1].checked);
document.title = seen.join();
</script></body>"));
        // Headless Chromium runs the page's scripts and then prints the resulting DOM, which is
        // where the title is read. The separate profile directory keeps the run apart from any
        // other Chromium profile.
        string dom = Site.Run("chromium", "--headless", "--no-sandbox", "--disable-gpu", "--no-first-run", "--disable-background-networking",
            "--disable-component-update", "--disable-sync", "--user-data-dir=" + Path.Combine(Path.GetTempPath(), "specification-chromium"), "--dump-dom", "file://" + page);
        // The expected title means the header is checked only while every row is checked, and
        // clicking the header ticks or clears all rows.
        Assert.Contains("<title>true,false,true,false</title>", dom);
    }
}
