// Stand-in for the Windows Calculator (calc.exe) that Tools > Calculator starts: type an
// expression with numbers, + - * / and brackets, press Enter, and the result replaces it.
using System;
using System.Data;
using System.Windows.Forms;

namespace calc
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            TextBox txtExpression = new TextBox();
            txtExpression.Dock = DockStyle.Fill;
            txtExpression.KeyDown += delegate(object sender, KeyEventArgs e)
            {
                if (e.KeyCode != Keys.Enter)
                    return;
                try
                {
                    txtExpression.Text = Convert.ToString(new DataTable().Compute(txtExpression.Text, null));
                    txtExpression.SelectionStart = txtExpression.Text.Length;
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Calculator");
                }
            };
            Form frmCalc = new Form();
            frmCalc.Text = "Calculator";
            frmCalc.ClientSize = new System.Drawing.Size(240, txtExpression.Height);
            frmCalc.Controls.Add(txtExpression);
            Application.Run(frmCalc);
        }
    }
}
