<%@ Page Language="C#" AutoEventWireup="true" Inherits="MasterForms_frmSpecification" %>
<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="cc1" %>
<!DOCTYPE html>
<html>
<head>
    <title>Specification</title>
    <script type="text/javascript">
        function RowBoxes(headerBox) {
            var boxes = [], inputs = headerBox.closest('table').querySelectorAll('input[type=checkbox]');
            for (var i = 0; i < inputs.length; i++)
                if (inputs[i] != headerBox) boxes.push(inputs[i]);
            return boxes;
        }
        // The header box stays checked only while every row box is.
        function ChildClick(box, headerBoxId) {
            var headerBox = document.getElementById(headerBoxId), boxes = RowBoxes(headerBox);
            headerBox.checked = boxes.every(function (b) { return b.checked; });
        }
        function HeaderClick(headerBox) {
            RowBoxes(headerBox).forEach(function (b) { b.checked = headerBox.checked; });
        }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:UpdatePanel ID="upUserMaster" runat="server">
            <ContentTemplate>
                <h2><asp:Label ID="lblUserList" runat="server" Text="Specification List" /></h2>
                <asp:Button ID="btnAddSpec" runat="server" Text="Add" OnClick="btnAddSpec_Click" />
                <asp:Button ID="btnDeleteSpec" runat="server" Text="Delete" OnClick="btnDeleteSpec_Click" />
                <asp:Button ID="btnShowPopup" runat="server" style="display:none" />
                <asp:GridView ID="gdvSpecificationList" runat="server" AutoGenerateColumns="False" DataKeyNames="SpecID" AllowPaging="True" AllowSorting="True"
                    OnPageIndexChanging="gdvSpecificationList_PageIndexChanging" OnRowCommand="gdvSpecificationList_RowCommand"
                    OnSorting="gdvSpecificationList_Sorting" OnRowCreated="gdvSpecificationList_RowCreated">
                    <Columns>
                        <asp:TemplateField HeaderText="Name" SortExpression="SpecNm">
                            <ItemTemplate><asp:LinkButton ID="lnkName" runat="server" CommandName="View" CommandArgument='<%# Eval("SpecID") %>' Text='<%# Eval("SpecNm") %>' /></ItemTemplate>
                        </asp:TemplateField>
                        <asp:TemplateField>
                            <HeaderTemplate><asp:CheckBox ID="ChkAll" runat="server" onclick="HeaderClick(this);" /></HeaderTemplate>
                            <ItemTemplate><asp:CheckBox ID="Chk" runat="server" /></ItemTemplate>
                        </asp:TemplateField>
                        <asp:BoundField DataField="SpecDescription" HeaderText="Description" SortExpression="SpecDescription" />
                    </Columns>
                </asp:GridView>
                <asp:Label ID="lblMsg" runat="server" Text="No Records Found." Visible="false" />
                <cc1:ModalPopupExtender ID="mdlPopup" runat="server" TargetControlID="btnAddSpec" PopupControlID="pnlSpecification" CancelControlID="btnClose" />
                <cc1:ModalPopupExtender ID="mdlPopupUpdateSpec" runat="server" TargetControlID="btnShowPopup" PopupControlID="pnlUSpecification" CancelControlID="btnUpdateCancel" />
            </ContentTemplate>
        </asp:UpdatePanel>
        <asp:Panel ID="pnlSpecification" runat="server" style="display:none">
            <asp:Panel ID="pnlouterSpecification" runat="server" BackColor="#E0E8F0" BorderStyle="Solid" BorderWidth="1px">
                <asp:UpdatePanel ID="upUserInfo" runat="server">
                    <ContentTemplate>
                        <h3><asp:Label ID="lblEnterUser" runat="server" Text="Add Specification" /></h3>
                        <asp:Label ID="lblUserName" runat="server" Text="Name" /><asp:Label ID="lblcname" runat="server" Text="*" ForeColor="Red" />
                        <asp:TextBox ID="txtSpecNm" runat="server" /><br />
                        <asp:Label ID="lblEnterAddress" runat="server" Text="Description" />
                        <asp:TextBox ID="txtSpecDesc" runat="server" TextMode="MultiLine" /><br />
                        <asp:Button ID="btnSaveSpec" runat="server" Text="Save" OnClick="btnSaveSpec_Click" />
                        <asp:Button ID="btnClose" runat="server" Text="Cancel" />
                    </ContentTemplate>
                </asp:UpdatePanel>
            </asp:Panel>
        </asp:Panel>
        <asp:Panel ID="pnlUSpecification" runat="server" style="display:none">
            <asp:Panel ID="pnlUpdateSpecification" runat="server" BackColor="#E0E8F0" BorderStyle="Solid" BorderWidth="1px">
                <asp:UpdatePanel ID="upUpdateUser" runat="server">
                    <ContentTemplate>
                        <h3><asp:Label ID="lblUserUpdateInfo" runat="server" Text="Update Specification" /></h3>
                        <asp:Label ID="lblUpdateName" runat="server" Text="Name" /><asp:Label ID="lblcuname" runat="server" Text="*" ForeColor="Red" />
                        <asp:TextBox ID="txtUpdateSpecNm" runat="server" /><br />
                        <asp:Label ID="lblUpdateAddres" runat="server" Text="Description" />
                        <asp:TextBox ID="txtUpdateSpecDesc" runat="server" TextMode="MultiLine" /><br />
                        <asp:Button ID="btnUpdate" runat="server" Text="Update" OnClick="btnUpdate_Click" />
                        <asp:Button ID="btnUpdateCancel" runat="server" Text="Cancel" />
                    </ContentTemplate>
                </asp:UpdatePanel>
            </asp:Panel>
        </asp:Panel>
        <cc1:RoundedCornersExtender ID="RoundedCornersExtender1" runat="server" TargetControlID="pnlouterSpecification" />
        <cc1:RoundedCornersExtender ID="RoundedCornersExtender2" runat="server" TargetControlID="pnlUpdateSpecification" />
    </form>
</body>
</html>
