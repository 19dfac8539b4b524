/*
 * Lists, adds, edits and deletes specification records through the single stored procedure
 * sp_tbSpecification, where @flag picks the action: 2 lists, 1 inserts, 7 fetches one row, 5
 * updates and 4 deletes. Every call opens dbobj.dbManager, creates seven parameters in the same
 * order and reads output 4 as a result code, 5 as a record ID and 6 as a table name for the audit
 * trail. ViewState carries the sort column, the sort direction and the ID being edited across
 * postbacks. The sort direction must be set in Page_Load before any relist reads it.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using DataAccessLayer;
public class MasterForms_frmSpecification : System.Web.UI.Page
{
    protected Label lblUserList;
    protected Label lblMsg;
    protected GridView gdvSpecificationList;
    protected Button btnAddSpec;
    protected Button btnDeleteSpec;
    protected Button btnShowPopup;
    protected AjaxControlToolkit.ModalPopupExtender mdlPopup;
    protected AjaxControlToolkit.ModalPopupExtender mdlPopupUpdateSpec;
    protected UpdatePanel upUserMaster;
    protected Label lblEnterUser;
    protected Label lblUserName;
    protected Label lblcname;
    protected TextBox txtSpecNm;
    protected Label lblEnterAddress;
    protected TextBox txtSpecDesc;
    protected Button btnSaveSpec;
    protected Button btnClose;
    protected UpdatePanel upUserInfo;
    protected Panel pnlSpecification;
    protected Panel pnlouterSpecification;
    protected Label lblUserUpdateInfo;
    protected Label lblUpdateName;
    protected Label lblcuname;
    protected TextBox txtUpdateSpecNm;
    protected Label lblUpdateAddres;
    protected TextBox txtUpdateSpecDesc;
    protected Button btnUpdate;
    protected Button btnUpdateCancel;
    protected UpdatePanel upUpdateUser;
    protected Panel pnlUSpecification;
    protected Panel pnlUpdateSpecification;
    protected AjaxControlToolkit.RoundedCornersExtender RoundedCornersExtender1;
    protected AjaxControlToolkit.RoundedCornersExtender RoundedCornersExtender2;
    // Variable For Audit Trial
    string strTableName = "";
    //Database Object Made
    AccessDB dbobj = new AccessDB();
    /// <summary>
    /// A missing session or missing user ID or role sends the user to the login page;
    /// Response.Redirect with one argument ends the response, so the rest of the method does not
    /// run.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
            if ((Session.Count == 0) || (Session["UserId"] == null) || (Session["UserRole"] == null))
        {
            Response.Redirect("~/frmLogin.aspx");
        }
        if (!this.Page.IsPostBack)
        {
            // This must come before any read of sortOrder or any call to the parameterless
            // BindSpecList, which call ToString on this ViewState entry and would throw if it were
            // null.
            sortOrder = "";
            // Empty arguments leave the rows in the order the procedure returns them.
            BindSpecList("", "");
            ViewState["SpecID"] = "";
        }
    }
    /// <summary>
    /// Each read flips the stored direction and returns the new one, so reading it twice in one
    /// request undoes the flip. Starting from "", the first read gives "desc", the second "asc" and
    /// the third "desc" again.
    /// </summary>
    public string sortOrder
    {
        get
        {
            if (ViewState["sortOrder"].ToString() == "desc")
                ViewState["sortOrder"] = "asc";
            else
                ViewState["sortOrder"] = "desc";
            return ViewState["sortOrder"].ToString();
        }
        set { ViewState["sortOrder"] = value; }
    }
    // Paging, saving, updating and deleting relist with the last sort as it stands, without the
    // flip that reading sortOrder makes.
    void BindSpecList()
    {
        BindSpecList(Convert.ToString(ViewState["sortExp"]), ViewState["sortOrder"].ToString());
    }
    /// <summary>
    /// The grid is emptied first, so a result with no rows leaves it blank and shows lblMsg
    /// instead. With sortExp "SpecNm" and sortDir "desc", the view's Sort becomes "SpecNm desc".
    /// </summary>
    void BindSpecList(string sortExp, string sortDir)
    {
        gdvSpecificationList.DataSource = null;
        gdvSpecificationList.DataBind();
        DataSet DS = new DataSet();
        dbobj.dbManager.Open();
        // The seven slots are filled by index 0 to 6, and the three outputs are read back by those
        // same indexes; the string outputs get a size of 150.
        dbobj.dbManager.CreateParameters(7);
        dbobj.dbManager.AddParameters(0, "@flag", 2, ParameterDirection.Input, 0);
        dbobj.dbManager.AddParameters(1, "@SpecID", "0", ParameterDirection.Input, 0);
        dbobj.dbManager.AddParameters(2, "@SpecNm", "", ParameterDirection.Input, 0);
        dbobj.dbManager.AddParameters(3, "@SpecDescription", "", ParameterDirection.Input, 0);
        dbobj.dbManager.AddParameters(4, "@ResultId", 0, ParameterDirection.Output, 0);
        dbobj.dbManager.AddParameters(5, "@OutParaID", "inoutparam", ParameterDirection.Output, 150);
        dbobj.dbManager.AddParameters(6, "@OutParaTable", "inoutparam", ParameterDirection.Output, 150);
        DS = dbobj.dbManager.ExecuteDataSet(CommandType.StoredProcedure, "sp_tbSpecification");
        if (DS.Tables.Count != 0)
        {
            if (DS.Tables[0].Rows.Count > 0)
            {
                DataView myDataView = new DataView();
                myDataView = DS.Tables[0].DefaultView;
                // An empty sort expression leaves the DataView in the procedure's order, because
                // an empty Sort string would add nothing.
                if (sortExp != string.Empty)
                {
                    myDataView.Sort = string.Format("{0} {1}", sortExp, sortDir);
                }
                gdvSpecificationList.DataSource = myDataView;
                gdvSpecificationList.DataBind();
                lblMsg.Visible = false;
            }
            else
            {
                lblMsg.Visible = true;
            }
        }
        else
        {
            lblMsg.Visible = true;
        }

    }
    int newSpecid;
    /// <summary>
    /// Inserts the name and description typed into the add popup. A result code of 1 means saved
    /// and 2 means a duplicate; any other code leaves the grid and the page unchanged.
    /// </summary>
    void fnSaveSpecdetails()
    {
        dbobj.dbManager.Open();
        dbobj.dbManager.CreateParameters(7);
        dbobj.dbManager.AddParameters(0, "@flag", 1, ParameterDirection.Input, 0);
        dbobj.dbManager.AddParameters(1, "@SpecID", "0", ParameterDirection.Input, 0);
        dbobj.dbManager.AddParameters(2, "@SpecNm", txtSpecNm.Text, ParameterDirection.Input, 0);
        dbobj.dbManager.AddParameters(3, "@SpecDescription", txtSpecDesc.Text, ParameterDirection.Input, 0);
        dbobj.dbManager.AddParameters(4, "@ResultId", 0, ParameterDirection.Output, 0);
        dbobj.dbManager.AddParameters(5, "@OutParaID", "inoutparam", ParameterDirection.Output, 150);
        dbobj.dbManager.AddParameters(6, "@OutParaTable", "inoutparam", ParameterDirection.Output, 150);
        dbobj.dbManager.ExecuteNonQuery(CommandType.StoredProcedure, "sp_tbSpecification");
        string strmsg = string.Empty;
        string strreg = string.Empty;
        // The code is read after ExecuteNonQuery, because output parameter values are only filled
        // once the procedure has run.
        if (Convert.ToUInt32(dbobj.dbManager.Parameters[4].Value) == 1)
        {
            if (dbobj.dbManager.Parameters[5].Value.ToString().Trim() != "")
            {
                newSpecid = Convert.ToInt32(dbobj.dbManager.Parameters[5].Value.ToString().Trim());
            }
            if (dbobj.dbManager.Parameters[6].Value.ToString().Trim() != "")
            {
                strTableName = dbobj.dbManager.Parameters[6].Value.ToString().Trim();
            }
            clsFunction Obj_fun = new clsFunction();
            DateTime strDate = System.DateTime.Now;
            // The audit time is sent as text with a 24-hour clock, for example 2:30 PM is "14:30".
            string dt = strDate.ToString("MM/dd/yy HH:mm");
            // The audit row records the user, the formatted time, the add category and comment
            // codes, the returned ID and table name, and the status text "Received".
            Obj_fun.Insert_AuditData(Convert.ToInt32(Session["UserId"]), dt, Convert.ToInt32(clsFunction.eActionCategory.Add_New_Specification), newSpecid, strTableName, Convert.ToInt32(clsFunction.eActionComment.Add_Specification_Entry), "Received");
            // The list is refreshed with the current sort and direction so that the new row shows
            // up.
            BindSpecList();
            strmsg = "New Record Saved Successfully. ";
            strreg = "<script language=\"javascript\">alert('" + strmsg + "'); </script>";
            // The alert runs in the browser after the partial postback; the key "SpecMessage" lets
            // only one such script be registered for the page type in a request.
            ScriptManager.RegisterStartupScript(Page, typeof(Page), "SpecMessage", strreg, false);
        }
        else if (Convert.ToUInt32(dbobj.dbManager.Parameters[4].Value) == 2)
        {
            BindSpecList();
            strmsg = "Record Already Exists. ";
            strreg = "<script language=\"javascript\">alert('" + strmsg + "'); </script>";
            ScriptManager.RegisterStartupScript(Page, typeof(Page), "SpecMessage", strreg, false);
        }
    }
    /// <summary>
    /// Fetches one record with flag 7 and copies its trimmed name and description into the update
    /// popup. If no row comes back, the text boxes keep whatever text they already had.
    /// </summary>
    void GetSpecDetails(int SpecID)
    {
        DataSet DS = new DataSet();
        dbobj.dbManager.Open();
        dbobj.dbManager.CreateParameters(7);
        dbobj.dbManager.AddParameters(0, "@flag", 7, ParameterDirection.Input, 0);
        dbobj.dbManager.AddParameters(1, "@SpecID", SpecID, ParameterDirection.Input, 0);
        dbobj.dbManager.AddParameters(2, "@SpecNm", "", ParameterDirection.Input, 0);
        dbobj.dbManager.AddParameters(3, "@SpecDescription", "", ParameterDirection.Input, 0);
        dbobj.dbManager.AddParameters(4, "@ResultId", 0, ParameterDirection.Output, 0);
        dbobj.dbManager.AddParameters(5, "@OutParaID", "inoutparam", ParameterDirection.Output, 150);
        dbobj.dbManager.AddParameters(6, "@OutParaTable", "inoutparam", ParameterDirection.Output, 150);
        DS = dbobj.dbManager.ExecuteDataSet(CommandType.StoredProcedure, "sp_tbSpecification");
        if (DS.Tables.Count != 0 && DS.Tables[0].Rows.Count > 0)
        {
            txtUpdateSpecNm.Text = Convert.ToString(DS.Tables[0].Rows[0]["SpecNm"]).Trim();
            txtUpdateSpecDesc.Text = Convert.ToString(DS.Tables[0].Rows[0]["SpecDescription"]).Trim();
        }
    }
    /// <summary>
    /// Updates the record whose ID gdvSpecificationList_RowCommand stored in ViewState. If the
    /// empty string set in Page_Load were still there, Convert.ToInt32 would throw a
    /// FormatException.
    /// </summary>
    void fnUpdateSpecdetails()
    {
        dbobj.dbManager.Open();
        dbobj.dbManager.CreateParameters(7);
        dbobj.dbManager.AddParameters(0, "@flag", 5, ParameterDirection.Input, 0);
        dbobj.dbManager.AddParameters(1, "@SpecID", Convert.ToInt32(ViewState["SpecID"]), ParameterDirection.Input, 0);
        dbobj.dbManager.AddParameters(2, "@SpecNm", txtUpdateSpecNm.Text, ParameterDirection.Input, 0);
        dbobj.dbManager.AddParameters(3, "@SpecDescription", txtUpdateSpecDesc.Text, ParameterDirection.Input, 0);
        dbobj.dbManager.AddParameters(4, "@ResultId", 0, ParameterDirection.Output, 0);
        dbobj.dbManager.AddParameters(5, "@OutParaID", "inoutparam", ParameterDirection.Output, 150);
        dbobj.dbManager.AddParameters(6, "@OutParaTable", "inoutparam", ParameterDirection.Output, 150);
        dbobj.dbManager.ExecuteNonQuery(CommandType.StoredProcedure, "sp_tbSpecification");
        string strmsg = string.Empty;
        string strreg = string.Empty;
        if (Convert.ToUInt32(dbobj.dbManager.Parameters[4].Value) == 1)
        {
            if (dbobj.dbManager.Parameters[5].Value.ToString().Trim() != "")
            {
                newSpecid = Convert.ToInt32(dbobj.dbManager.Parameters[5].Value.ToString().Trim());
            }
            if (dbobj.dbManager.Parameters[6].Value.ToString().Trim() != "")
            {
                strTableName = dbobj.dbManager.Parameters[6].Value.ToString().Trim();
            }
            clsFunction Obj_fun = new clsFunction();
            DateTime strDate = System.DateTime.Now;
            string dt = strDate.ToString("MM/dd/yy HH:mm");
            Obj_fun.Insert_AuditData(Convert.ToInt32(Session["UserId"]), dt, Convert.ToInt32(clsFunction.eActionCategory.Edit_Specification), newSpecid, strTableName, Convert.ToInt32(clsFunction.eActionComment.Edit_Specification), "Received");
            BindSpecList();
            // The ID is cleared only after a successful update. On a duplicate it stays, so a
            // corrected name can be submitted again for the same record.
            ViewState["SpecID"] = "";
            strmsg = "Record Updated Successfully. ";
            strreg = "<script language=\"javascript\">alert('" + strmsg + "'); </script>";
            ScriptManager.RegisterStartupScript(Page, typeof(Page), "SpecMessage", strreg, false);
        }
        else if (Convert.ToUInt32(dbobj.dbManager.Parameters[4].Value) == 2)
        {
            BindSpecList();
            strmsg = "Record Already Exists. ";
            strreg = "<script language=\"javascript\">alert('" + strmsg + "'); </script>";
            ScriptManager.RegisterStartupScript(Page, typeof(Page), "SpecMessage", strreg, false);
        }
    }
    protected void btnAddSpec_Click(object sender, EventArgs e)
    {
    }
    /// <summary>
    /// Deletes each checked row with its own flag 4 call and collects the names of the rows that
    /// were not deleted. One message then either confirms the deletion or lists those names.
    /// </summary>
    protected void btnDeleteSpec_Click(object sender, EventArgs e)
    {
        CheckBox chk;
        int i = 0;
        string arSpecName = "";
        string Message = string.Empty;
        string strQry = string.Empty;
        foreach (GridViewRow row in gdvSpecificationList.Rows)
        {
            chk = (CheckBox)row.FindControl("Chk");
            if (chk.Checked)
            {
                // The row's database ID is taken from the grid's data key at that row's index.
                i = Convert.ToInt32(gdvSpecificationList.DataKeys[row.RowIndex].Value);
                try
                {
                    dbobj.dbManager.Open();
                    dbobj.dbManager.CreateParameters(7);
                    dbobj.dbManager.AddParameters(0, "@flag", 4, ParameterDirection.Input, 0);
                    dbobj.dbManager.AddParameters(1, "@SpecID", i, ParameterDirection.Input, 0);
                    dbobj.dbManager.AddParameters(2, "@SpecNm", "", ParameterDirection.Input, 0);
                    dbobj.dbManager.AddParameters(3, "@SpecDescription", "", ParameterDirection.Input, 0);
                    dbobj.dbManager.AddParameters(4, "@ResultId", 0, ParameterDirection.Output, 0);
                    dbobj.dbManager.AddParameters(5, "@OutParaID", "inoutparam", ParameterDirection.Output, 150);
                    dbobj.dbManager.AddParameters(6, "@OutParaTable", "inoutparam", ParameterDirection.Output, 150);
                    dbobj.dbManager.ExecuteNonQuery(CommandType.StoredProcedure, "sp_tbSpecification");
                    // For deletion, success is the text "0", not the 1 used by insert and update;
                    // any other code counts as "in use".
                    if (dbobj.dbManager.Parameters[4].Value.ToString().Trim() == "0")
                    {
                        if (dbobj.dbManager.Parameters[5].Value.ToString().Trim() != "")
                        {
                            newSpecid = Convert.ToInt32(dbobj.dbManager.Parameters[5].Value.ToString().Trim());
                        }
                        if (dbobj.dbManager.Parameters[6].Value.ToString().Trim() != "")
                        {
                            strTableName = dbobj.dbManager.Parameters[6].Value.ToString().Trim();
                        }
                        clsFunction Obj_fun = new clsFunction();
                        DateTime strDate = System.DateTime.Now;
                        string dt = strDate.ToString("MM/dd/yy HH:mm");
                        Obj_fun.Insert_AuditData(Convert.ToInt32(Session["UserId"]), dt, Convert.ToInt32(clsFunction.eActionCategory.Delete_Specification), newSpecid, strTableName, Convert.ToInt32(clsFunction.eActionComment.Delete_Specification), "Received");
                    }
                    else
                    {
                        if (arSpecName == "")
                        {
                            arSpecName = ((LinkButton)row.FindControl("lnkName")).Text;
                        }
                        else
                        {
                            // Names build up comma-separated, for example "Steel" and then
                            // "Steel,Brass".
                            arSpecName = arSpecName + "," + ((LinkButton)row.FindControl("lnkName")).Text;
                        }
                    }
                }
                catch (Exception)
                {
                    // A row that the database failed to delete is named like one still in use.
                    arSpecName = (arSpecName == "" ? "" : arSpecName + ",") + ((LinkButton)row.FindControl("lnkName")).Text;
                }
            }
        }
        if (arSpecName == "")
        {
            Message = "Record Deleted Successfully. ";

        }
        else
        {
            // The names are escaped for JavaScript, so a name with an apostrophe cannot end the
            // single-quoted alert string early.
            Message = "Cannot Delete " + HttpUtility.JavaScriptStringEncode(arSpecName) + " Because It is in used";
        }
        strQry = "<script language=\"javascript\">alert('" + Message + "'); </script>";
        // i stays 0 when no row was checked: then nothing was deleted and there is nothing to tell.
        if (i != 0)
            ScriptManager.RegisterStartupScript(Page, typeof(Page), "UserMessage", strQry, false);
        // The grid is relisted even when nothing was checked, keeping the last sort without
        // flipping it.
        BindSpecList();
    }
    protected void btnSaveSpec_Click(object sender, EventArgs e)
    {
        fnSaveSpecdetails();
    }
    protected void btnUpdate_Click(object sender, EventArgs e)
    {
        fnUpdateSpecdetails();

    }
    protected void gdvSpecificationList_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        // The new page index is set before rebinding, so the rebind shows that page of the freshly
        // fetched rows.
        gdvSpecificationList.PageIndex = e.NewPageIndex;
        BindSpecList();
    }
    protected void gdvSpecificationList_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        // The "View" command's argument is the record ID. It is stored as text in ViewState so
        // that the later Update postback can still read it.
        if (e.CommandName.Trim() == "View")
        {
            int SpecID = Convert.ToInt32(e.CommandArgument);
            ViewState["SpecID"] = Convert.ToString(SpecID);
            GetSpecDetails(SpecID);
            // The text boxes are filled before Show, so the update popup opens already holding the
            // record's current values.
            mdlPopupUpdateSpec.Show();
        }
    }
    protected void gdvSpecificationList_Sorting(object sender, GridViewSortEventArgs e)
    {
        // The column is stored so that paging and relisting after saves keep it.
        ViewState["sortExp"] = e.SortExpression;
        // Reading sortOrder flips the direction on every click, whichever column is clicked:
        // clicking Name and then Description gives "desc" and then "asc".
        BindSpecList(e.SortExpression, sortOrder);
    }

    protected void gdvSpecificationList_RowCreated(object sender, GridViewRowEventArgs e)
    {
        // Only plain and alternating data rows are wired; header, footer and pager rows have no
        // Chk box.
        if (e.Row.RowType == DataControlRowType.DataRow && (e.Row.RowState == DataControlRowState.Normal || e.Row.RowState == DataControlRowState.Alternate))
        {
            CheckBox ChkBoxRow = (CheckBox)e.Row.Cells[1].FindControl("Chk");
            CheckBox ChkBoxHeader = (CheckBox)gdvSpecificationList.HeaderRow.FindControl("ChkAll");
            // A click on a row's box calls the client-side ChildClick with the header box's client
            // ID. This relies on the header row having been created before the data rows.
            ChkBoxRow.Attributes["onclick"] = String.Format("javascript:ChildClick(this,'{0}');", ChkBoxHeader.ClientID);
        }
    }
}
