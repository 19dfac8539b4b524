<%@ Page Language="C#" %>
<%-- Stand-in for the application's sign-in, which is not part of this code: it keeps the user id
     and role it is given in the session and opens the specification page. --%>
<script runat="server">
    protected void btnLogin_Click(object sender, EventArgs e)
    {
        int userId;
        if (int.TryParse(txtUserId.Text, out userId))
        {
            Session["UserId"] = userId;
            Session["UserRole"] = txtUserRole.Text;
            Response.Redirect("~/frmSpecification.aspx");
        }
    }
</script>
<!DOCTYPE html>
<html>
<body>
    <form id="form1" runat="server">
        User id <asp:TextBox ID="txtUserId" runat="server" />
        Role <asp:TextBox ID="txtUserRole" runat="server" />
        <asp:Button ID="btnLogin" runat="server" Text="Sign in" OnClick="btnLogin_Click" />
    </form>
</body>
</html>
