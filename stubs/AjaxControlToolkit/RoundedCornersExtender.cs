// Stand-in for the toolkit's RoundedCornersExtender: rounds its target's corners with CSS.
using System.Web.UI;
using System.Web.UI.WebControls;
namespace AjaxControlToolkit
{
    public class RoundedCornersExtender : Control
    {
        public string TargetControlID { get; set; }
        protected override void OnPreRender(System.EventArgs e)
        {
            base.OnPreRender(e);
            ((WebControl)NamingContainer.FindControl(TargetControlID)).Style["border-radius"] = "8px";
        }
    }
}
