/*
 * A simple HTML text editor window: the text box fills the form, and HtmlText reads and writes
 * that box directly, so text set before showing appears in it and edits are read back afterwards.
 */
using System.Windows.Forms;

namespace Lordevan.NetEmail
{
    /// <summary>
    /// Lets the user edit HTML text; OK closes the window.
    /// </summary>
    internal class frmHTMLText : Form
    {
        private readonly TextBox txtHtml = new TextBox { Multiline = true, ScrollBars = ScrollBars.Both, AcceptsReturn = true, Dock = DockStyle.Fill };

        public string HtmlText { get { return txtHtml.Text; } set { txtHtml.Text = value; } }

        public frmHTMLText()
        {
            Text = "HTML text";
            ClientSize = new System.Drawing.Size(500, 350);
            Controls.Add(txtHtml);
            // Setting DialogResult makes a click close the window when it is shown as a dialog, so
            // no click handler is needed.
            Controls.Add(new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom });
        }
    }
}
