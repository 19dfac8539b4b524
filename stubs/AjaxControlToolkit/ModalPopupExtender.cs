// Stand-in for the toolkit's ModalPopupExtender: keeps the popup panel hidden until its target is
// clicked or the server calls Show(), and hides it again on its cancel control.
using System.Web.UI;
namespace AjaxControlToolkit
{
    public class ModalPopupExtender : Control
    {
        bool show;
        public string TargetControlID { get; set; }
        public string PopupControlID { get; set; }
        public string CancelControlID { get; set; }
        public void Show()
        {
            show = true;
        }
        string ClientIdOf(string id)
        {
            Control control = NamingContainer.FindControl(id);
            return control == null ? "" : control.ClientID;
        }
        protected override void OnPreRender(System.EventArgs e)
        {
            base.OnPreRender(e);
            string script = string.Format(@"(function () {{
var popup = document.getElementById('{0}'), target = document.getElementById('{1}'), cancel = document.getElementById('{2}');
popup.style.position = 'fixed'; popup.style.left = '30%'; popup.style.top = '20%'; popup.style.zIndex = 100;
popup.style.display = '{3}';
if (target) target.onclick = function () {{ popup.style.display = ''; return false; }};
if (cancel) cancel.onclick = function () {{ popup.style.display = 'none'; return false; }};
}})();", ClientIdOf(PopupControlID), ClientIdOf(TargetControlID), ClientIdOf(CancelControlID), show ? "" : "none");
            ScriptManager.RegisterStartupScript(this, GetType(), ClientID, script, true);
        }
    }
}
