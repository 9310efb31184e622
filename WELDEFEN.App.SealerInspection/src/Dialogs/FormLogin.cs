/*
 * Shows a fixed-size login dialog where a password is typed or entered with an on-screen digit
 * keypad. On confirm, the username and password are checked against values read through
 * Registry.GetStringValue, which falls back to built-in defaults. Prompt shows the form modally
 * and returns true only when it closes with OK.
 */
using System;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using WELDEFEN.App.SealerInspection.Properties;
using WELDEFEN.UIControls;
using LotusAPI;

namespace WELDEFEN.App.SealerInspection.Dialogs
{
    public partial class FormLogin : Form
    {
        public FormLogin()
        {
            InitializeComponent();
            ActiveControl = tbPassword;

            // If the stored password is empty, the form closes itself with OK during Load, so
            // Prompt returns true without any input.
            Load += (o, e) =>
            {
                if (Registry.GetStringValue("Password", "1111") == "")
                {
                    DialogResult = DialogResult.OK;
                    Close();
                }
            };

            // Replaces the designer's zero margins with a 1-pixel gap around each keypad button.
            button1.Margin = new Padding(1);
            button2.Margin = new Padding(1);
            button3.Margin = new Padding(1);
            button4.Margin = new Padding(1);
            button5.Margin = new Padding(1);
            button6.Margin = new Padding(1);
            button7.Margin = new Padding(1);
            button8.Margin = new Padding(1);
            button9.Margin = new Padding(1);
            button10.Margin = new Padding(1);
            button11.Margin = new Padding(1);
            btOK.Margin = new Padding(1);
        }

        private void btOK_Click(object sender, EventArgs e)
        {
            // An empty password cancels without a message. Setting DialogResult on a modal form
            // closes it.
            if (tbPassword.Text == "")
                DialogResult = DialogResult.Cancel;
            else if (tbUsername.Text == Registry.GetStringValue("Username", "Admin") && tbPassword.Text == Registry.GetStringValue("Password", "1111"))
                DialogResult = DialogResult.OK;
            else
            {
                MessageBox.Show("Invalid username/password!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                DialogResult = DialogResult.Cancel;
            }
        }

        private void tbPassword_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter reuses btOK_Click, which ignores its null arguments.
            if(e.KeyCode == Keys.Enter)
                btOK_Click(null, null);
            else if (e.KeyCode == Keys.Escape)
                DialogResult = DialogResult.Cancel;
        }

        public static bool Prompt()
        {
            FormLogin form = new FormLogin();
            return form.ShowDialog() == DialogResult.OK;
        }

        private void button11_Click(object sender, EventArgs e)
        {
            tbPassword.Text = "";
        }

        /// <summary>
        /// Every digit button shares this handler and appends its own caption, so pressing 1 then 2
        /// gives "12".
        /// </summary>
        private void button1_MouseClick(object sender, MouseEventArgs e)
        {
            tbPassword.Text += (sender as WELDEFEN.UIControls.Button).Text;
        }
    }
}
